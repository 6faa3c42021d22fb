/*
 * Handles a jigsaw piece that can be dragged, turned by a click and locked onto a matching slot. A
 * release whose pointer ray equals the one stored at press counts as a click and turns the piece
 * 90 degrees further about z. Dragging places the piece on the plane 5.1 units from the camera.
 * Entering a 2D trigger with its own name snaps it there, locks it and adds to the shared counter;
 * the fourth lock finishes the Level four parents up.
 */
using UnityEngine;

public class MovePeaces : MonoBehaviour {
    private Vector3 distance;
    private Ray position;
    private string pieceStatus = "";
    private string rotationZ;
   
    private int t;
    /// <summary>
    /// Static, so it is shared by every piece; each piece sets it back to 0 when the puzzle starts.
    /// </summary>
    public static int counter;
    private float distance1 = 5.1f;


    // Use this for initialization
    void Start ()
    {
        counter = 0;
	}

    private void OnMouseDown()
    {
        
        position = Camera.main.ScreenPointToRay(Input.mousePosition);
    }

    private void OnMouseUp()
    {
        if(Camera.main.ScreenPointToRay(Input.mousePosition).Equals(position) && pieceStatus!="locked")
        {
            // t keeps the running total, so successive clicks give 90, 180, 270, 360 and so on.
            transform.eulerAngles = new Vector3(0f, 0f, t + 90);
            t+=90;
            rotationZ = transform.localEulerAngles.z.ToString();
          
        }
    }

    private void OnMouseDrag()
    {
        if (pieceStatus!="locked")
        {
            Vector3 tmp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance1);
            Vector3 currentPos = Camera.main.ScreenToWorldPoint(tmp);

            transform.position = currentPos;
        }
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.name == gameObject.name)
        {
           transform.position = other.gameObject.transform.position;
            counter++;

                 pieceStatus = "locked";
        }
       
        if (counter == 4)
        {
            transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
            transform.parent.parent.GetComponent<Animator>().SetTrigger("KeyPadClose");
        }
    }
}
