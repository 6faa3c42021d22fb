/*
 * Runs a tile puzzle in which pieces are swapped and turned in 90-degree steps until each one sits
 * at its finalPosID with zero rotation. The static selected field holds the one picked piece
 * across all instances: clicking another piece swaps positions and IDs with it, and clicking the
 * same piece again starts a quarter turn. Update animates the shrink on selection, the grow on
 * release and the rotation, then calls CheckPlace and CheckFinish. CheckPlace keeps goodPlace and
 * the HintWithAssets steps current, and once every sibling is in place, Finish removes colliders,
 * closes the mini-game and finishes the level.
 */
using UnityEngine;
using System.Collections;

public class FlowerVitrazPiece : MonoBehaviour {

    /// <summary>
    /// Shared by all pieces, so only one piece can be picked at a time; null means no piece is
    /// picked.
    /// </summary>
    static public GameObject selected;

    public BoxCollider background;
    public BoxCollider helper;

    public int currentPosID;
    public int finalPosID;

    public bool goodPlace;

    /// <summary>
    /// Base indices of this piece's hint steps: posStep + 2 and posStep + 3 for position, angleStep
    /// + 2 for rotation.
    /// </summary>
    public int posStep;
    public int angleStep;

    private Vector3 newScale = new Vector3(0.85f,0.85f,0.85f);
    private Vector3 normalScale = new Vector3(1f, 1f, 1f);
    private bool scaleDown;
    private bool scaleUp;
    private bool rotate;
    private float currentAngle;
    private Quaternion targetRotation;

    public Transform originalPosition;
    public int originalID;

	// Use this for initialization
	void Start () {
        
        CheckPlace();
    }

    public void DeselectOnClose()
    {
        if(selected != null)
        {
            selected.GetComponent<FlowerVitrazPiece>().scaleUp = true;
            selected.GetComponent<FlowerVitrazPiece>().scaleDown = false;
            selected = null;
        }
    }

    public void Click()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        // The sound plays even when an asset-bar item is held, but in that case the piece ignores
        // the click.
        if (AssetBar.selected != null)
            return;

        

