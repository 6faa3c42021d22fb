/*
 * Makes sibling objects under one parent act as a radio group: pressing one hides every sibling's
 * first child, stops a sound and an animator, then shows its own child. Click compares the shared
 * CounterTrigger.counter with this object's order values and either advances the counter or resets
 * it.
 */
using UnityEngine;

public class Dirka : MonoBehaviour {

	public GameObject counter;

	public int[] order;
	public AudioSource playSound;
	public Animator playAnimator;
	GameObject child;

	void Start()
	{
		// The first child starts inactive but with its SpriteRenderer enabled, so it becomes
		// visible as soon as Pressed activates it.
		child = transform.GetChild(0).gameObject;
		child.SetActive(false);
		child.GetComponent<SpriteRenderer>().enabled = true;
	}

	public void Pressed()
    {

        Dirka[] allDirke = transform.parent.GetComponentsInChildren<Dirka>();
        foreach (Dirka ostalaDirka in allDirke)
        {
            ostalaDirka.Relesed();
        }

        playSound.Stop();
        playAnimator.enabled = false;
       
		child.SetActive(true);

    }

    public void Relesed()
    {
        child.SetActive(false);
    }

	public void Click()
    {
		for(int i = 0; i < order.Length; i++)
        {
			// The first matching order value is passed on; if no value matches, the counter is
			// reset.
			if(order[i] == CounterTrigger.counter)
            {
				counter.GetComponent<CounterTrigger>().TriggerCounter(order[i]);
                return;
			}
        }
        counter.GetComponent<CounterTrigger>().ResetCounter();
    }

	public void ResetujSveDirke()
    {
        Dirka[] allDirke = transform.parent.GetComponentsInChildren<Dirka>();
        foreach (Dirka ostalaDirka in allDirke)
        {
            ostalaDirka.Relesed();
        }
    }

    public void ActivateListenerNextStep()
    {

        ObjectClickEvents[] allOCE = transform.parent.GetComponentsInChildren<ObjectClickEvents>();
        foreach (ObjectClickEvents otherOCE in allOCE)
        {
            // Listener 1 is activated only on click components that have more than one persistent
            // listener.
            if (otherOCE.onClick.GetPersistentEventCount() > 1)
            {
                otherOCE.ActivateListenerOnClick(1);
            }
        }
    }
}
