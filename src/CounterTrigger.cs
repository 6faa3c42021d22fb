/*
 * Counts trigger events in a static counter and fires events once it reaches maxCounter. In
 * ordered mode a step counts only when its index or object id matches the next expected position;
 * otherwise onMistake fires and, if resetOnMistake is set, the count restarts from zero. Update
 * detects completion and pushes the counter past maxCounter. Finish then destroys the collider,
 * waits delay seconds and raises the delayed event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class CounterTrigger : MonoBehaviour
{
    public BoxCollider bc;
    public int maxCounter;
    public bool ordered;
    public bool resetOnMistake;
    public int[] orderedObject;
    public UnityEvent onCounterEnd;
    /// <summary>
    /// Static, so every CounterTrigger in the scene reads and writes the same value, and each
    /// instance's Start resets it.
    /// </summary>
    public static int counter;

    public float delay;

    public UnityEvent onCounterEndDelay;
    public UnityEvent onMistake;

    void Start()
    {
        counter = 0;
    }

    public void TriggerCounter(int i)
    {
        // Example: with counter at 2, TriggerCounter(2) advances it to 3, while TriggerCounter(0)
        // counts as a mistake.
        if (ordered && counter == i)
        {
            counter++;
        }
        else if (!ordered)
        {
            counter++;
        }
        else
        {
            onMistake.Invoke();
            if (resetOnMistake)
            {
                counter = 0;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (counter == maxCounter)
        {
            // Pushing past maxCounter keeps this branch from firing again on later frames.
            counter++;
            onCounterEnd.Invoke();
            StartCoroutine(Finish());
        }
    }

    public void ResetCounter()
    {
        counter = 0;
        onMistake.Invoke();
        if(LevelController.currentLevelID == 88 && HintWithAssets.hintPlaying == -1)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        }
    }
    public void ResetWithoutCloseMuzickoLvl8()
    {
        counter = 0;
        // Restarts the parent's audio only when it is silent, stopping every child source first so
        // that only the parent plays.
        if (transform.parent.GetComponent<AudioSource>().isPlaying == false)
        {
            foreach (AudioSource a in GetComponentsInChildren<AudioSource>())
            {
                a.Stop();

            }
            transform.parent.GetComponent<AudioSource>().Play();
        }
    }

    public void TriggerCounterWithObject(int id)
    {
        // orderedObject[counter] holds the id expected next, so the array needs an entry for each
        // step up to maxCounter.
        if (ordered && orderedObject[counter] == id)
        {
            counter++;
        }
        else if (!ordered)
        {
            counter++;
        }
        else
        {
            onMistake.Invoke();
            if (resetOnMistake)
            {
                counter = 0;
            }
        }
    }

    IEnumerator Finish()
    {
		if (bc != null)
		{
			Destroy(bc);
		}
        yield return new WaitForSeconds(delay);
        onCounterEndDelay.Invoke();
		// Level 10 skips the achievement sound.
		if (LevelController.currentLevelID != 10)
		{
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		}
	}
}
