/*
 * Moves pieces between places, and the same component serves on both pieces and places. A piece's
 * OnTriggerEnterEvent.otherObj names its place, a place's TriggerEvent.otherObj names its piece,
 * and a piece's TriggerEventTwo.otherObj names another piece that Release can swap with. Moves
 * rewrite these links on both sides. Pieces move by clicks (Click, placeClicked) or by Press and
 * OnDragging followed by Release or placeDropped. The static clickedObj marks the pulsing piece
 * and selected marks the pressed one. Completed moves call comb.Check and play the release sound.
 */
using UnityEngine;

public class Znakovi : MonoBehaviour
{
    /// <summary>
    /// Home spot a piece goes back to when it ends up in no place.
    /// </summary>
    public Transform oldPlace;
    Vector3 oldPos;
    /// <summary>
    /// Shared by all instances: the piece picked by a click, pulsing through its Animator's play
    /// flag, or null when none is picked.
    /// </summary>
    public static GameObject clickedObj;
    /// <summary>
    /// Also shared: the piece last pressed; placeDropped acts only when this is its own object.
    /// </summary>
    public static GameObject selected;
    public CombinationMini comb;
    /// <summary>
    /// Place the piece occupied when Press ran, or null if it had none.
    /// </summary>
    GameObject fromPlace;
    GameObject current;
    bool cleaning;
    /// <summary>
    /// Records the piece's place and position, then turns that place's collider back on; moves turn
    /// a place's collider off when a piece lands on it.
    /// </summary>
    public void Press()
    {
        if (GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            fromPlace = GetComponent<OnTriggerEnterEvent>().otherObj;
        }
        else
        {
            fromPlace = null;
        }

        selected = gameObject;
        oldPos = transform.position;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
        if (GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// The first branch swaps two placed pieces, and it needs this piece to still be on the place
    /// it was pressed from. Example: A on P1 is clicked, then B on P2; A ends on P2, B on P1, and
    /// each place points back at its new piece.
    /// </summary>
    public void Click()
    {
        if (clickedObj != null && clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj != null && GetComponent<OnTriggerEnterEvent>().otherObj != null && fromPlace == GetComponent<OnTriggerEnterEvent>().otherObj)
        {
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            var temp = clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj;

            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj = GetComponent<OnTriggerEnterEvent>().otherObj;
            GetComponent<OnTriggerEnterEvent>().otherObj = temp;


            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<TriggerEvent>().otherObj = clickedObj;
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<TriggerEvent>().otherObj = gameObject;

            transform.position = temp.transform.position;
            clickedObj.transform.position = clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            clickedObj = null;
            comb.Check();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        }
        else if (clickedObj != null && clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj == null && GetComponent<OnTriggerEnterEvent>().otherObj != null && fromPlace == GetComponent<OnTriggerEnterEvent>().otherObj)
        {
            // The picked piece has no place, so it takes this piece's place and this piece returns
            // to its home spot.
            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj = GetComponent<OnTriggerEnterEvent>().otherObj;
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<TriggerEvent>().otherObj = clickedObj;
            GetComponent<OnTriggerEnterEvent>().otherObj = null;
            clickedObj.transform.position = clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            transform.position = oldPlace.transform.position;
            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            clickedObj = null;
            comb.Check();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        }
        else if (clickedObj != null && GetComponent<OnTriggerEnterEvent>().otherObj == null)
        {
            // This piece has no place, so the pulse moves from the earlier piece to this one and
            // nothing moves.
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            clickedObj = null;
            clickedObj = gameObject;
            clickedObj.GetComponent<Animator>().SetBool("play", true);
        }
        else if (clickedObj == null)
        {
            // No piece picked yet, so this one becomes picked. When a piece is picked but no
            // branch above matches, the click does nothing.
            clickedObj = gameObject;
            clickedObj.GetComponent<Animator>().SetBool("play", true);
        }
    }
    public void OnDragging()
    {
        // With the camera facing along z, z is the piece's distance from it, so ScreenToWorldPoint
        // returns a point at the piece's own depth.
        Vector3 screenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        transform.position = worldPosition;

    }
    public void Release()
    {
        // Either there is no target and no place, or the target has no place either: the piece
        // returns home. If this piece still has a place on release, no branch runs.
        if ((GetComponent<TriggerEventTwo>().otherObj == null && GetComponent<OnTriggerEnterEvent>().otherObj == null) ||
            (GetComponent<TriggerEventTwo>().otherObj != null && GetComponent<OnTriggerEnterEvent>().otherObj == null && GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj == null))
        {
            transform.position = oldPlace.transform.position;
        }
        else if (GetComponent<TriggerEventTwo>().otherObj != null && GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj != null
            && GetComponent<OnTriggerEnterEvent>().otherObj == null &&
            fromPlace != null)
        {
            // This piece takes the target's place and the target is sent to fromPlace, with the
            // links rewritten on both sides and fromPlace's collider turned off.
            GetComponent<OnTriggerEnterEvent>().otherObj = GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj;
            GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<TriggerEvent>().otherObj = gameObject;

            transform.position = GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;

            GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj = fromPlace;
            fromPlace.GetComponent<TriggerEvent>().otherObj = GetComponent<TriggerEventTwo>().otherObj;

            GetComponent<TriggerEventTwo>().otherObj.transform.position = fromPlace.transform.position;
            fromPlace.GetComponent<BoxCollider>().enabled = false;

            // Both selections are cleared and the pulse stopped; TurnOff, found by name, repeats
            // the stop 0.02 s later.
            selected = null;
            if (clickedObj != null)
            {
                clickedObj.GetComponent<Animator>().SetBool("play", false);

            }
            clickedObj = null;
            comb.Check();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            GetComponent<Animator>().SetBool("play", false);
            Invoke("TurnOff", 0.02f);
        }

        else if (GetComponent<TriggerEventTwo>().otherObj != null && GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj != null
            && GetComponent<OnTriggerEnterEvent>().otherObj == null &&
            fromPlace == null)
        {
            // With fromPlace null, this piece takes the target's place and the target goes to its
            // own oldPlace with no place.
            GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<TriggerEvent>().otherObj = gameObject;
            GetComponent<OnTriggerEnterEvent>().otherObj = GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj;

            transform.position = GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            GetComponent<TriggerEventTwo>().otherObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
            GetComponent<TriggerEventTwo>().otherObj.transform.position = GetComponent<TriggerEventTwo>().otherObj.GetComponent<Znakovi>().oldPlace.transform.position;
            GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            selected = null;
            if (clickedObj != null)
            {
                clickedObj.GetComponent<Animator>().SetBool("play", false);

            }
            clickedObj = null;
            comb.Check();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            GetComponent<Animator>().SetBool("play", false);
            Invoke("TurnOff", 0.02f);
        }
    }

    void TurnOff()
    {
        GetComponent<Animator>().SetBool("play", false);
        if (clickedObj != null)
        {
            clickedObj.GetComponent<Animator>().SetBool("play", false);
        }
    }

    /// <summary>
    /// Called on a place to move the picked piece onto it. The piece's previous place gets its
    /// collider back and loses its link. This place takes the piece and turns its own collider off.
    /// It does nothing when no piece is picked, and no check or sound follows when comb is null.
    /// </summary>
    public void placeClicked()
    {
        if (clickedObj != null)
        {
            if (clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj != null)
            {
                clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = true;
            }

            var temp = clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj;
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            clickedObj.GetComponent<BoxCollider>().enabled = true;
            clickedObj.transform.position = transform.position;
            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj = gameObject;
            clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<TriggerEvent>().otherObj = clickedObj;
            if (temp != null)
            {
                temp.GetComponent<TriggerEvent>().otherObj = null;
            }

            clickedObj = null;
            if (comb != null)
            {
                comb.Check();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            }


        }
    }

    /// <summary>
    /// Acts only when this piece is the pressed one and has a place.
    /// </summary>
    public void placeDropped()
    {
        if (selected != null && selected.GetComponent<OnTriggerEnterEvent>().otherObj != null && selected == gameObject
            && fromPlace != null && fromPlace == GetComponent<OnTriggerEnterEvent>().otherObj &&
            GetComponent<TriggerEventTwo>().otherObj == null &&
            GetComponent<TriggerEventTwo>().otherObj == null)
        {
            // Dropped back on its pressed-from place with no target, the piece snaps there and
            // starts pulsing, so a following click can move it.
            transform.position = GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            selected.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            TurnOnPulse();
            comb.Check();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        }
        else if (selected != null && selected.GetComponent<OnTriggerEnterEvent>().otherObj != null && selected == gameObject)
        {
            // Any other drop clears the pick and snaps the piece to its place; check and sound run
            // only if that place's collider was still on.
            if (clickedObj != null)
            {
                clickedObj.GetComponent<Animator>().SetBool("play", false);
                clickedObj = null;
            }
            if (fromPlace == null)
            {
                TurnOffPulse();
            }
            transform.position = GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            if(selected.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled == true)
            {
                comb.Check();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            }
            selected.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            TurnOffPulse();
        }


    }
    public void TurnOffPulse()
    {
        Invoke("StopPulseAndDeselect", 0.03f);
    }

    /// <summary>
    /// Clears clickedObj and selected only when a piece is picked; otherwise selected is left as it
    /// is.
    /// </summary>
    void StopPulseAndDeselect()
    {
        if (clickedObj != null)
        {
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            clickedObj = null;
            selected = null;
        }
    }

    /// <summary>
    /// Marks this piece as picked and starts its pulse; placeDropped uses it after a drop back onto
    /// the starting place.
    /// </summary>
    void TurnOnPulse()
    {
        clickedObj = gameObject;
        clickedObj.GetComponent<Animator>().SetBool("play", true);
    }
}
