/*
 * Handles one puzzle piece or place and supports both dragging and click-to-swap. Each piece's
 * OnTriggerEnterEvent.otherObj names the object it currently overlaps. GetPos records where a drag
 * began and disables the places, OnDraging moves the piece under the pointer, and Return or
 * ChangePosition settle it. A first click parks a piece in the static clickedObj, and a click on
 * another piece or on a place then swaps or moves it. After a move, CheckBoard re-evaluates
 * whichever Calculator or ThreeLineCalculate is assigned.
 */
using UnityEngine;

public class Jednacina : MonoBehaviour
{
    public  Vector3 oldPos;
    /// <summary>
    /// Static, so all instances share one dragged piece and one clicked piece; ClearSelection
    /// resets both.
    /// </summary>
    public static GameObject selected, clickedObj;
    public BoxCollider[] places;
    public Transform oldPlace;
    public PlaceCheck pc;
    GameObject colliderToChange;
    public Calculator calc;
    public ThreeLineCalculate tlc;
    /// <summary>
    /// The object this piece overlapped when GetPos ran. GetClickTriangle swaps only while the
    /// piece still overlaps that object.
    /// </summary>
    GameObject fromPlace;

    public void GetPos()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);

        if (GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            fromPlace = this.GetComponent<OnTriggerEnterEvent>().otherObj;
        }
        else
        {
            fromPlace = null;
        }

        selected = this.gameObject;
        oldPos = transform.position;
        // The place being left has its collider re-enabled so that another piece can land on it.
        if (selected.GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            selected.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = true;
        }
       
        // Places stop receiving hits while a piece is held, and Return turns them back on.
        foreach (BoxCollider bc in places)
        {
            bc.enabled = false;
        }
    }

    public void GetClickTriangle()
    {
        // On the second click, this piece swaps positions with the waiting piece. The swap happens
        // only if a different piece is waiting and this piece still overlaps the object recorded
        // by its last GetPos. Clicking the waiting piece again does nothing.
        if(clickedObj != null && fromPlace == GetComponent<OnTriggerEnterEvent>().otherObj && clickedObj != this.gameObject)
        {
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);

            Vector3 lastPos = clickedObj.transform.position;

            clickedObj.transform.position = transform.position;
            transform.position = lastPos;
            clickedObj = null;

            CheckBoard();
        }
        else if(clickedObj == null)
        {
            clickedObj = this.gameObject;
            clickedObj.GetComponent<Animator>().SetBool("play", true);
        }
    }

    public void PlaceClicked()
    {
        // Runs on a place. The waiting piece moves here and its previous place is freed. After 0.1
        // s this place's collider is turned off and the board is checked.
        if (clickedObj != null)
        {
            if (clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj != null)
            {
                colliderToChange = clickedObj.GetComponent<OnTriggerEnterEvent>().otherObj;
            }

            GameObject pulse = this.gameObject;
            clickedObj.transform.position = pulse.transform.position;
            clickedObj.GetComponent<Animator>().SetBool("play", false);

            Invoke("TurnColOff", 0.1f);
            Invoke("CheckBoard", 0.1f);

            if (colliderToChange != null)
            {
                colliderToChange.GetComponent<BoxCollider>().enabled = true;
                colliderToChange.GetComponent<TriggerEvent>().otherObj = null;
            }
            clickedObj = null;
        }
    }

    public void TableClear()
    {
        if (clickedObj != null)
        {
            TurnOffPulse();
        }
    }
         
    public void OnDraging()
    {
        // The camera-to-piece depth keeps the converted point in the piece's own plane.
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.transform.position.z - Camera.main.transform.position.z);
        Vector3 objpos = Camera.main.ScreenToWorldPoint(mousePos);
       
        transform.position = objpos;
        if(places.Length != 0)
        {
            foreach (BoxCollider bc in places)
            {
                bc.enabled = false;
            }
        }
    }
    GameObject selectedObj;
    public void ChangePosition()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        GetComponent<Animator>().SetBool("play", false);
        selectedObj = selected;
        // The selection is cleared 0.02 s later whether or not this is the dragged piece.
        Invoke("ClearSelection", 0.02f);
        if (selected != null && selected.GetComponent<Animator>())
        {
            selected.GetComponent<Animator>().SetBool("play", false);
        }
            // Only the dragged piece swaps. It takes the position of the object it overlaps, and
            // that object moves to where the drag began. otherObj must be set here, or this
            // throws.
            if (selected == this.gameObject)
        {
                if (clickedObj != null)
            {
                clickedObj.GetComponent<Animator>().SetBool("play", false);
                clickedObj = null;
            }
            selected.GetComponent<Animator>().SetBool("play", false);
            GetComponent<Animator>().SetBool("play", false);
            selected = null;
            if(pc == null)
            {
                Invoke("colliderwait", 0.02f);
            }
            
            if (clickedObj != null)
            {
                TurnOffPulse();
            }

            Vector3 tem = GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            GetComponent<OnTriggerEnterEvent>().otherObj.transform.position = oldPos;
            transform.position = tem;

            CheckBoard();

        }
    }
    void ClearSelection()
    {
        if (selectedObj != null && selectedObj.GetComponent<Animator>())
        {
            selectedObj.GetComponent<Animator>().SetBool("play", false);
        }
        selected = null;
        clickedObj = null;
    }

    public void Return()
    {
        // A piece dropped away from every place goes back. The piece named znak returns to
        // oldPlace, and any other piece returns to the position saved by GetPos.
        if (GetComponent<OnTriggerEnterEvent>().otherObj == null)
        {
            if (selected.name == "znak")
            {
                selected.transform.position = oldPlace.transform.position;
            }
            else
            {
                transform.position = oldPos;
            }
        }
        
        foreach (BoxCollider bc in places)
        {
            bc.enabled = true;
        }
    }

    public void justReturn()
    {
        transform.position = oldPos;
    }

    /// <summary>
    /// Disables and re-enables the collider so that overlaps at the new position are reported
    /// again; ChangePosition calls it when no PlaceCheck is assigned.
    /// </summary>
    private void colliderwait()
    {
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Re-checks the board after a piece has moved, through whichever puzzle the piece belongs to.
    /// </summary>
    private void CheckBoard()
    {
        if (calc != null)
        {
            calc.CheckCalculator();
        }
        if (tlc != null)
        {
            tlc.ThreeLineCheck();
        }
    }

    private void TurnColOff()
    {
        GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Disables this object's collider 1.02 s after the call.
    /// </summary>
    public void TurnKeyPadOff()
    {
        Invoke("TurnOffKeyPad", 1.02f);
    }
    private void TurnOffKeyPad()
    {
        GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Stops the waiting piece's pulse and clears it; does nothing when no piece is waiting.
    /// </summary>
    private void TurnOffPulse()
    {
        if (clickedObj != null)
        {
            clickedObj.GetComponent<Animator>().SetBool("play", false);
            clickedObj = null;
        }
    }
    /// <summary>
    /// Makes this piece the waiting piece, as the first click in GetClickTriangle does.
    /// </summary>
    private void TurnOnPulse()
    {
        clickedObj = this.gameObject;
        clickedObj.GetComponent<Animator>().SetBool("play", true);
    }
}