        if (selected != null)
        {
            if(selected == gameObject)
            {
                rotate = true;
                GetComponent<BoxCollider>().enabled = false;
                // Target of the quarter turn; Update rotates 8 degrees per frame until it reaches
                // this angle.
                currentAngle = transform.localEulerAngles.z + 90;

                scaleDown = false;
                scaleUp = true;
                selected = null;
            }
            else
            {
                // Swaps positions and currentPosIDs between the two pieces; both pieces are
                // rechecked so that goodPlace follows the new IDs.
                Vector3 pom = transform.position;
                int pomInx = currentPosID;
                transform.position = selected.transform.position;
                selected.transform.position = pom;

                currentPosID = selected.GetComponent<FlowerVitrazPiece>().currentPosID;
                selected.GetComponent<FlowerVitrazPiece>().currentPosID = pomInx;
                selected.GetComponent<FlowerVitrazPiece>().CheckPlace();
                CheckPlace();

                transform.localScale = normalScale;
                selected.transform.localScale = normalScale;

                // The step is read from the selected piece before selected is cleared below.
                if(HintWithAssets.instance.playHint)
                HintWithAssets.instance.SetStepDone(selected.GetComponent<FlowerVitrazPiece>().posStep + 3);

                selected = null;
                CheckFinish();
            }
        }
        else
        {
            if(selected == null)
            {
                scaleUp = false;
                scaleDown = true;
                GetComponent<BoxCollider>().enabled = false;
                selected = gameObject;
                if(HintWithAssets.instance.playHint)
                {
                    // During a hint, a piece that is already upright has its step marked done and
                    // its collider removed, so it takes no further clicks.
                    if(0.0f == transform.localEulerAngles.z)
                    {
                        HintWithAssets.instance.SetStepDone(posStep + 2);
                        Destroy(GetComponent<BoxCollider>());
                    }
                }
            }
        }

        
    }

	// Update is called once per frame
	void Update () {

		if (scaleDown) {
			// Shrinking from 1 by 1/30 per frame drops below 0.85 after five frames (0.833), and
			// the scale is then snapped to 0.85.
			transform.localScale -= Vector3.one / 30f;
			if (gameObject.transform.localScale.x < 0.85f) {
				gameObject.transform.localScale = newScale;
                    if (HintWithAssets.instance.playHint)
                    {
                        // While the hint is on this piece's position step, its collider stays off;
                        // in any other case it is turned back on.
                        if (HintWithAssets.currentStep == posStep + 2)
                        {
                            if (GetComponent<BoxCollider>() != null)
                                GetComponent<BoxCollider>().enabled = false;
                        }
                        else
                        {
                            if (GetComponent<BoxCollider>() != null)
                                GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                    else
                    {
                        if (GetComponent<BoxCollider>() != null)
                            GetComponent<BoxCollider>().enabled = true;
                    }
				scaleDown = false;
			}
		}

		if (scaleUp) {
			transform.localScale += Vector3.one / 30f;
			if (gameObject.transform.localScale.x > 1f) {
				gameObject.transform.localScale = normalScale;
				// The collider stays off while a rotation runs, because the rotation branch turns
				// it back on when the turn ends.
				if(GetComponent<BoxCollider>() != null && !rotate)
                    GetComponent<BoxCollider>().enabled = true;
				scaleUp = false;
			}
		}

		if (rotate) 
        {
            transform.Rotate(Vector3.forward * 8f);

            // Starting at 90 with a target of 180, z reads 178 after 11 frames and 186 after 12,
            // which passes 179, so the piece is snapped to 180.
            if (transform.localEulerAngles.z >= currentAngle-1)
            {
                transform.eulerAngles = new Vector3(0,0,currentAngle);

                if (HintWithAssets.instance.playHint)
                {
                    if(HintWithAssets.currentStep == posStep + 2)
                    {
                        GetComponent<BoxCollider>().enabled = false;
                    }else
                        GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    if(GetComponent<BoxCollider>() != null)
                        GetComponent<BoxCollider>().enabled = true;
                }

                CheckPlace();
                CheckFinish();
                rotate = false;
            }
            else if(transform.localEulerAngles.z > 0f && transform.localEulerAngles.z < 50f && currentAngle == 360)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);

                if (HintWithAssets.instance.playHint)
                {
                    if (HintWithAssets.currentStep == posStep + 2)
                    {
                        GetComponent<BoxCollider>().enabled = false;
                    }else
                        GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    if(GetComponent<BoxCollider>() != null)
                        GetComponent<BoxCollider>().enabled = true;
                }

                CheckPlace();
                CheckFinish();

                rotate = false;
            }
        }
        

    }

    public void CheckPlace()
    {
        // The exact comparison with 0 relies on rotations ending with a snap to an exact angle.
        if(currentPosID == finalPosID && transform.localEulerAngles.z == 0.0f)
        {
            goodPlace = true;
        }else
            goodPlace = false;

        if(transform.localEulerAngles.z == 0.0f)
        {
            HintWithAssets.instance.SetStepDone(angleStep+2);
            VitrazPomesan.instance.pointerPokret.SetActive(false);
        }else if(!HintWithAssets.instance.playHint)
        {
            // Steps are marked undone only outside hint playback, so CheckPlace does not move a
            // running hint backwards.
            HintWithAssets.instance.SetStepNotDone(angleStep + 2);
        }

        if(currentPosID == finalPosID)
        {
            HintWithAssets.instance.SetStepDone(posStep + 2);
            HintWithAssets.instance.SetStepDone(posStep + 3);
            VitrazPomesan.instance.pointerPokret.SetActive(false);
        }else
        {
            if(!HintWithAssets.instance.playHint)
            {
                HintWithAssets.instance.SetStepNotDone(posStep + 2);
                HintWithAssets.instance.SetStepNotDone(posStep + 3);
                VitrazPomesan.instance.pointerPokret.SetActive(false);
            }
        }
    }

    public void CheckFinish()
    {
        // Checks every piece under the same parent, this one included; a single piece out of place
        // ends the check.
        FlowerVitrazPiece[] niz = transform.parent.GetComponentsInChildren<FlowerVitrazPiece>();
        for(int i = 0;i<niz.Length;i++)
        {
            if(!niz[i].goodPlace)
            {
                return;
            }
        }
        Debug.Log("Finished");
        StartCoroutine(Finish());
        return;
    }

        IEnumerator Finish()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);

        if (background != null)
            Destroy(background);

        if (helper != null)
            Destroy(helper);

        // Collects every BoxCollider under the grandparent, including the grandparent's own, so
        // nothing in the mini-game can be clicked during the closing delay.
        BoxCollider[] niz = transform.parent.parent.GetComponentsInChildren<BoxCollider>();

        for(int i = 0;i<niz.Length;i++)
        {
            Destroy(niz[i]);
        }

        VitrazPomesan.instance.pointerKlik.SetActive(false);

        FlowerVitrazPiece[] pieces = transform.parent.GetComponentsInChildren<FlowerVitrazPiece>();        
        for (int i = 0; i < pieces.Length; i++)
        {
            Destroy(pieces[i].GetComponent<BoxCollider>());
        }

        Destroy(VitrazPomesan.instance.background.GetComponent<BoxCollider>());

        Destroy(transform.parent.parent.GetComponent<BoxCollider>());

        VitrazPomesan.instance.ceo.gameObject.SetActive(true);
        VitrazPomesan.instance.gameObject.SetActive(false);

        // Two seconds pass before the mini-game closes, and one more before OpenDoor calls
        // Level.FinishLevel.
        yield return new WaitForSeconds(2f);
        transform.parent.parent.GetComponent<MiniGameContrloller>().Close();
        Invoke("OpenDoor", 1f);
    }

    void OpenDoor()
    {
        Level.instance.FinishLevel();
    }

    public void TurnCollider(int index)
    {
        // Enables the collider of each sibling whose currentPosID equals index; more than one
        // sibling can match.
        FlowerVitrazPiece[] niz = transform.parent.GetComponentsInChildren<FlowerVitrazPiece>();
        for(int i =0;i<niz.Length;i++)
        {
            if(niz[i].currentPosID == index)
            {
                niz[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
}
