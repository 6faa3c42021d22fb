/*
 * Lets a flask be either clicked or dragged. Drag follows the pointer only after it leaves a
 * 0.3-unit box around the start. Relese treats a release without a drag as a click, calling
 * SelectColor on the parent's ColorsMixer, and always snaps back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFlask : MonoBehaviour
{
    public string colorID;

    Vector3 startPos;

    bool draging;

    float pomeraj;

    void Start()
    {
        startPos = transform.position;
        pomeraj = 0.3f;
    }


    public void Relese()
    {
        if (!draging)
        {
            SelectColor();
        }

        ResetPosition();

    }

    public void SelectColor()
    {
        transform.parent.GetComponent<ColorsMixer>().SelectColor(this.gameObject, colorID);
    }



    public void Drag()
    {
        Vector3 max = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(max);

        if (draging || CheckMoves(worldPosition))
        {
            draging = true;
            transform.position = worldPosition;
        }
    }

    public void ResetPosition()
    {
        transform.position = startPos;
        draging = false;
    }


    /// <summary>
    /// True once either axis differs by more than pomeraj. Example: an offset of (0.2, 0.25) stays
    /// a click, while (0.31, 0) starts a drag.
    /// </summary>
    bool CheckMoves(Vector3 movePosition)
    {
        float deltaX = Mathf.Abs(startPos.x - movePosition.x);
        float deltaY = Mathf.Abs(startPos.y - movePosition.y);

        if (deltaX > pomeraj || deltaY > pomeraj)
        {
            return true;
        }
        return false;
    }

}
