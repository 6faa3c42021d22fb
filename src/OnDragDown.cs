/*
 * Turns a downward swipe or a click into a single pull. Dragging the pointer into the bottom 40%
 * of the viewport after a press fires the same onClick as a click. Both paths block further input
 * for 1.1 seconds, and Click also resets skalamerija and plays the animation and sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnDragDown : MonoBehaviour
{
    public Skalamerija skalamerija;
    public Animator anim;

    private Vector3 startPos;
    private Vector3 endPos;
    private bool once = true;

    private bool press;

    public void OnPress()
    {
        startPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        Debug.Log(startPos);
        press = true;
    }
    
    public void OnDrag()
    {
        endPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        // Viewport y runs from 0 at the bottom to 1 at the top. once and press stop one swipe from
        // firing again before EnableAll runs.
        if(endPos.y < 0.4f && once && press)
        {
            GetComponent<ObjectClickEvents>().onClick.Invoke();
            GetComponent<ObjectClickEvents>().DisableAll();
            // Invoke finds the method by its name string, so renaming EnableAll would stop input
            // from being re-enabled.
            Invoke("EnableAll", 1.1f);
            once = false;
            press = false;
        }
    }

    public void Click()
    {
        skalamerija.ResetAll();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KLOCNA);
        anim.Play("rucica");
        GetComponent<ObjectClickEvents>().DisableAll();
        Invoke("EnableAll", 1.1f);
    }

    private void EnableAll()
    {
        GetComponent<ObjectClickEvents>().EnableAll();
        once = true;
    }
}
