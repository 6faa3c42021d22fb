/*
 * Lets pieces be selected and slid between numbered slots of a shared Kuglice board, and swaps in
 * replacement pieces when an asset-bar item is applied. A click stores the piece in the static
 * selected field and starts its Animator pulse. EmptyPos on a slot either handles a held asset-bar
 * item or moves the selected piece there, updating kuglice.places and kuglice.positions. Update
 * then slides the piece over and asks Kuglice to check for a finish. Each placed replacement
 * raises kuglice.kugliceIn; from two onward it runs the follow-up steps and
 * CheckFinishOnKuglicaInsert.
 */
using System.Collections.Generic;
using UnityEngine;

public class KuglicaPiece : MonoBehaviour {

	public Kuglice kuglice;
	private bool scaleDown, scaleUp, move;
	/// <summary>
	/// Static, so one selection is shared by every instance. Clicking another piece moves the pulse
	/// from the old one to the new one.
	/// </summary>
	public static GameObject selected = null;
	private float scaleSpeed = 0.05f;
	public GameObject brojke;
	public int positionID;
	public GameObject pointer;
	private Vector3 target;
	private GameObject moving;
	public List<int> availablePositionsID = new List<int>();
	private float speed = 16;
	public int resetID;

	/// <summary>
	/// Static and reset in Start, so any instance that starts later clears it again.
	/// </summary>
	public static bool kugliceIn;

	private void Start()
	{
		kugliceIn = false;
	}

	public void Click()
	{
		KugliceTrigger.moved = false;
		// Clicking the piece that is already selected changes nothing but the sound; it does not
		// deselect.
		if(selected == null || selected != gameObject)
		{
			if(selected != null && selected != gameObject)
			{
				selected.GetComponent<KuglicaPiece>().Scale("up");
				Scale("down");
				selected = gameObject;
			}
			else
			{
				selected = gameObject;
				Scale("down");
			}
		}
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
	}

	public void Deselect()
	{
		if(selected != null)
		{
			selected.GetComponent<KuglicaPiece>().Scale("up");
			selected = null;
		}
	}

	public void Release()
    {
        KugliceTrigger.moved = true;
    }

	public void KuglicaJedan(OnTriggerEnterEvent otee)
	 {
		// The trigger event's other object performs the swap, not the object receiving the event.
		otee.otherObj.GetComponent<KuglicaPiece>().KuglicaJedanInvoke();
	 }
	 public void KuglicaJedanInvoke()
	 {
		 HintWithAssets.instance.SetStepDone(9);
		 // positionID is 1-based: slot n is stored at places[n - 1].
		 kuglice.places[positionID - 1] = kuglice.kuglicaTwo;

		 // The placeholder hides itself, and the replacement takes over its world position and
		 // slot id before it is shown.
		 gameObject.SetActive(false);
		 kuglice.kuglicaTwo.transform.position = transform.position;
		 kuglice.kuglicaTwo.GetComponent<KuglicaPiece>().positionID = positionID;
		 kuglice.kuglicaTwo.SetActive(true);

		 kuglice.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
		 AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
		 pointer.SetActive(false);

		 CheckIfKugliceIn();
	 }
	 public void KuglicaDva(OnTriggerEnterEvent otee)
	 {
		otee.otherObj.GetComponent<KuglicaPiece>().KuglicaDvaInvoke();
	 }
	 public void KuglicaDvaInvoke()
	 {
		HintWithAssets.instance.SetStepDone(10);
		 kuglice.places[positionID - 1] = kuglice.kuglicaFive;

		 gameObject.SetActive(false);
		 kuglice.kuglicaFive.transform.position = transform.position;
		 kuglice.kuglicaFive.GetComponent<KuglicaPiece>().positionID = positionID;
		 kuglice.kuglicaFive.SetActive(true);

		 kuglice.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
		 AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[4]);
		 pointer.SetActive(false);

