/*
 * A primary color piece that can be dragged with the mouse. It sets one of three static flags,
 * chosen by its own name ColorBlue, ColorRed or ColorYellow, when it touches an object named Empty
 * or when it is released over itself. ClickedColor reads and clears these flags; this class only
 * sets them.
 */
using UnityEngine;

public class MoveColors : MonoBehaviour
{
    private Vector3 positionStarting;
    public float posZ;

    /// <summary>
    /// Static and shared by all pieces; each stays true until another class clears it.
    /// </summary>
    public static bool blue;
    public static bool red;
    public static bool yellow;

    void Start()
    {

    }

    private void OnMouseDown()
    {
        positionStarting = transform.position;
    }

    private void OnMouseDrag()
    {
        // posZ is the distance from the camera passed to ScreenToWorldPoint, so the piece moves on
        // a fixed plane.
        Vector3 max = new Vector3(Input.mousePosition.x, Input.mousePosition.y, posZ);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(max);
        transform.position = worldPosition;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name.Equals("Empty"))
        {
            if (transform.name == "ColorBlue")
            {
                blue = true;
            }
            if (transform.name == "ColorRed")
            {
                red = true;
            }
            if (transform.name == "ColorYellow")
            {
                yellow = true;
            }
        }
    }




    /// <summary>
    /// Always snaps back to where the press began; a release over this same collider counts as a
    /// click.
    /// </summary>
    void OnMouseUp()
    {
        transform.position = positionStarting;
        if (RelesedObject() == this.gameObject)
        {
            Clicked();
        } 
    }


    public void Clicked()
    {
        if (transform.name == "ColorBlue")
        {
           blue = true;
        }
        if (transform.name == "ColorRed")
        {
            red = true;
        }
        if (transform.name == "ColorYellow")
        {
            yellow = true;
        }
    }

    public GameObject RelesedObject()
    {
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition + Vector3.forward * 90.71f), out hit, 30f))
        {
            return hit.transform.gameObject;
        }
        return null;
    }
}
