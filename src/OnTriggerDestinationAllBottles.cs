/*
 * Acts as a trigger zone for objects named crvena, plava or zuta. With onRelese false, an entry
 * raises that name's event, sets its flag and calls checkCorrect, which activates narandzasta,
 * ljubicasta or zelena once two flags are set. With onRelese set, an entry only records otherObj.
 * An exit clears otherObj and done, and OnTriggerStay fires events while done is false.
 */
using UnityEngine;
using UnityEngine.Events;


public class OnTriggerDestinationAllBottles : MonoBehaviour {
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

	/// <summary>
	/// Set by entries and cleared in pairs by checkCorrect, so two flags never stay set together.
	/// </summary>
	bool crvenaBool;
	bool plavaBool;
	bool zutaBool;

	public GameObject narandzasta;
	public GameObject ljubicasta;
	public GameObject zelena;

	bool done;

	void Update(){
	

	}

	/// <summary>
	/// The checks are separate ifs. Each one clears its pair, so a later check cannot reuse a flag
	/// that is already consumed.
	/// </summary>
	void checkCorrect(){
		if (crvenaBool && zutaBool) {
			onTwoEnter.Invoke ();
			narandzasta.SetActive (true);
			crvenaBool = false;
			zutaBool = false;
		}
		if (crvenaBool && plavaBool) {
			onTwoEnter.Invoke ();
			ljubicasta.SetActive (true);
			crvenaBool = false;
			plavaBool = false;
		}
		if (plavaBool && zutaBool) {
			onTwoEnter.Invoke ();
			zelena.SetActive (true);
			plavaBool = false;
			zutaBool = false;
		}
	}

	void ResetBools(){
		if (zutaBool) {
			zutaBool = false;
		}
		if (crvenaBool = true) {
			crvenaBool = false;
		}
		if (plavaBool = true) {
			plavaBool = false;
		}
	}

	void OnTriggerEnter(Collider other){

		// An object is matched to the first name in the order crvena, plava, zuta.
		if (other.gameObject.name.Equals(crvena)) {
			otherObj = other.gameObject;
			if (!onRelese) {
				onCrvenaEnter.Invoke ();
				crvenaBool = true;
				done = true;
				checkCorrect ();
			}
		} else if (other.gameObject.name.Equals(plava)) {
			otherObj = other.gameObject;
			if (!onRelese){
				onPlavaEnter.Invoke ();
				plavaBool = true;
				done = true;
				checkCorrect ();
			}
		} else if (other.gameObject.name.Equals(zuta)) {
			otherObj = other.gameObject;
			if (!onRelese) {
				onZutaEnter.Invoke ();
				zutaBool = true;
				done = true;
				checkCorrect ();
			}
		} 
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.name.Equals(plava)) {
			// An exit clears otherObj whichever object it held, and resetting done lets
			// OnTriggerStay fire again.
			otherObj = null;
			done = false;
			onPlavaExit.Invoke ();
		}
		if (other.gameObject.name.Equals(crvena)) {
			otherObj = null;
			done = false;
			onCrvenaExit.Invoke ();
		}
		if (other.gameObject.name.Equals(zuta)) {
			otherObj = null;
			done = false;
			onZutaExit.Invoke ();
		}
	}


	/// <summary>
	/// In each block, the matching name raises its enter event and any other collider raises that
	/// color's exit. A staying crvena object also fires onPlavaExit and onZutaExit every physics
	/// step.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (useOnTriggerStay && !done) {
			if (other.gameObject.name.Equals (plava)) {
				otherObj = other.gameObject;
				onPlavaEnter.Invoke ();
			} else {
				onPlavaExit.Invoke ();
			}
		}
		if (useOnTriggerStay && !done) {
			if (other.gameObject.name.Equals (zuta)) {
				otherObj = other.gameObject;
				onZutaEnter.Invoke ();
			} else {
				onZutaExit.Invoke ();
			}
		}	

		if (useOnTriggerStay && !done) {
			if (other.gameObject.name.Equals (crvena)) {
				otherObj = other.gameObject;
				onCrvenaEnter.Invoke ();
			} else {
				onCrvenaExit.Invoke ();
			}
		}	

	}
}
