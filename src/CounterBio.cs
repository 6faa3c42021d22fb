/*
 * Counts scored pieces. When the count steps onto finishCounter, it raises onFinishCounter and
 * sets AnimalBox.disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class CounterBio : MonoBehaviour
{
    public int counter;
    public int finishCounter;
    public UnityEngine.Events.UnityEvent onFinishCounter;

    // Start is called before the first frame update
    void Start()
    {
        counter = 0;
    }

    public void IncriseCounter()
    {
        counter++;
        // Because this is an equality test, a drop followed by a fresh rise onto the target fires
        // it again.
        if (finishCounter == counter)
        {
            onFinishCounter.Invoke();
            AnimalBox.disabled = true;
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
}
