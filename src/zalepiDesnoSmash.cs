/*
 * Moves the object to the camera's right screen edge in world x, keeping y and z.
 */
using UnityEngine;

public class zalepiDesnoSmash : MonoBehaviour {

    public Camera GlavnaKameran;

	// Use this for initialization
	void Start ()
    {
        transform.position = new Vector3( GlavnaKameran.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x, transform.position.y, transform.position.z);
	}
	
}
