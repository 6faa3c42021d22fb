/*
 * Each time it is enabled, sets the object's x to the world position of the screen's right edge,
 * keeping its y and z.
 */
using UnityEngine;

public class zalepiDesno : MonoBehaviour
{
	public Camera GlavnaKameran;
	float xPoz;
	void OnEnable()
	{
		xPoz= GlavnaKameran.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x; 
		transform.position = new Vector3(xPoz, transform.position.y, transform.position.z);	
	}
}
