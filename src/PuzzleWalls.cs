/*
 * When a collider whose name contains Piece enters, calls one of four bound setters on its
 * AustralijaPuzzle, chosen by strana. Any strana value besides the three tested sets YMin.
 */
using UnityEngine;

public class PuzzleWalls : MonoBehaviour {

	public string strana;

	private void OnTriggerEnter(Collider other)
	{
		if (other.name.Contains ("Piece")) {
			if (strana.Equals ("leva")) {
				other.GetComponent<AustralijaPuzzle> ().SetXMin ();
			} else if (strana.Equals ("desna")) {
				other.GetComponent<AustralijaPuzzle> ().SetXMax ();
			} else if (strana.Equals ("gore")) {
				other.GetComponent<AustralijaPuzzle> ().SetYMax ();
			} else {
				other.GetComponent<AustralijaPuzzle> ().SetYMin ();
			}
		}
	}
}
