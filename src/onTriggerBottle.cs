/*
 * Trigger zone for objects named crvena, plava or zuta that raises per-name enter and exit events.
 * The entry, or with onRelese the mouse-release frame, picks the event from otherObj's name and
 * then calls checkCorrect. The flags change only through the public setters, so listeners that
 * call them during the event are seen by that same checkCorrect call.
 */
using UnityEngine;
using UnityEngine.Events;


public class onTriggerBottle : MonoBehaviour {
	public string crvena;
	public string plava;
	public string zuta;

	public bool onRelese;

	public UnityEvent onCrvenaEnter;
	public UnityEvent onPlavaEnter;
	public UnityEvent onZutaEnter;
	public UnityEvent onTwoEnter;
	public UnityEvent onCrvenaExit;
	public UnityEvent onPlavaExit;
	public UnityEvent onZutaExit;

	public GameObject otherObj;
	public bool useOnTriggerStay;

	bool crvenaBool;
	bool plavaBool;
	bool zutaBool;

	public GameObject narandzasta;
	public GameObject ljubicasta;
	public GameObject zelena;

	void Update(){

		// GetMouseButtonUp is true only on the release frame, so each release is handled once.
		if (onRelese && Input.GetMouseButtonUp (0)) {
			if (otherObj != null) {//jos uvijek drzimo
				if (otherObj.name.Equals (crvena)) {
					onCrvenaEnter.Invoke ();
					checkCorrect ();
				} else if (otherObj.name.Equals (plava)) {
					onPlavaEnter.Invoke ();
					checkCorrect ();
				} else if (otherObj.name.Equals (zuta)) {
					onZutaEnter.Invoke ();
					checkCorrect ();
				} 
			}
		}
	}

	/// <summary>
	/// Uses else-if, so at most one object is activated per call. For example, crvena and plava set
	/// activates ljubicasta.
	/// </summary>
	void checkCorrect(){
		if (crvenaBool && zutaBool) {
			onTwoEnter.Invoke ();
			narandzasta.SetActive (true);
			// Clearing otherObj stops a later release from firing again for the same bottle.
			otherObj = null;
			ResetBools ();
		}
		else if (crvenaBool && plavaBool) {
			onTwoEnter.Invoke ();
			ljubicasta.SetActive (true);
			otherObj = null;
			ResetBools ();
		}
		else if (plavaBool && zutaBool) {
			onTwoEnter.Invoke ();
			zelena.SetActive (true);
			otherObj = null;
			ResetBools ();
		}
	}

	/// <summary>
	/// Clears all three flags after a pair is consumed.
	/// </summary>
	public void ResetBools(){
			if (zutaBool) {
				zutaBool = false;
			}
			if (crvenaBool) {
				crvenaBool = false;
			}
			if (plavaBool) {
				plavaBool = false;
			}
	}

	public void setZutaBool(bool b){
		zutaBool = b;
	}

	public void setCrvenaBool(bool b){
		crvenaBool = b;
	}

	public void setPlavaBool(bool b){
		plavaBool = b;
	}

	void OnTriggerEnter(Collider other){
		
		if (other.gameObject.name.Equals(crvena)) {
			otherObj = other.gameObject;
			if (!onRelese) {
				onCrvenaEnter.Invoke ();
				checkCorrect ();
			}
		} else if (other.gameObject.name.Equals(plava)) {
			otherObj = other.gameObject;
			if (!onRelese){
				onPlavaEnter.Invoke ();
				checkCorrect ();
			}
		} else if (other.gameObject.name.Equals(zuta)) {
			otherObj = other.gameObject;
			if (!onRelese) {
				onZutaEnter.Invoke ();
				checkCorrect ();
			}
		} 
	}

	void OnTriggerExit(Collider other){

		if (other.gameObject.name.Equals(plava)) {
				// The held object is dropped only when it is the one leaving, so another bottle
				// exiting keeps it.
				if (otherObj == other.gameObject) otherObj = null;
				onPlavaExit.Invoke ();
			}
		


		if (other.gameObject.name.Equals(crvena)) {
				if (otherObj == other.gameObject) otherObj = null;
				onCrvenaExit.Invoke ();
			}
		


		if (other.gameObject.name.Equals(zuta)) {
				if (otherObj == other.gameObject) otherObj = null;
				onZutaExit.Invoke ();
			}
	}
}
