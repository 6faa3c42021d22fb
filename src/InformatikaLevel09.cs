/*
 * Flashes the red and blue objects three times. Each cycle shows their third child and lifts their
 * second child's sprite to sorting order 555 for 0.4 seconds, then hides the third child and drops
 * that sprite to -5 for 0.4 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InformatikaLevel09 : MonoBehaviour {

	public GameObject red;
	public GameObject blue;	

	/// <summary>
	/// Entry point. The coroutine runs on this MonoBehaviour, so deactivating or destroying its
	/// GameObject stops the flashing midway.
	/// </summary>
	public void StartDelay()
	{
		StartCoroutine (FinishDelay ());	
	}

	/// <summary>
	/// Child indices are fixed: red and blue each need at least three children, and the second
	/// child must carry a SpriteRenderer.
	/// </summary>
	IEnumerator FinishDelay()
	{
		red.transform.GetChild (2).gameObject.SetActive (true);
		blue.transform.GetChild (2).gameObject.SetActive (true);
		red.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 555;
		blue.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 555;

		yield return new WaitForSeconds (0.4f);


		red.transform.GetChild (2).gameObject.SetActive (false);
		blue.transform.GetChild (2).gameObject.SetActive (false);
		red.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = -5;
		blue.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = -5;

		yield return new WaitForSeconds (0.4f);

		red.transform.GetChild (2).gameObject.SetActive (true);
		blue.transform.GetChild (2).gameObject.SetActive (true);
		red.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 555;
		blue.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 555;

		yield return new WaitForSeconds (0.4f);


		red.transform.GetChild (2).gameObject.SetActive (false);
		blue.transform.GetChild (2).gameObject.SetActive (false);
		red.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = -5;
		blue.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = -5;

		yield return new WaitForSeconds (0.4f);

		red.transform.GetChild (2).gameObject.SetActive (true);
		blue.transform.GetChild (2).gameObject.SetActive (true);
		red.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 555;
		blue.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 555;

		yield return new WaitForSeconds (0.4f);


		// Ends in the hidden, low state after five waits of 0.4 seconds, about 2 seconds after the
		// start.
		red.transform.GetChild (2).gameObject.SetActive (false);
		blue.transform.GetChild (2).gameObject.SetActive (false);
		red.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = -5;
		blue.transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = -5;
	}
}
