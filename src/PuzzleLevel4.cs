/*
 * Swaps the world positions of two pieces picked one after the other, and keeps a count of correct
 * placements reported through onCorrectPosition and onIncorrectPosition. When the count equals
 * numOfPieces, it disables all child colliders and, after 1.3 s, clears the parent Animator's
 * Front flag and finishes the level. Swapping does not change the count itself; the callers report
 * each placement change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleLevel4 : MonoBehaviour {

    public int numOfPieces;
    private int counter;
    private int correctPlace;
    private GameObject selected;

    public void SelectPiece(GameObject obj)
    {
        // The first call stores the piece and the second swaps the two. Picking the same object
        // twice swaps it with itself and just clears the selection.
        if(counter == 0)
        {
            selected = obj;
            counter++;
        }
        else if(counter == 1)
        {
            Vector3 cache = selected.transform.position;
            selected.transform.position = obj.transform.position;
            obj.transform.position = cache;
            selected = null;
            counter = 0;
        }
    }

    public void onCorrectPosition()
    {
        correctPlace++;
        // Exact equality: with numOfPieces 4, the finish runs when the net count first reaches 4.
        // The decrement in onIncorrectPosition keeps the count net.
        if(correctPlace == numOfPieces)
        {
            Collider[] colliders = transform.GetComponentsInChildren<Collider>();
            foreach(Collider c in colliders)
            {
                c.enabled = false;
            }

            StartCoroutine(FinishDelay());
        }
    }

    private IEnumerator FinishDelay()
    {
        yield return new WaitForSeconds(1.3f);
        transform.parent.GetComponent<Animator>().SetBool("Front", false);
        transform.parent.parent.parent.GetComponent<Level>().FinishLevel();
    }

    public void onIncorrectPosition()
    {
        correctPlace--;
    }
}
