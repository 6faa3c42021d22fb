/*
 * Runs a swap puzzle. Clicking two pieces exchanges their positions, and once every place's
 * OnTriggerEnterEvent holds an object, input shuts off and the level finishes after a 1.3 s pause.
 * Start records each piece's local position so RestartPositions, also bound to the R key, can put
 * the pieces back. counter tracks whether a piece is already selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Puzzle3_3 : MonoBehaviour {

    public int numOfPieces;

    /// <summary>
    /// 0 when nothing is selected, 1 while a piece waits for its swap partner.
    /// </summary>
    int counter;
    int correctPlace;
    GameObject selected;
    bool check;

    public GameObject[] places;
    /// <summary>
    /// Filled in Start in the same order as colliders, so it must be at least as long as that
    /// array.
    /// </summary>
    public Vector3[] oldPlaces;
    public BoxCollider[] colliders;
    public BoxCollider potrait;
    public BoxCollider background;

    public GameObject sastavljeno;
    public GameObject rastureno;

    void Start() {

        int test = 0;
        foreach (BoxCollider col in colliders) {
            oldPlaces[test] = col.gameObject.transform.localPosition;
            test++;
        }
    }
    public void RestartPositions() {
        int test = 0;
        foreach (BoxCollider col in colliders) {
            col.gameObject.transform.localPosition = oldPlaces[test];
            test++;
        }
        foreach (GameObject place in places) {
            // Clearing otherObj makes Check treat every place as empty until the triggers report
            // pieces again.
            place.GetComponent<OnTriggerEnterEvent>().otherObj = null;
        }

        if (selected != null) {
            selected.transform.GetChild(0).gameObject.SetActive(false);
            selected = null;
        }
        counter = 0;
    }
    public void SelectPiece(GameObject obj) {
        if (counter == 0) {
            selected = obj;
            // Sorting order 3 draws the held piece above the others; the second click sets it back
            // to 1.
            selected.GetComponent<SpriteRenderer>().sortingOrder = 3;
            selected.transform.GetChild(0).gameObject.SetActive(true);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
            counter++;
        }
        else if (counter == 1) {
            selected.transform.GetChild(0).gameObject.SetActive(false);
            selected.GetComponent<SpriteRenderer>().sortingOrder = 1;
            Vector3 pos = selected.transform.position;
            // The swap uses world positions, unlike the local positions saved for restarts.
            // Clicking the same piece twice leaves it in place and only deselects it.
            selected.transform.position = obj.transform.position;
            obj.transform.position = pos;
            selected = null;
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
            counter = 0;
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.R))
            RestartPositions();
    }

    public void onCorrectPosition() {
        correctPlace++;
        Check();
    }
    void Check() {
        // The loop stops at the first empty place, so check is true only when every place is
        // filled. With no places, check keeps its previous value.
        foreach (GameObject place in places) {
            if (place.GetComponent<OnTriggerEnterEvent>().otherObj != null)
                check = true;
            else {
                check = false;
                break;
            }
        }
        if (check) {
            // Covers every active collider under this object, so no piece can be clicked during
            // the finish delay.
            foreach (Collider col in transform.GetComponentsInChildren<Collider>())
                col.enabled = false;
            StartCoroutine(FinishDelay());
        }

    }
    IEnumerator FinishDelay() {
        background.enabled = false;
        yield return new WaitForSeconds(1.3f);
        sastavljeno.SetActive(true);
        rastureno.SetActive(false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        transform.parent.GetComponent<Animator>().SetBool("Front", false);
        potrait.enabled = false;
        // The portrait collider is destroyed, not just disabled.
        Destroy(potrait);
        // The Level component is taken from the object three parents above this one.
        transform.parent.parent.parent.GetComponent<Level>().FinishLevel();
    }
    public void onIncorrectPosition() {
        correctPlace--;
    }
    /// <summary>
    /// Hides the highlight but keeps selected and counter, so TurnSelectedOn can show it again
    /// after 1 s.
    /// </summary>
    public void TurnOffSelected() {
        if (selected != null) {
            selected.transform.GetChild(0).gameObject.SetActive(false);
            selected.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }

    }
    public void TurnSelectedOn() {
        Invoke("TurnOn", 1f);
    }
    void TurnOn() {
        if (selected != null) {
            selected.GetComponent<SpriteRenderer>().sortingOrder = 3;
            selected.transform.GetChild(0).gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// All piece colliders go off for one second and then all come back on, including those of
    /// pieces already in place.
    /// </summary>
    public void TurnCollidersOn() {
        foreach (BoxCollider col in colliders)
            col.enabled = false;
        Invoke("TurnColOn", 1f);
    }
    void TurnColOn() {
        foreach (BoxCollider col in colliders)
            col.enabled = true;
    }
}
