/*
 * Counts calls up and down. When the count reaches finishCounter, the component disables itself,
 * waits onFinishDelay seconds and fires onFinishCounter, then may play achievement sounds
 * depending on the object's name and the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Counter : MonoBehaviour {

    public int counter;
    public int finishCounter;
    public UnityEvent onFinishCounter;
    public UnityEvent onIncriseCounter;
    public float onFinishDelay;
	// Use this for initialization
	void Start () {
        counter = 0;
        this.enabled = true;
    }

    public void IncriseCounter()
    {
        counter = counter + 1;

        onIncriseCounter.Invoke();

        // The test is equality only. With finishCounter 5, going on to 6 starts nothing. Disabling
        // the component doesn't block later calls, so coming back down to 5 and up again fires
        // once more.
        if (finishCounter == counter)
        {
            this.enabled = false;
            StartCoroutine (Solve ());
        }
    }

	IEnumerator Solve()
	{
		yield return new WaitForSeconds (onFinishDelay);

		onFinishCounter.Invoke();

		if (gameObject.name.Equals ("Background (1)") && LevelController.currentLevelID != 49) {
			SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.ACHIEVEMENT);
		}

		yield return new WaitForSeconds (1.5f);

		if (!gameObject.name.Contains ("Flasa") && !gameObject.name.Contains ("TrajneAnimacije")) {
			SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.ACHIEVEMENT);
		}
	}
	
    public void DecriseCounter()
    {
        counter = counter - 1;
    }

    public void ResetCounter()
    {
        counter = 0;
    }
}
