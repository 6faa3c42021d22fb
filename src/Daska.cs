/*
 * Lets the player drag a plank upward. MoveUp follows the pointer vertically, keeps the starting
 * local X and Z, and accepts only positions above the start height. The first crossing of triggerY
 * enables the animator, plays the plank animation and finishes the parent Level after
 * finishLevelDelay. onRelese snaps the plank back to its start while it is still below triggerY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Daska : MonoBehaviour
{
    public float triggerY;
    public float finishLevelDelay;
    Vector3 startLocal;
    Vector3 start;
    bool finishing;
    // Start is called before the first frame update
    void Start()
    {
        startLocal = transform.localPosition;
        start = transform.position;
        GetComponent<Animator>().enabled = false;        
    }

    public void onRelese()
    {
        if (transform.localPosition.y < triggerY)
        {
            // A Lerp factor of 1 returns start exactly, so this is an immediate snap.
            transform.position = Vector3.Lerp(transform.position, start, 1);
        }
    }

    public void MoveUp()
    {
        
        // The depth passed to ScreenToWorldPoint is the Z distance from camera to plank, so the
        // pointer maps onto the plank's plane.
        Vector3 mousePosition = new Vector3(Input.mousePosition.x,Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 currentPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        if (currentPosition.y > start.y)
        {
            transform.position = currentPosition;
            // Restores local X and Z from the start position but copies the world Y into local Y.
            transform.localPosition = new Vector3(startLocal.x, transform.position.y, startLocal.z);

            if (!finishing && transform.localPosition.y > triggerY)
            {
                // finishing stops the animation and level completion from starting a second time.
                finishing = true;
                GetComponent<Animator>().enabled = true;
                GetComponent<Animator>().Play("Daska");
                StartCoroutine(FinishLevelAfter());
            }
        }
    }

    IEnumerator FinishLevelAfter()
    {
        yield return new WaitForSeconds(finishLevelDelay);
        transform.parent.GetComponent<Level>().FinishLevel();
    }

    
}
