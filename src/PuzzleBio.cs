/*
 * A swap puzzle of six pieces laid out in a shuffled order. The first selected piece pulses;
 * selecting a second piece makes the two exchange localPosition and currentPositionId. After each
 * swap the ids are tested pair by pair around the list, and if every pair passes, input is
 * disabled, sounds play and the level finishes. onSwitch fires on each swap, and its persistent
 * listeners can be switched off and on by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PuzzleBio : MonoBehaviour
{
	public static PuzzleBio instance;
	public BoxCollider bc;
	public GameObject bc2;
	public BoxCollider background;
	private int correctPlace;
	public int numOfPieces;
	public UnityEvent onSwitch;
	public Vector3[] positions;
	public GameObject[] pieces;
	public int counter;
	public GameObject selected;

	private void Start()
	{
		// Set in Start, so the last instance to start is the one kept.
		instance = this;

		// Start layout: piece 0 at slot 0, piece 5 at 1, piece 1 at 2, piece 4 at 3, piece 2 at 4
		// and piece 3 at 5. RestartMiniGame applies the same layout and also sets the matching
		// ids; Start sets only positions.
		pieces[0].transform.localPosition = positions[0];
		pieces[5].transform.localPosition = positions[1];
		pieces[1].transform.localPosition = positions[2];
		pieces[4].transform.localPosition = positions[3];
		pieces[2].transform.localPosition = positions[4];
		pieces[3].transform.localPosition = positions[5];
	}

	public void DeactivateListener(int index)
	{
		onSwitch.SetPersistentListenerState(index, UnityEventCallState.Off);
	}

	public void ActivateListener(int index)
    {
        // RuntimeOnly re-enables the listener for play mode only; Off stops it being called.
        onSwitch.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

	public void DeactivatePulse()
	{
		if(selected!= null)
		{
			selected.GetComponent<Pulsing>().puls = false;
		}
		selected = null;
		counter = 0;
	}

	public void SelectPiece(GameObject obj)
	{
		// counter is 0 with nothing selected and 1 with one piece selected.
		if (counter == 0)
		{
			obj.GetComponent<Pulsing>().puls = true;
			selected = obj;
			counter++;
		}
		else if(counter == 1)
		{
			// Selecting the same piece again keeps it selected and does nothing else.
			if(selected != obj)
			{
				onSwitch.Invoke();
				SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
				obj.GetComponent<Pulsing>().puls = false;
				selected.GetComponent<Pulsing>().puls = false;

				// tempI holds the first piece's slot so the two pieces can trade slots.
				int tempI = selected.GetComponent<Pulsing>().currentPositionId;
				selected.transform.localPosition = positions[obj.GetComponent<Pulsing>().currentPositionId];
				selected.GetComponent<Pulsing>().currentPositionId = obj.GetComponent<Pulsing>().currentPositionId;
				obj.transform.localPosition = positions[tempI];
				obj.GetComponent<Pulsing>().currentPositionId = tempI;

				// counter is reset before the check, so a failed check still leaves nothing
				// selected.
				counter = 0;
				for(int i = 0; i < pieces.Length; i++)
				{
					int temm = pieces[i].GetComponent<Pulsing>().currentPositionId;
					int temp2;
					if(i + 1 >= pieces.Length)
						temp2 = pieces[0].GetComponent<Pulsing>().currentPositionId;
					else
						temp2 = pieces[i + 1].GetComponent<Pulsing>().currentPositionId;
					
					// A pair passes if the next id is one more than the current id, if the current
					// id is the last slot, or if the next id is 0. For example, ids 0 to 5 in
					// order pass every pair. The start ids 0, 2, ... fail at the first pair, since
					// 2 is not 1, 0 is not 5 and 2 is not 0.
					if(temm != temp2 - 1 && temm != pieces.Length - 1 && temp2 != 0)
					{
						return;
					}
				}

				StartCoroutine(FinishDelay());
			}
		}
	}

    private IEnumerator FinishDelay()
    {
		// Piece colliders and the click handlers are removed before the wait, so no further swaps
		// can start during the finish.
		foreach(GameObject piece in pieces)
		{
			piece.GetComponent<BoxCollider>().enabled = false;
		}

		Destroy(bc2.GetComponent<ObjectClickEvents>());
		Destroy(bc);
		Destroy(bc2.GetComponent<BoxCollider>());
		Destroy(background);
		yield return new WaitForSeconds(1.3f);
		transform.parent.GetComponent<Animator>().SetBool("Front", false);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		SoundsController.soundsController.GameSounds[5].StopSound();
		SoundsController.soundsController.GameSounds[6].StopSound();
		yield return new WaitForSeconds(0.4f);
        // Level is found three parents up, about 1.7 s after the finish began.
        transform.parent.parent.parent.GetComponent<Level>().FinishLevel();
    }

    public void RestartMiniGame()
	{
		pieces[0].transform.localPosition = positions[0];
		pieces[5].transform.localPosition = positions[1];
		pieces[1].transform.localPosition = positions[2];
		pieces[4].transform.localPosition = positions[3];
		pieces[2].transform.localPosition = positions[4];
		pieces[3].transform.localPosition = positions[5];

		pieces[0].GetComponent<Pulsing>().currentPositionId = 0;
		pieces[1].GetComponent<Pulsing>().currentPositionId = 2;
		pieces[2].GetComponent<Pulsing>().currentPositionId = 4;
		pieces[3].GetComponent<Pulsing>().currentPositionId = 5;
		pieces[4].GetComponent<Pulsing>().currentPositionId = 3;
		pieces[5].GetComponent<Pulsing>().currentPositionId = 1;
	}
}
