/*
 * ReleaseObject, called in the frame the left mouse button is released, moves this object to a
 * fixed world position and stores it in originalPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class Released : MonoBehaviour {
    public Vector3 originalPos;
    public bool sveca;

    void Delay()
    {
        // Draws this sprite at order 21 and its third child's at 1, so this one shows above it.
        GetComponent<SpriteRenderer>().sortingOrder = 21;
        transform.GetChild(2).GetComponent<SpriteRenderer>().sortingOrder = 1;
    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void ResetPosition()
	{
        originalPos = new Vector3(-4.36f, -1.06f, 8f);
        transform.position = originalPos;
	}
	
	public void ReleaseObject()
	{
		// GetMouseButtonUp is true only in the release frame, so calls in other frames do nothing.
		if(Input.GetMouseButtonUp(0))
		{
			ResetPosition();
		}
	}
}
