/*
 * Swaps pairs of pieces by click and locks each piece once it rests on a trigger with its own
 * name. The picked pieces, their positions and the lock count are static, so every instance shares
 * one selection and one counter. At 16 locked pieces, the level finishes and the board animates
 * away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Replace : MonoBehaviour {

	static GameObject obj1;
	static GameObject obj2;
	static Vector3 currPos1;
	static Vector3 currPos2;
    static Vector3 currPos;

    private string locked;
    /// <summary>
    /// Shared count of locked pieces; every instance's Start sets it to 0.
    /// </summary>
    static private int counter;

    void Start()
    {
        counter = 0;
    }
    // Update is called once per frame
    void Update () {
        // Every instance runs this check, but the first to see 16 resets the counter, so Delay
        // starts only once.
        if (counter == 16)
        {
            counter = 0;
            StartCoroutine(Delay());
        }
    }
	
	public void ChangePlace()
	{
		// The first click stores obj1 and the second stores obj2; locked pieces are skipped.
		// Clicking the same piece twice puts it in both slots, and the swap leaves it in place.
		if (obj1 == null && locked != "locked")
        {
			obj1 = this.gameObject;
			currPos1 = this.gameObject.transform.position;
			
		}
		else if (obj2 == null && obj1 !=null && locked != "locked"){
			obj2 = this.gameObject;
			currPos2 = this.gameObject.transform.position;

		}
		
		if (obj1!=null && obj2!=null && locked != "locked")
        {
			obj1.transform.position = currPos2;
			obj2.transform.position = currPos1;
			obj1 = null;
			obj2 = null;
			
		}
	}

    void OnTriggerStay(Collider other)
    {
        // Matching is by object name, and the locked check keeps a piece from being counted twice
        // while it stays in the trigger.
        if (other.name.Equals(gameObject.name) && locked != "locked")
        {
            this.locked = "locked";
            counter++;
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1f);

        // FinishLevel is called on the object four parents up. The board two parents up plays
        // toBack and is deactivated one second later.
        transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
        transform.parent.parent.GetComponent<Animator>().Play("toBack");

        yield return new WaitForSeconds(1f);

        transform.parent.parent.gameObject.SetActive(false);
        counter = 0;

    }
}
