/*
 * Each frame this checks the shared MovePeaces.counter, and when it reaches 4 it plays the
 * puzzle's toBack animation, finishes the parent Level, and hides the puzzle's parent one second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CallAnimationPuzzleGame : MonoBehaviour {

    public GameObject puzzle;
    public GameObject door;
    
    void Update()
    {
        if (MovePeaces.counter == 4)
        {
            puzzle.GetComponent<Animator>().Play("toBack");
            DeactivateWithDelay();
           
            transform.parent.GetComponent<Level>().FinishLevel();
            // Moving the counter past 4 stops this block from running again on the next frame.
            MovePeaces.counter += 1;
        }

    }
    public void DeactivateWithDelay()
    {
        StartCoroutine(DeactivateAfter());
    }
    IEnumerator DeactivateAfter()
    {
        yield return new WaitForSeconds(1);
        puzzle.transform.parent.gameObject.SetActive(false);
    }
}
