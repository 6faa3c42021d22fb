/*
 * Counts goal moves and ends the level when the count reaches finishCounter. FinishDelay first
 * destroys the colliders so no more input lands. After 0.8 s it plays a sound, sends the parent's
 * animator back and calls FinishLevel on the Level three parents up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class newCounter : MonoBehaviour
{
    public bool hintPlaying;
    public int counter;
    public int finishCounter;
    public UnityEngine.Events.UnityEvent onFinishCounter;
    public BoxCollider bc;

    void Start()
    {
        counter = 0;
    }

    /// <summary>
    /// Ends the level right away, whatever the count.
    /// </summary>
    public void Finish()
    {
        StartCoroutine(FinishDelay());
    }

    public void StartHint()
    {
        hintPlaying = true;
    }

    public void IncriseCounter()
    {
        // Rises are ignored once a hint has started; drops still count.
        if (!hintPlaying)
        {
            counter++;
            if (finishCounter == counter)
            {
                StartCoroutine(FinishDelay());
            }
        }
    }

    public void DecriseCounter()
    {
        counter--;
    }

    public void ResetCounter()
    {
        counter = 0;
    }

    IEnumerator FinishDelay()
    {
        foreach (BoxCollider b in GetComponentsInChildren<BoxCollider>())
        {
            Destroy(b);
        }

        Destroy(bc);

        yield return new WaitForSeconds(0.8f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        transform.parent.GetComponent<Animator>().SetBool("Front", false);
        transform.parent.parent.parent.GetComponent<Level>().FinishLevel();
    }

}
