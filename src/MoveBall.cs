using UnityEngine;

/// <summary>
/// The path sphere: holds the neighbouring points in eight directions (set by MoveSphere1 from
/// the current point's pointsMistake) and, when dragged, activates the point lying in the drag
/// direction. OnPress and OnDrag are meant for ObjectClickEvents' onPressedEvent and onDrag.
/// </summary>
public class MoveBall : MonoBehaviour
{
    public GameObject gore;
    public GameObject goreDesno;
    public GameObject desno;
    public GameObject desnoDole;
    public GameObject dole;
    public GameObject doleLevo;
    public GameObject levo;
    public GameObject levoGore;

    private Vector3 startPos;
    private bool press;

    public void OnPress()
    {
        startPos = Input.mousePosition;
        press = true;
    }

    /// <summary>
    /// Once the pointer is a twentieth of the screen height away from the press, the direction is
    /// rounded to one of eight, clockwise from up, and that point is activated once per press.
    /// </summary>
    public void OnDrag()
    {
        Vector3 delta = Input.mousePosition - startPos;
        if (!press || delta.magnitude < Screen.height * 0.05f)
        {
            return;
        }
        press = false;
        GameObject[] directions = { gore, goreDesno, desno, desnoDole, dole, doleLevo, levo, levoGore };
        int index = ((Mathf.RoundToInt((90f - Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg) / 45f) % 8) + 8) % 8;
        if (directions[index] != null)
        {
            directions[index].GetComponent<MoveSphere1>().Activator();
        }
    }
}
