/*
 * Runs a two-stage basement puzzle. First, the srafovi flags are set either by clicks made while
 * the asset named "Srafciger" is selected or by drag triggers. When every flag is true,
 * SecondMiniGame shows child 0, the gear panel, after one second. Next, the five gears under child
 * 0 are moved with Press, Drag and Release onto slots found through OnTriggerEnterEvent. The
 * occupied list keeps a slot from holding two gears, and each gear's pos records the sibling index
 * of its slot. Check passes only after SetGorivo and with every gear in one of its finalPositions;
 * a failure shows prekidac for 0.5 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZupcanikPuzzle : MonoBehaviour {
	public BoxCollider background;
	public GameObject button, redButton;
	public GameObject prekidac;
	public GameObject pointer; //prvi sraf
    public GameObject pointerMove; //zupcanici
	

	/// <summary>
	/// World-space cursor point from the last Press or Drag; Drag moves the gear by the change
	/// since this point.
	/// </summary>
	private Vector3 oldPosition;
	/// <summary>
	/// -1 means no gear is held; Release acts only for the id that was last pressed.
	/// </summary>
	private int pressedID = -1;
    private bool srafDone = false;
	/// <summary>
	/// Indexed by the sibling index of the screw child; every entry must become true to start the
	/// second stage.
	/// </summary>
	public bool[] srafovi;

	/// <summary>
	/// Entry i matches child i of child 0 and startPositions[i].
	/// </summary>
	public List<Zupcanik> zupcanici = new List<Zupcanik>();
	/// <summary>
	/// Slot objects that already hold a gear.
	/// </summary>
	public List<GameObject> occupied = new List<GameObject>();
	public List<Vector3> startPositions = new List<Vector3>();

    public GameObject rot1, rot2, rot3, rot4;
	private bool gorivo = false;
    /// <summary>
    /// Highest sorting order handed out so far; SetOrderFront raises it by 2 per call until it
    /// reaches 43.
    /// </summary>
    public int maxOrder = 15;
	private bool blockDrag = false;

    /// <summary>
    /// Gears resting on slots with these sibling indices spin with direction 1, and all others with
    /// direction 2.
    /// </summary>
    private List<int> rotate = new List<int>()
    {
        1, 3, 5
    };

	// Use this for initialization
	void Start () {
		// Saves the local positions of the first five gears. Release and ResetForHint snap gears
		// back to them, so child 0 needs at least five children.
		for (int i = 0; i <5; i++) {
			startPositions.Add (transform.GetChild (0).transform.GetChild (i).transform.localPosition);		
		}
	}
	/// <summary>
	/// Does nothing unless the selected asset is named "Srafciger". Child id is the screw, and its
	/// hint step is id + 6. The method returns while any screw remains, so only the last one starts
	/// SecondMiniGame.
	/// </summary>
	public void RemoveSraf(int id){
		if (AssetBar.selected != null && AssetBar.selected.name.Equals ("Srafciger")) {
			srafovi [id] = true;
			transform.GetChild (id).GetComponent<Animator> ().Play ("PodrumSraf");
			transform.GetChild (id).GetComponent<ObjectFunctions> ().DeactivateObjectDelay (transform.GetChild(id).gameObject);
			Destroy (transform.GetChild (id).GetComponent<BoxCollider> ());
			HintWithAssets.instance.SetStepDone (id + 6);

			pointer.SetActive (false);

			for (int i = 0; i < srafovi.Length; i++) {
				if (!srafovi [i]) {
					return;
				}
			}

			SecondMiniGame ();
		}
	}

	/// <summary>
	/// Drag version: the screw index comes from the sibling index of the object the trigger
	/// touched.
	/// </summary>
	public void RemoveSrafDrag(OnTriggerEnterEvent otee){
		if (otee.otherObj != null) {
			srafovi [otee.otherObj.gameObject.transform.GetSiblingIndex()] = true;
			otee.otherObj.GetComponent<Animator> ().Play ("PodrumSraf");
			otee.otherObj.GetComponent<ObjectFunctions> ().DeactivateObjectDelay (otee.otherObj.gameObject);

			HintWithAssets.instance.SetStepDone (otee.otherObj.gameObject.transform.GetSiblingIndex() + 6);
			pointer.SetActive (false);
			Destroy (otee.otherObj.GetComponent<BoxCollider> ());

			// Scheduled before the all-done check, so the reselection also happens after the last
			// screw.
			Invoke ("CheckSrafciger", 0.02f);

			for (int i = 0; i < srafovi.Length; i++) {
				if (!srafovi [i]) {
					return;
				}
			}

			SecondMiniGame ();
		}
	}

	/// <summary>
	/// Check refuses to pass until this has run.
	/// </summary>
	public void SetGorivo(){
		HintWithAssets.instance.SetStepDone (7);
		gorivo = true;
	}

	/// <summary>
	/// Removes asset 3 from the bar and sets srafDone, which ZupcanikClick requires. The gear panel
	/// appears one second later.
	/// </summary>
	void SecondMiniGame(){
		transform.parent.parent.GetComponent<MiniGameContrloller> ().DeactivateListenerOnClose (2);
		transform.parent.parent.GetComponent<ObjectClickEvents> ().DeactivateListenerOnClick (4);
		AssetBar.instance.RemoveFromAssets (AssetBar.instance.assets [3]);
        srafDone = true;
        Invoke ("ZupcanikDelay", 1f);


		Debug.Log ("Srafovi done");
	}

    void ZupcanikDelay()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
    }

    /// <summary>
    /// If any asset is selected, selects asset 3 again and sets the alpha of its second child's
    /// sprite back to 1.
    /// </summary>
    void CheckSrafciger(){
		if (AssetBar.selected != null) {
			
			AssetBar.selected = AssetBar.instance.assetsOnScene [3];
			Color tempColor = AssetBar.instance.assets [3].transform.GetChild (1).GetComponent<SpriteRenderer> ().color;
			tempColor.a = 1f;
			AssetBar.instance.assets [3].transform.GetChild (1).GetComponent<SpriteRenderer> ().color = tempColor;
		}
	}

	public void Click(){
    }

	/// <summary>
	/// Works only after all screws are removed: shows the panel's second child and removes asset 0
	/// from the bar.
	/// </summary>
	public void ZupcanikClick(){
		if (srafDone) {
			transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (true);
			transform.parent.GetComponent<ZoomAnimation> ().GetNewSpritesForFadeOut ();
			AssetBar.instance.RemoveFromAssets (AssetBar.instance.assets [0]);
		}
	}

	/// <summary>
	/// Gear ids start at 4, so id 4 is gear index 0. Pressing frees the gear's slot, records the
	/// cursor point and sets pos to -1 until Release places it again.
	/// </summary>
	public void Press(int id){
        SetOrderFront(id);

        if (transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj != null) {
			occupied.Remove (transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj);
		}
		// The z value is the distance from the camera to the gear's depth; for example, a gear at
		// z 0 and a camera at z -10 give 10. This keeps ScreenToWorldPoint on the gear's plane.
		Vector3 cursorPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, transform.GetChild (0).transform.transform.GetChild (id - 4).transform.position.z - Camera.main.transform.position.z);
		oldPosition = Camera.main.ScreenToWorldPoint (cursorPosition);
		pressedID = id;
		zupcanici [id - 4].pos = -1;
	}
    /// <summary>
    /// Brings the pressed gear to the front: the gear gets maxOrder + 1 and its second child gets
    /// maxOrder. Starting from 15, the first press gives 16/15 and raises maxOrder to 17. After
    /// fourteen presses maxOrder is 43 and stops growing. From then on, every gear above the
    /// pressed gear's old order drops by 2, so the same top values can be reused.
    /// </summary>
    void SetOrderFront(int id)
    {
        int tempOrder = transform.GetChild(0).GetChild(id - 4).GetComponent<SpriteRenderer>().sortingOrder;
        if (transform.GetChild(0).GetChild(id - 4).GetComponent<SpriteRenderer>().sortingOrder == maxOrder)
            return;
        transform.GetChild(0).GetChild(id - 4).GetComponent<SpriteRenderer>().sortingOrder = maxOrder + 1;
        transform.GetChild(0).GetChild(id - 4).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = maxOrder;

        // Below 43 the method falls through to raise maxOrder by 2; at 43 or more it lowers the
        // other gears and returns.
        if(maxOrder >= 43)
        {
            for (int i = 0; i < 5; i++)
            {
                if(transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>() != null)
                {
                    if (transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder > tempOrder)
                    {
                        Debug.Log(i);
                        transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder =
                        transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder =
                        transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder - 2;

                        transform.GetChild(0).GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder =
                        transform.GetChild(0).GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder =
                        transform.GetChild(0).GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().sortingOrder - 2;
                    }
                }
            }

            return;
        }

        maxOrder += 2;
    }

	/// <summary>
	/// Acts only when the gear's trigger child touches a slot and this gear was the one pressed. A
	/// taken slot sends the gear back to its start position. A free slot is claimed, the gear snaps
	/// onto it, and pos stores its sibling index. A gear dropped away from any slot stays where it
	/// is with pos -1.
	/// </summary>
	public void Release(int id){
		if (transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj != null && pressedID == id) {
			if (occupied.Contains (transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj)) {
				transform.GetChild (0).transform.GetChild (id - 4).transform.localPosition = startPositions [id - 4];
				return;
			} else {
				occupied.Add (transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj);
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OTVARANJE_RAZVODNE_KUTIJE);
                if  (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetDelay(0f);
                    pointer.SetActive(false);
                    // During a hint, a gear placed on a free slot completes the current hint step.
                    HintWithAssets.instance.SetNextStepDone();
                }
				transform.GetChild (0).transform.GetChild (id - 4).transform.position = transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj.transform.position;
				zupcanici [id - 4].pos = transform.GetChild (0).transform.GetChild (id - 4).transform.GetChild (0).GetComponent<OnTriggerEnterEvent> ().otherObj.transform.GetSiblingIndex();
				pressedID = -1;
			}
		}
	}

	/// <summary>
	/// Moves the gear by the cursor's world-space change in x and y only. Drags are ignored for 0.1
	/// s while ResetForHint runs.
	/// </summary>
	public void Drag(int id){
		if (blockDrag) {
			Debug.Log ("DRAG BLOCKED");
			return;
		}

		Vector3 cursorPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, transform.GetChild (0).transform.transform.GetChild (id - 4).transform.position.z - Camera.main.transform.position.z);
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint (cursorPosition);
		Vector3 normal = worldPosition - oldPosition;
		normal.z = 0;

		transform.GetChild(0).transform.transform.GetChild (id - 4).transform.position += normal;

		oldPosition = worldPosition;
	}

	/// <summary>
	/// Checks fuel first, then every gear's slot. Any failure shows prekidac briefly through
	/// CheckPrekidac and returns.
	/// </summary>
	public void Check(){
        Debug.Log("Check");

		if (!gorivo) {
            Debug.Log ("No fuel!");
            CheckPrekidac();
			return;
		}
        
        for (int i = 0; i < zupcanici.Count; i++) {
			if (!zupcanici [i].finalPositions.Contains (zupcanici [i].pos)) {
                CheckPrekidac();
                return;
			}
		}

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        Debug.Log ("<color=blue>All done!</color>");
        // Sets the second child of each of the five gears to sorting order 10 for the final
        // animation.
        for (int i = 0; i < 5; i++) {
			transform.GetChild (0).transform.GetChild (i).transform.GetChild (1).GetComponent<SpriteRenderer> ().sortingOrder = 10;
        }

        transform.parent.parent.GetComponent<MiniGameContrloller> ().DeactivateListenerOnClose (2);
        HintWithAssets.instance.SetStepsDone (2);
        HintWithAssets.instance.SetStepDone(14);
        // Stops a pending ReturnPrekidac so it cannot hide prekidac again after success.
        CancelInvoke("ReturnPrekidac");
        prekidac.SetActive(true);
        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        // Removes the colliders so the solved puzzle can no longer be clicked or dragged.
        Destroy (transform.parent.parent.GetComponent<BoxCollider> ());
		background.enabled = false;
		foreach (BoxCollider collider in transform.GetChild (0).GetComponentsInChildren<BoxCollider> ()) {
			Destroy (collider);
		}

		// Picks each gear's spin direction from its slot. Reparenting the second child to the
		// panel keeps it from following the gear's own transform.
		for (int i = 0; i < zupcanici.Count; i++) {

            if (rotate.Contains(zupcanici[i].pos))
            {
                transform.GetChild(0).transform.GetChild(i).GetComponent<Animator>().SetInteger("direction", 1);
                transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).GetComponent<Animator>().SetInteger("direction", 1);
                transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).transform.parent = transform.GetChild(0);
            }
            else{
                transform.GetChild(0).transform.GetChild(i).GetComponent<Animator>().SetInteger("direction", 2);
                transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).GetComponent<Animator>().SetInteger("direction", 2);
                transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).transform.parent = transform.GetChild(0);
            }
		}

        rot1.GetComponent<Animator>().SetInteger("direction", 1);
        rot2.GetComponent<Animator>().SetInteger("direction", 1);
        rot3.GetComponent<Animator>().SetInteger("direction", 1);
        rot4.GetComponent<Animator>().SetInteger("direction", 1);
        // The achievement sound plays at 0.5 s, Finish at 1.3 s, and ButtonDelay one second after
        // Finish.
        Invoke("Finish", 1.3f);
        Invoke("AchivSound", 0.5f);
    }
    void AchivSound() {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
	void Finish()
	{
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        
        Invoke ("ButtonDelay", 1f);
        background.enabled = true;
    }

	void ButtonDelay(){
		button.SetActive (true);
		redButton.SetActive (false);
    }

    /// <summary>
    /// checkingPrekidac stops repeated failed checks from restarting the flash until ReturnPrekidac
    /// hides prekidac 0.5 s later.
    /// </summary>
    void CheckPrekidac()
    {
        if (!checkingPrekidac)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
            prekidac.SetActive(true);
            transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
            Invoke("ReturnPrekidac", 0.5f);
            checkingPrekidac = true;
        }
    }
    void ReturnPrekidac()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        prekidac.SetActive(false);
        checkingPrekidac = false;
    }
    private bool checkingPrekidac = false;

	/// <summary>
	/// Only logs the index of every gear already in a correct slot.
	/// </summary>
	public void CheckHints(){
		for (int i = 0; i < zupcanici.Count; i++) {
			if (zupcanici [i].finalPositions.Contains (zupcanici [i].pos)) {
				Debug.Log (i);
			}
		}
	}
    private bool resetOnce = false;
    /// <summary>
    /// Runs only once. It blocks dragging for 0.1 s and sends every misplaced gear back to its
    /// start position, freeing its slot and clearing its trigger. A correctly placed gear is
    /// reported as hint step 13 - pos; for example, slot 3 gives step 10. At steps 9, 12 and 13 the
    /// pointer is then aimed at a free gear.
    /// </summary>
    public void ResetForHint()
    {
        if (!resetOnce)
        {
            pointerMove.GetComponent<PointerAnim>().SetOrderHundred();
            blockDrag = true;

            HintWithAssets.instance.SetDelay(0f);

            for (int i = 0; i < zupcanici.Count; i++)
            {
                if (!zupcanici[i].finalPositions.Contains(zupcanici[i].pos))
                {
                    transform.GetChild(0).transform.GetChild(i).transform.localPosition = startPositions[i];
                    if (zupcanici[i].pos != -1)
                        occupied.Remove(transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj);
                    transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<OnTriggerEnterEvent>().otherObj = null;
                    zupcanici[i].pos = -1;
                }
                else
                {
                    Debug.Log(13 - zupcanici[i].pos);
                    HintWithAssets.instance.SetStepDoneNoCollider(13 - zupcanici[i].pos);
                }
            }

            if (HintWithAssets.currentStep == 9 || HintWithAssets.currentStep == 12 || HintWithAssets.currentStep == 13)
            {
                Debug.Log("Proso = " + HintWithAssets.currentStep);
                SetStartTransformZupcanik();
            }

            Invoke("ReturnBlockDrag", 0.1f);
            resetOnce = true;
        }
    }

    void ReturnBlockDrag() {
        blockDrag = false;
    }
    public void SetStartTransformZupcanik()
    {
        pointerMove.GetComponent<PointerAnim>().SetStartTransform(GetFirstFree());
    }
    int tempNumber = 0;
    /// <summary>
    /// Enables the colliders of gear tempNumber again 0.1 s after GetFirstFree picks it, but only
    /// at hint steps 9, 12 or 13.
    /// </summary>
    void TurnOnColliderById() {
        if (HintWithAssets.currentStep == 9 || HintWithAssets.currentStep == 12 || HintWithAssets.currentStep == 13)
        {
            transform.GetChild(0).transform.GetChild(tempNumber).GetComponent<BoxCollider>().enabled = true;
            transform.GetChild(0).transform.GetChild(tempNumber).transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Looks only at the first three gears. It returns the first one with pos -1 and enables its
    /// colliders, or this object's transform if none is free.
    /// </summary>
    Transform GetFirstFree()
    {
        Transform temp = transform;

        for (int i = 0; i < 3; i++)
        {
            if(zupcanici[i].pos == -1)
            {
                temp = transform.GetChild(0).transform.GetChild(i).transform;
                Debug.Log(i);
                transform.GetChild(0).transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
                transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
                tempNumber = i;
                Invoke("TurnOnColliderById", 0.1f);
                break;
            }
        }
        return temp;
    }

    /// <summary>
    /// pos is the sibling index of the slot the gear rests on, or -1. finalPositions lists the slot
    /// indices Check accepts for that gear.
    /// </summary>
    [System.Serializable]
	public class Zupcanik{
		public int hintID;
		public int pos = -1;
		public List<int> finalPositions = new List<int> ();
	}
}
