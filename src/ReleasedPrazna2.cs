/*
 * On a left mouse button release, ReleaseObject calls ResetPosition, which moves this object to a
 * fixed point and records it in originalPos.
 */
using UnityEngine;

public class ReleasedPrazna2 : MonoBehaviour 
{
	public Vector3 originalPos;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void ResetPosition()
	{
		originalPos = new Vector3(1.61f,-2.094f, 8);
		transform.position = originalPos;
	}
	
	public void ReleaseObject()
	{
		if(Input.GetMouseButtonUp(0))
        {
            ResetPosition();
        }
	}
}
