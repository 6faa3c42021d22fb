/*
 * Runs a rotation puzzle in which every click turns one child piece by 120 degrees and steps its
 * currentPos through 0, 1, 2 and back to 0. Click sets the target angle and the rotate flag, and
 * Update turns the piece 19 degrees per frame until it reaches that target and then calls
 * CheckFinish. When every piece is back at position 0, the piece colliders are destroyed and timed
 * Invokes run Finish and then DoAfterFinish, which hides the grandparent and shows otvoren. When a
 * hint is playing, clicks and setup also report steps to HintWithAssets.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrianglePuzzle : MonoBehaviour {
	public GameObject otvoren;
    public GameObject pointerClick;

	private int currentPiece; //da se zna koji se dijelovi na klik prebacuju
	private GameObject currentObj; //koji se objekti prebacuju
	private bool rotate = false;
	private bool once = false;
	private bool onceTwo = false;

	/// <summary>
	/// Entry i belongs to child i: Click(id) uses id - 1 for both. The last child is skipped by the
	/// loops that use childCount - 1.
	/// </summary>
	public List<TrianglePiece> pieces = new List<TrianglePiece>();

    [System.Serializable]
    public class TrianglePiece {
        public int currentPos;
        [HideInInspector]
        public float currentAngle;
    }

	public void Click(int id){
		// Clicks are ignored while a piece is still turning, so only one piece animates at a time.
		if (!rotate) {
			currentPiece = id - 1;
			currentObj = transform.GetChild (currentPiece).gameObject;

			// The target is the current angle plus 120; for example, a piece at 240 gets a target
			// of 360, which Update handles with its second branch.
			pieces [currentPiece].currentAngle = currentObj.transform.localEulerAngles.z + 120f;
			// A piece at position 2 wraps to 0. During a hint this counts as the step being done
			// and disables that piece's collider.
			if (pieces [currentPiece].currentPos + 1 > 2) {
				pieces [currentPiece].currentPos = 0;
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                    transform.GetChild(currentPiece).GetChild(0).GetComponent<PolygonCollider2D>().enabled = false;
                    pointerClick.SetActive(false);
                    HintWithAssets.instance.SetDelay(0f);
                    EnableAll();
                }
			} else {
				pieces [currentPiece].currentPos++;
			}
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
			rotate = true;
		}
	}

	private void Update(){
		if (rotate) {
			currentObj.transform.Rotate (Vector3.forward * 19f);

			// localEulerAngles.z is reported in the range 0–360, so a target of 360 is never
			// reached by this check. For example, from 240 the angle goes to 354 and the next step
			// gives 373, which reads as 13. The second branch catches a reading between 0 and 50
			// while the target is 360 and snaps the piece to 0.
			if (currentObj.transform.localEulerAngles.z >= (pieces [currentPiece].currentAngle - 1f)) {
				currentObj.transform.eulerAngles = new Vector3 (0f, 0f, pieces [currentPiece].currentAngle);
				CheckFinish ();
				rotate = false;
			} else if (currentObj.transform.localEulerAngles.z > 0f && currentObj.transform.localEulerAngles.z < 50f && pieces [currentPiece].currentAngle == 360f) {
				currentObj.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
				CheckFinish ();
				rotate = false;
			}
		}
	}

	/// <summary>
	/// Returns at the first piece not at position 0, so everything below runs only when all pieces
	/// are solved.
	/// </summary>
	private void CheckFinish(){
		for (int i = 0; i < pieces.Count; i++) {
			if (pieces [i].currentPos != 0) {
				return;
			}
		}

		Debug.Log ("<color=blue>All done!</color>");
		// once is set by CheckAlreadyDone, so the overall step is reported only if that method has
		// not run.
		if (!once)
			HintWithAssets.instance.SetStepsDone (1);

        TouchController.interactable = false;
		transform.parent.parent.GetComponent<MiniGameContrloller> ().DeactivateListenerOnClose (4);

		// Destroying the colliders blocks further clicks while the 1.3 s and 1 s delays of Finish
		// and DoAfterFinish run.
		for (int i = 0; i < transform.childCount - 1; i++) {
			Destroy (transform.GetChild (i).GetChild (0).GetComponent<PolygonCollider2D> ());
		}

		Invoke ("Finish", 1.3f);
    }
    void Finish() {
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        Invoke("DoAfterFinish", 1f);
    }
    void DoAfterFinish()
    {
        transform.parent.parent.gameObject.SetActive(false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODEN_BOX);
        otvoren.SetActive(true);
        TouchController.interactable = true;
    }

    /// <summary>
    /// Runs at most once. It reports every piece already at position 0 as hint step i + 4 and then
    /// enables clicking on all pieces.
    /// </summary>
    public void CheckAlreadyDone() {
		if (!once) {
			for (int i = 0; i < pieces.Count; i++) {
				if (pieces [i].currentPos == 0) {
					HintWithAssets.instance.SetStepDoneNoCollider (i + 4);
				}
			}

			EnableAll ();
			once = true;
		}
	}

	/// <summary>
	/// onceTwo makes this run only once, whether Click during a hint or CheckAlreadyDone triggers
	/// it first.
	/// </summary>
	public void EnableAll(){
		if (!onceTwo) {
			for (int i = 0; i < transform.childCount - 1; i++) {
				transform.GetChild (i).GetChild (0).GetComponent<ObjectClickEvents2D> ().EnableAll ();
			}
			onceTwo = true;
		}
	}

	/// <summary>
	/// Has an effect only while a hint is playing.
	/// </summary>
	public void DisableAll(){
        if (HintWithAssets.instance.playHint)
        {
            for (int i = 0; i < transform.childCount - 1; i++)
            {
                transform.GetChild(i).GetChild(0).GetComponent<ObjectClickEvents2D>().DisableAll();
            }
        }
	}
}
