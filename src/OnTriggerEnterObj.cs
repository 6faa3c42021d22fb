/*
 * Triggers on the single object otherObjEnter, matched by reference rather than by name. With
 * onRelese, an entry records otherObj and Update fires onOtherEnter on the mouse-release frame
 * while the object is still inside. Exit clears otherObj, resets enterInDestination and done, and
 * fires onOtherExit.
 */
using UnityEngine;
using UnityEngine.Events;


public class OnTriggerEnterObj : MonoBehaviour {
	public GameObject otherObjEnter;
	public bool onRelese;
	public UnityEvent onOtherEnter;
	public UnityEvent onOtherExit;
	public GameObject otherObj;
	public bool useOnTriggerStay;
	bool done;

	void Update(){
		if (onRelese && Input.GetMouseButtonUp (0)) {
			if (otherObj != null) {//jos uvijek drzimo
				done = true;
				onOtherEnter.Invoke ();
				// Clearing otherObj makes one release fire once.
				otherObj = null;
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject == otherObjEnter) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onOtherEnter.Invoke ();
				done = true;
			}
		}
	}

	void OnTriggerExit(Collider other){
			if (other.gameObject == otherObjEnter) {
				otherObj = null;
				if (other.GetComponent<AssetItemMouseController> () != null) {
					other.GetComponent<AssetItemMouseController> ().enterInDestination = false;
				}
				done = false;
				onOtherExit.Invoke ();
			}
	}

	/// <summary>
	/// While done is false, any other collider staying in the trigger fires onOtherExit.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (useOnTriggerStay && !done) {
			if (other.gameObject == otherObjEnter) {
				otherObj = other.gameObject;
				if (!onRelese) onOtherEnter.Invoke ();
			} else {
				onOtherExit.Invoke ();
			}
		}
	}
}
