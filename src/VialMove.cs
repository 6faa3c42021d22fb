/*
 * Lets a vial be dragged on the plane posZ units from the camera until it enters a 2D trigger with
 * the same name. There it snaps into place, locks, and activates ClickedColor.vial2; once locked
 * it no longer follows the pointer.
 */
using UnityEngine;

public class VialMove : MonoBehaviour {
    public float posZ;
    private string pieceStatus = "";

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnMouseDrag()
    {
        if (pieceStatus!="locked")
        {
            Vector3 tmp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, posZ);
            Vector3 currentPos = Camera.main.ScreenToWorldPoint(tmp);

            transform.position = currentPos;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.name == gameObject.name)
        {
            gameObject.transform.position = other.gameObject.transform.position;

            pieceStatus = "locked";
            ClickedColor.vial2.gameObject.SetActive(true);
        }
    }

}
