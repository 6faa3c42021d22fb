/*
 * Replays a Spine animation through the attached SpineHelper. Five seconds after Start, it
 * restarts from frame 0 at speed and then repeats every timeBetweenMove seconds. When kaput is
 * false, each round first sets a random entry of otherAnimations.
 */
using UnityEngine;

public class SpineAnimationTimer : MonoBehaviour {

	public float timeBetweenMove;
	public string[] otherAnimations;
	public bool kaput;
	public float speed = 2f;

	// Use this for initialization
	void Start () {
		if (kaput) {
			KaputMove ();
		} else {
			AnimMove ();
		}
	}

	void KaputMove(){
		Invoke ("DelayKaput", 5f);
	}

	void DelayKaput(){
		GetComponent<SpineHelper> ().StartFromFrame (0f);
		GetComponent<SpineHelper> ().SetTimeScale (speed);
		Invoke ("DelayKaput", timeBetweenMove);
	}

	void AnimMove(){
		Invoke ("DelayAnim", 5f);
	}

	void DelayAnim(){
		if (otherAnimations.Length != 0) {
			GetComponent<SpineHelper> ().SetAnimationState (otherAnimations [Random.Range (0, otherAnimations.Length)]);
		} else {
			// An empty otherAnimations ends the loop without rescheduling.
			return;
		}

		GetComponent<SpineHelper> ().StartFromFrame (0f);
		GetComponent<SpineHelper> ().SetTimeScale (speed);
		Invoke ("DelayAnim", timeBetweenMove);

	}
}
