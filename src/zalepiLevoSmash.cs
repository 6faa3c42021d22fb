/*
 * Moves the object to the camera's left screen edge at Start: screen x 0 becomes world x, while y
 * and z stay.
 */
using UnityEngine;

public class zalepiLevoSmash : MonoBehaviour {
    public Camera GlavnaKamera;
	// Use this for initialization
	void Start ()
    {
        transform.position = new Vector3( GlavnaKamera.ScreenToWorldPoint(new Vector3(0 , 0)).x,

                                          transform.position.y,
                                          transform.position.z                        
                                        );

	}
	
}
