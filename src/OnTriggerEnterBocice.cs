/*
 * Watches a trigger for nine configured names in three groups. Each entering name that matches
 * sets otherObj and, if the object has an AssetItemMouseController, marks enterInDestination. With
 * onRelese false, the entry also raises that name's own event. All checks run for every entry, so
 * one object can match several names.
 */
using UnityEngine;
using UnityEngine.Events;


public class OnTriggerEnterBocice : MonoBehaviour {
	public string zelena1;
	public string zelena2;
	public string zelena3;

	public string ljubicasta1;
	public string ljubicasta2;
	public string ljubicasta3;

	public string narandzasta1;
	public string narandzasta2;
	public string narandzasta3;


	/// <summary>
	/// When true, entries only record otherObj and enterInDestination, and no event is raised here.
	/// </summary>
	public bool onRelese;

	public UnityEvent onZelena1Enter;
	public UnityEvent onZelena2Enter;
	public UnityEvent onZelena3Enter;

	public UnityEvent onLjubicasta1Enter;
	public UnityEvent onLjubicasta2Enter;
	public UnityEvent onLjubicasta3Enter;

	public UnityEvent onNarandzasta1Enter;
	public UnityEvent onNarandzasta2Enter;
	public UnityEvent onNarandzasta3Enter;


	public UnityEvent onOtherExit;
	public GameObject otherObj;
	public bool useOnTriggerStay;

	bool done;

	/// <summary>
	/// These are independent ifs, not else-if. If two strings hold the same name, both events fire
	/// and otherObj holds the same object.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.name.Equals(zelena1)) {
			otherObj = other.gameObject;
			// The component is looked up once for the null check and again for the write.
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onZelena1Enter.Invoke ();
				done = true;
			}
		}
		if (other.gameObject.name.Equals(zelena2)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onZelena2Enter.Invoke ();
				done = true;
			}
		}
		if (other.gameObject.name.Equals(zelena3)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onZelena3Enter.Invoke ();
				done = true;
			}
		}
		// Same pattern for the narandzasta group: record, flag the controller, then raise the
		// event when onRelese is false.
		if (other.gameObject.name.Equals(narandzasta1)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onNarandzasta1Enter.Invoke ();
				done = true;
			}
		}
		if (other.gameObject.name.Equals(narandzasta2)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onNarandzasta2Enter.Invoke ();
				done = true;
			}
		}
		if (other.gameObject.name.Equals(narandzasta3)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onNarandzasta3Enter.Invoke ();
				done = true;
			}
		}
		// Same pattern for the ljubicasta group.
		if (other.gameObject.name.Equals(ljubicasta1)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onLjubicasta1Enter.Invoke ();
				done = true;
			}
		}
		if (other.gameObject.name.Equals(ljubicasta2)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onLjubicasta2Enter.Invoke ();
				done = true;
			}
		}
		// A name that matches none of the nine strings leaves otherObj and every flag unchanged.
		if (other.gameObject.name.Equals(ljubicasta3)) {
			otherObj = other.gameObject;
			if (otherObj.GetComponent<AssetItemMouseController> () != null) {
				otherObj.GetComponent<AssetItemMouseController> ().enterInDestination = true;
			}
			if (!onRelese){
				onLjubicasta3Enter.Invoke ();
				done = true;
			}
		}


	}
}