		 CheckIfKugliceIn();
	 }

	 private void CheckIfKugliceIn()
	 {
		 SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
		 // This counter lives on the shared kuglice object and is separate from the static
		 // kugliceIn flag of this class.
		 kuglice.kugliceIn++;
		 Debug.Log("Kuglice = " + kuglice.kugliceIn);
		 // The condition uses >=, so the block runs on every call once the count reaches 2, not
		 // only on the second.
		 if(kuglice.kugliceIn >= 2)
		 {
			kugliceIn = true;
			// brojke is shown here only if kuglice.cleared is already set.
			if(kuglice.cleared)
			 	brojke.SetActive(true);
			 
			kuglice.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
			kuglice.kutijaZatvorena.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(9);
			HintWithAssets.instance.SetStepDone(8);
			kuglice.CheckFinishOnKuglicaInsert();
		 }
	 }

	public void EmptyPos()
	{
		// A held asset-bar item takes priority: the slot then acts as a drop target for that item,
		// and no board move happens.
		if(AssetBar.selected != null)
		{
			// The item's name picks the action: the first name places kuglicaTwo and marks step 9,
			// the second places kuglicaFive and marks step 10, and the third runs CheckClearTable.
			// Any other name does nothing.
			if(AssetBar.selected.name.Equals("13.1.AB-Kuglica"))
			{
				HintWithAssets.instance.SetStepDone(9);
				kuglice.places[positionID - 1] = kuglice.kuglicaTwo;

				gameObject.SetActive(false);
				kuglice.kuglicaTwo.transform.position = transform.position;
				kuglice.kuglicaTwo.GetComponent<KuglicaPiece>().positionID = positionID;
				kuglice.kuglicaTwo.SetActive(true);

				kuglice.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
				AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
				pointer.SetActive(false);

				CheckIfKugliceIn();
			}
			else if(AssetBar.selected.name.Equals("13.1.AB-Kuglica2"))
			{
				HintWithAssets.instance.SetStepDone(10);
				kuglice.places[positionID - 1] = kuglice.kuglicaFive;

				gameObject.SetActive(false);
				kuglice.kuglicaFive.transform.position = transform.position;
				kuglice.kuglicaFive.GetComponent<KuglicaPiece>().positionID = positionID;
				kuglice.kuglicaFive.SetActive(true);

				kuglice.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
				AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[4]);
				pointer.SetActive(false);

				CheckIfKugliceIn();
			}
			else if(AssetBar.selected.name.Equals("13.1.AB-antiros"))
			{
				kuglice.CheckClearTable();
			}
		}
		else if(selected != null)
		{
			emptyClose = false;
			// An inactive slot is treated as occupied. A piece leaving a slot reactivates it, and
			// a slot deactivates itself once a piece arrives.
			if(!gameObject.activeSelf)
				return;

			// The move is allowed only if the selected piece's current slot id is listed here. For
			// example, a slot listing {2, 4} accepts a piece from slot 2 or 4 and rejects one from
			// slot 3.
			for(int i = 0; i < availablePositionsID.Count; i++)
			{
				
				Debug.Log(selected.GetComponent<KuglicaPiece>().positionID + " + " + availablePositionsID[i]);

				if(selected.GetComponent<KuglicaPiece>().positionID == availablePositionsID[i])
				{
					emptyClose = true;
					break;
				}
				else
				{
					emptyClose = false;
				}
			}

			if(!emptyClose)
			{
				Debug.Log("ReturnEmpty");
				return;
			}
				

			Debug.Log("Move");
			// This slot's collider is turned off so it cannot take a second move. The vacated slot
			// is shown and its collider re-enabled so it can receive a later move.
			GetComponent<BoxCollider>().enabled = false;
			kuglice.positions[selected.GetComponent<KuglicaPiece>().positionID - 1].SetActive(true);
			kuglice.positions[selected.GetComponent<KuglicaPiece>().positionID - 1].GetComponent<BoxCollider>().enabled = true;

			// places is updated before positionID changes, because the old index is still read
			// from positionID on the next line.
			kuglice.places[positionID - 1] = selected;
			kuglice.places[selected.GetComponent<KuglicaPiece>().positionID - 1] = null;
			selected.GetComponent<KuglicaPiece>().positionID = positionID;
			// Only the target is set here; the slide itself happens in Update on this slot's
			// component.
			target = gameObject.transform.position;
			moving = selected;
			move = true;

			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
			if(HintWithAssets.instance.playHint)
			{
				HintWithAssets.instance.SetNextStepDone();
				pointer.SetActive(false);
			}
		}
	}

	bool emptyClose;

	private void Update()
	{
		if(move == true)
		{
			// MoveTowards moves at 16 units per second and returns the target exactly once within
			// one step, so the equality test below ends the slide.
			moving.transform.position = Vector3.MoveTowards(moving.transform.position, target, speed * Time.deltaTime);
			if(moving.transform.position == target)
			{
				move = false;
				gameObject.SetActive(false);
				// Outside hint mode the moved piece stays selected and pulsing.
				if(HintWithAssets.instance.playHint)
				{
					moving.GetComponent<KuglicaPiece>().Scale("up");
					if(selected == moving)
						selected = null;
				}
				Debug.Log("Done");
				// The coroutine is started on kuglice because this object was just deactivated,
				// and Unity does not run coroutines on an inactive object.
				kuglice.StartCoroutine( kuglice.CheckFinish() );
			}
		}
	}

	public void Scale(string scale)
	{
		// Any string other than "down" or "up" is ignored; "down" turns the pulse on and "up"
		// turns it off.
		if(scale.Equals("down"))
			GetComponent<Animator>().SetBool("pulse", true);
		else if(scale.Equals("up"))
			GetComponent<Animator>().SetBool("pulse", false);
	}

	public void RestartPosition()
	{
		// Returns the piece to slot resetID and hides that slot, marking it as occupied.
		transform.position = kuglice.positions[resetID - 1].transform.position;
		kuglice.positions[resetID - 1].SetActive(false);
		positionID = resetID;
	}
}
