using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Destination for two named objects; onBothEnter fires once both were entered outside release
/// mode.
/// </summary>
public class OnTriggerDestination : MonoBehaviour {
	public string otherName1;
	public string otherName2;

	public bool onRelese;

	public UnityEvent onOtherEnter1;
	public UnityEvent onOtherEnter2;
	public UnityEvent onBothEnter;
	public UnityEvent onOtherExit1;
	public UnityEvent onOtherExit2;
	public GameObject otherObj;
	public bool useOnTriggerStay;

	bool dot1;
	bool dot2;

	bool done;

	void Update(){
		// dot1 and dot2 are cleared once onBothEnter fires, so it fires once after both enter.
		if (dot1 && dot2) {
			onBothEnter.Invoke ();
			dot1 = false;
			dot2 = false;
		}
		// Both checks read the same release frame; otherObj holds one object, so at most one of
		// the two events fires, once until an exit clears done.
		if (onRelese && !done && Input.GetMouseButtonUp (0)) {
			if (otherObj != null) {//jos uvijek drzimo
				if (otherObj.name.Equals (otherName1)) {
					onOtherEnter1.Invoke ();
					done = true;
				}
			}
		}
		if (onRelese && !done && Input.GetMouseButtonUp (0)) {
			if (otherObj != null) {//jos uvijek drzimo
				if (otherObj.name.Equals (otherName2)) {
					onOtherEnter2.Invoke ();
					done = true;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.name.Equals(otherName1)) {
			otherObj = other.gameObject;
			if (!onRelese) {
				onOtherEnter1.Invoke ();
				dot1 = true;
				done = true;
			}
		} else if (other.gameObject.name.Equals(otherName2)) {
			otherObj = other.gameObject;
			if (!onRelese){
				onOtherEnter2.Invoke ();
				dot2 = true;
				done = true;
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.name.Equals(otherName1)) {
			if (otherObj == other.gameObject) otherObj = null;
			done = false;
			onOtherExit1.Invoke ();
		}
		if (other.gameObject.name.Equals(otherName2)) {
			if (otherObj == other.gameObject) otherObj = null;
			done = false;
			onOtherExit2.Invoke ();
		}
	}


	/// <summary>
	/// A collider matching neither name fires the exit events while done is false.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (useOnTriggerStay && !done) {
			if (other.gameObject.name.Equals (otherName1)) {
				otherObj = other.gameObject;
				if (!onRelese) onOtherEnter1.Invoke ();
			} else if (!other.gameObject.name.Equals (otherName2)) {
				onOtherExit1.Invoke ();
			}
		}
		if (useOnTriggerStay && !done) {
			if (other.gameObject.name.Equals (otherName2)) {
				otherObj = other.gameObject;
				if (!onRelese) onOtherEnter2.Invoke ();
			} else if (!other.gameObject.name.Equals (otherName1)) {
				onOtherExit2.Invoke ();
			}
		}
	}
}
