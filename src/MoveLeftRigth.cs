/*
 * While not done, follows the pointer horizontally and keeps y and z. x is clamped to minX..maxX,
 * and onMinMax fires whenever a limit is reached.
 */
#pragma warning disable 0618

using UnityEngine;
using UnityEngine.Events;

public class MoveLeftRigth : MonoBehaviour {

    public float minX;
    public float maxX;
    public UnityEvent onMinMax;

	Vector3 targetPos;
	bool done;

	void Start () {
		targetPos = transform.position;
	}

	public void OnMove()
	{
		if (!done) {
			// Uses this object's depth from the camera, so the screen point maps onto the plane
			// the object lies on.
			float dist = transform.position.z - Camera.main.transform.position.z;
			targetPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, dist);
			targetPos = Camera.main.ScreenToWorldPoint (targetPos);

			var newPos = new Vector3 (targetPos.x, transform.position.y, transform.position.z);
			// Reaching a limit exactly also counts, so x equal to minX fires onMinMax.
			if (newPos.x <= minX) {
				newPos = new Vector3 (minX, newPos.y, newPos.z);
				onMinMax.Invoke ();
			} else if (newPos.x >= maxX) {
				newPos = new Vector3 (maxX, newPos.y, newPos.z);
				onMinMax.Invoke ();
			}

			transform.position = newPos;
		}
	}

	public void SetDone()
	{
		done = true;
	}

	void Update () {
		
	}
}
