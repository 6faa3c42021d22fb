/*
 * A draggable jigsaw piece driven by press, drag and release calls. A piece with a parentPiece
 * forwards each call upward, so a joined group moves and releases as its root. Dragging shifts the
 * root by the pointer's world movement, clamped to xMin..xMax and yMin..yMax in parent-local
 * space. The HitWall methods pull a bound in and pause movement. Placing happens on release when
 * connectOnRelese is set, or else as soon as a trigger meets correctPlace.
 */
#pragma warning disable 0108

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PuzzlePieceNew : MonoBehaviour {

	public BoxCollider bc;
	public UnityEvent onRotatePlaySound;
	public UnityEvent onConnectOnRightPosition;

	public int order;
	public GameObject counter;
	public GameObject correctPlace;
	public bool rotateOnClick;
	public bool connectOnRelese;

	public float maxMoveForRotation;
	public float maxTimeForRotation;
	public float xMax;
	public float xMin;
	public float yMax;
	public float yMin;
	/// <summary>
	/// Added to each bound on odd quarter turns and given back on even ones.
	/// </summary>
	public float xMaxMinRoationDiference;
	public float yMaxMinRoationDiference;


	public int rotation;
	public int spriteToFrontOnPressed;
	public UnityEvent onCorrectPlace;

	public GameObject parentPiece;
	public GameObject[] nearPieces;

	/// <summary>
	/// Shared by all pieces. It is set on press and cleared on release unless connectOnRelese is
	/// set.
	/// </summary>
	public static GameObject selected;

    bool enterdToCorrectPlace;

    /// <summary>
    /// Pieces attached through AddToSubPiecesList. Entered fires each one's onCorrectPlace, and a
    /// piece with any attached can't rotate.
    /// </summary>
    public List<GameObject> connectedPieces;
    List<Collider> triggers;

	float timePressed;
	Vector3 pressedPosition;
	Vector3 oldPosition;
	
	/// <summary>
	/// Set by the HitWall methods. While it is true, Draging doesn't move the piece.
	/// </summary>
	bool wallHited;
	/// <summary>
	/// Set on a child's first release. Until then the child's Draging isn't forwarded to its
	/// parent.
	/// </summary>
	bool connected;
	bool done;

    public UnityEvent OnCorrectRotation;
    public UnityEvent OnIncorrectRotation;

	void Start () {

        connectedPieces = new List<GameObject>();
        triggers = new List<Collider>();
        foreach(Collider col in GetComponentsInChildren<Collider>())
        {
            if(col.isTrigger)
            {
                triggers.Add(col);
            }
        }
        // Fires once for the starting state, so listeners match the rotation set in the inspector.
        if(rotation == 0)
        {
            OnCorrectRotation.Invoke();
        }else{
            OnIncorrectRotation.Invoke();
        }
	}

	public void TurnColliderOn ()
	{
		bc.enabled = true;
	}


	public void Pressed()
	{

		SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.PIECE_HOLD);

		if (parentPiece == null) {

			// Raises the root's sprite order by spriteToFrontOnPressed through ObjectFunctions on
			// the transform's parent; release lowers it by the same amount.
			transform.parent.GetComponent<ObjectFunctions> ().SpriteOrderGameObject (this.gameObject);
			transform.parent.GetComponent<ObjectFunctions> ().SpriteOrderPlus (spriteToFrontOnPressed);

			selected = this.gameObject;

			timePressed = Time.time;
			pressedPosition = this.transform.position;
			var screenPoint = new Vector3(
				Input.mousePosition.x, 
				Input.mousePosition.y, 
				this.transform.position.z - Camera.main.transform.position.z
			);
			// The pointer's world position is the base for the next drag step.
			oldPosition = Camera.main.ScreenToWorldPoint(screenPoint);
		}else{
			parentPiece.GetComponent<PuzzlePieceNew>().Pressed();
		}
	}
	public void Draging()
	{
		if (parentPiece == null) {
			var screenPoint = new Vector3 (
				              Input.mousePosition.x, 
				              Input.mousePosition.y, 
				              this.transform.position.z - Camera.main.transform.position.z
			              );

			Vector3 nextPos = Camera.main.ScreenToWorldPoint (screenPoint);
			// Moves by the pointer's change since the last step, keeping the grab offset. With the
			// piece at x 2 and the pointer going from 1 to 1.5, the target x is 2.5. z is fixed at
			// 8.
			var vectorNewPos = this.transform.position - (oldPosition - nextPos);
			vectorNewPos.z = 8;

			// After a wall hit, the piece holds still until the pointer is strictly inside the
			// bounds again. Then oldPosition becomes the piece's own position, and the next step
			// measures from there.
			if (wallHited) {
				Vector3 localPos = transform.parent.InverseTransformPoint (nextPos);

				if (localPos.x < xMax && localPos.x > xMin && localPos.y < yMax && localPos.y > yMin) {
					wallHited = false;
					oldPosition = this.transform.position;
				}
			} else {
				Vector3 localPosNext = transform.parent.InverseTransformPoint (vectorNewPos);
				// Clamping slides along the edge: with xMax 3 and a target x of 3.4, x becomes 3.
				localPosNext.x = Mathf.Clamp (localPosNext.x, xMin, xMax);
				localPosNext.y = Mathf.Clamp (localPosNext.y, yMin, yMax);
				this.transform.localPosition = localPosNext;
				oldPosition = nextPos;
			}

		} else {
			if (connected) {
				parentPiece.GetComponent<PuzzlePieceNew> ().Draging ();
			}
		}
	}

	public void Relese()
	{

		if (parentPiece == null) {
			
			transform.parent.GetComponent<ObjectFunctions> ().SpriteOrderMinus (spriteToFrontOnPressed);

			float difference = Time.time - timePressed;
			if (rotateOnClick) {
				// A small move or a short press turns the piece.
				if (CheckPositionChanged () || difference < maxTimeForRotation) {
					RotateOnCLick ();
				}
			}

			if (connectOnRelese) {
				// Placing needs the right rotation and order, an overlap with correctPlace and
				// done still false. The sound is skipped while LevelController.currentLevelID is
				// 49.
				if (CheckRotation () && CheckOrder () && enterdToCorrectPlace && !done) {

					if (LevelController.currentLevelID != 49)
						SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.ACHIEVEMENT);

					onCorrectPlace.Invoke ();
				}
			}

			// With connectOnRelese set, selected stays set after release.
			if (!connectOnRelese) {
				selected = null;
			}
		} else {
			// A child marks itself connected, so later drags are forwarded, and hands the release
			// to its parent.
			connected = true;
			parentPiece.GetComponent<PuzzlePieceNew> ().ReleaseWithoutSound ();
		}


	}

	/// <summary>
	/// At the root this does the same as Relese. On a child it forwards to the parent's Relese, so
	/// forwarding alternates between the two methods up the chain.
	/// </summary>
	public void ReleaseWithoutSound()
	{
		if (parentPiece == null) {

			transform.parent.GetComponent<ObjectFunctions> ().SpriteOrderMinus (spriteToFrontOnPressed);

			float difference = Time.time - timePressed;
			if (rotateOnClick) {
				if (CheckPositionChanged () || difference < maxTimeForRotation) {
					RotateOnCLick ();
				}
			}

			if (connectOnRelese) {
				if (CheckRotation () && CheckOrder () && enterdToCorrectPlace && !done) {
					if (LevelController.currentLevelID != 49)
						SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.ACHIEVEMENT);

					onCorrectPlace.Invoke ();
				}
			}

			if (!connectOnRelese) {
				selected = null;
			}
		} else {
			connected = true;
			parentPiece.GetComponent<PuzzlePieceNew> ().Relese ();
		}
	}

	private void OnTriggerExit(Collider other)
	{
			// Only the overlap flag is cleared. done stays set, so a placed piece isn't placed
			// again.
			if (other.gameObject == correctPlace) {
			enterdToCorrectPlace = false;
		}
	}

	private void OnTriggerStay(Collider other)
	{

			// In trigger mode Entered runs every physics step of the overlap, but done lets it act
			// only once.
			if (other.gameObject == correctPlace) {
				enterdToCorrectPlace = true;
				if (!connectOnRelese) {
					Entered ();
				}
			}
	}

	private void OnTriggerEnter(Collider other)
	{

			if (other.gameObject == correctPlace) {

				enterdToCorrectPlace = true;

				if (!connectOnRelese) {
					Entered ();
				}
			}
	}

	void Entered(){


		// done is set before anything is invoked, so later trigger calls stop at this check. Only
		// a root fires its own onCorrectPlace and the release sound.
		if (CheckRotation () && CheckOrder () && !done) {
			
			done = true;
			onConnectOnRightPosition.Invoke ();
			foreach (GameObject g in connectedPieces) {
				g.GetComponent<PuzzlePieceNew> ().onCorrectPlace.Invoke ();
			}

			if (parentPiece == null) {
				onCorrectPlace.Invoke ();
				SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.PIECE_RELEASE);
			}
		}
	}


	void RotateOnCLick()
	{

		// The sound event fires even when the piece can't turn.
		onRotatePlaySound.Invoke ();

		// Only pieces that have no joined pieces rotate. A quarter turn widens the bounds by the set
		// differences, so that a piece that isn't square still fits.
		if (connectedPieces.Count == 0) {
			this.transform.eulerAngles = new Vector3 (0, 0, this.transform.eulerAngles.z - 90.0f);
			rotation++;

			// Odd turns widen, even turns give the widening back.
			int sign = rotation % 2 == 1 ? 1 : -1;
			xMax += sign * xMaxMinRoationDiference;
			xMin -= sign * xMaxMinRoationDiference;
			yMax += sign * yMaxMinRoationDiference;
			yMin -= sign * yMaxMinRoationDiference;

			// The sign uses rotation before the wrap. With xMax 5 and a difference of 1, xMax goes
			// 6, 5, 6 on turns one to three, and 5 again on turn four, as rotation returns to 0.
			if (rotation > 3) {
				rotation = 0;
			}

			if (rotation == 0) {
				OnCorrectRotation.Invoke ();
			} else {
				OnIncorrectRotation.Invoke ();
			}
		}
	}

	public void SetRotateOnClick(bool b)
	{
		rotateOnClick = b;
	}

	bool CheckRotation()
	{
		if (rotateOnClick && rotation == 0) {
			return true;
		}else if(!rotateOnClick)
		{
			return true;
		}
		return false;
	}

	bool CheckOrder()
	{
		// Any Counter value at or above order passes: order 2 accepts 2, 3 and higher.
		if(order != -1 && counter.GetComponent<Counter>().counter >= order)
		{
			return true;
		}else if(order == -1)
		{
			return true;
		}
		return false;
	}

	bool CheckPositionChanged()
	{

		// Returns true when the piece stayed strictly within maxMoveForRotation of the press point
		// on both axes.
		if ( pressedPosition.x < (this.transform.position.x + maxMoveForRotation) && pressedPosition.x > (this.transform.position.x - maxMoveForRotation)
			&& pressedPosition.y < (this.transform.position.y + maxMoveForRotation) && pressedPosition.y > (this.transform.position.y - maxMoveForRotation) )
		{
			return true;
		}
		return false;
	}

    public void DisableAllColliders()
    {
        // Destroys rather than disables. Colliders on this object and under child 0 are removed
        // for good, which ends trigger callbacks and further placing.
        foreach(Collider col in this.GetComponents<Collider>())
        {
            Destroy(col);
        }
        foreach(Collider col in transform.GetChild(0).GetComponentsInChildren<Collider>())
        {
            Destroy(col);   
        }
    }

    void EnableTriggers(bool b)
    {
        foreach(Collider col in triggers)
        {
            col.enabled = b;
        }
    }

    public void AddToSubPiecesList(GameObject obj)
    {
        connectedPieces.Add(obj);

        UnityEvent ue = obj.GetComponent<PuzzlePieceNew>().onCorrectPlace;

        SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.PIECE_RELEASE);

        // Switches off every persistent listener except index 4 before the invoke, so only
        // listener 4 runs. Afterwards listener 4 is switched off and the others are set to
        // RuntimeOnly.
        for (int i = 0; i < ue.GetPersistentEventCount(); i++)
        {
           	if(i != 4)         
            ue.SetPersistentListenerState(i, UnityEventCallState.Off);
        }

        ue.Invoke();

        ue.SetPersistentListenerState(4, UnityEventCallState.Off);

        for (int i = 0; i < ue.GetPersistentEventCount(); i++)
        {
			if(i != 4) 
            	ue.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }
    }

    public void HitWallUp()
    {
        // Walls act on the root of a joined group. The bound becomes the root's current local
        // coordinate, so the piece can't go further that way.
        if(parentPiece != null)
        {
            parentPiece.GetComponent<PuzzlePieceNew>().HitWallUp();
            return;
        }
        yMax = this.transform.transform.localPosition.y;

        wallHited = true;
    }
    public void HitWallRight()
    {
        if(parentPiece != null)
        {
            parentPiece.GetComponent<PuzzlePieceNew>().HitWallRight();
            return;
        }
        xMax = this.transform.transform.localPosition.x;
        wallHited = true;

    }
    public void HitWallDown()
    {
        if(parentPiece != null)
        {
            parentPiece.GetComponent<PuzzlePieceNew>().HitWallDown();
            return;
        }
        yMin = this.transform.transform.localPosition.y;
        wallHited = true;

    }
    public void HitWallLeft()
    {
        if(parentPiece != null)
        {
            parentPiece.GetComponent<PuzzlePieceNew>().HitWallLeft();
            return;
        }
        xMin = this.transform.transform.localPosition.x;

        wallHited = true;
    }
}
