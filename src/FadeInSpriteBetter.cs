/*
 * Fades the SpriteRenderer's alpha in or out by a fixed step each frame, and raises a UnityEvent
 * when the fade ends. FadeIn and FadeOut reset alpha to the starting value and set one of two
 * flags, clearing the other, so only one fade runs at a time. Update reads those flags.
 * FadeInDelay and FadeOutDelay schedule the same methods by name through Invoke.
 */
using UnityEngine;
using UnityEngine.Events;

public class FadeInSpriteBetter : MonoBehaviour {

	private bool fadeIn, fadeOut;
	public UnityEvent onFadeIn, onFadeOut;
	public bool FadeInOnEnable, DeactivateAfterFadeOut;

	private void OnEnable()
	{
		if (FadeInOnEnable)
			FadeIn();
	}

	public void FadeIn()
	{
		fadeIn = true;
		fadeOut = false;
		Color c = GetComponent<SpriteRenderer>().color;
		c.a = 0;
		GetComponent<SpriteRenderer>().color = c;
		gameObject.SetActive(true);
	}

	public void FadeOut()
	{
		fadeOut = true;
		fadeIn = false;
		Color c = GetComponent<SpriteRenderer>().color;
		c.a = 1;
		GetComponent<SpriteRenderer>().color = c;

        if (activateOnFadeOut)
            gameObject.SetActive(true);
	}

	public void FadeInDelay(float delay)
	{
		Invoke("FadeIn", delay);
	}

	public void FadeOutDelay(float delay)
	{
		Invoke("FadeOut", delay);
	}

    public bool activateOnFadeOut = true;

	private void Update()
	{
		if (fadeIn == true)
		{
			Color c = GetComponent<SpriteRenderer>().color;
			// Alpha rises by 0.02 per frame, not per second, so a full fade takes 50 frames: about
			// 0.83 s at 60 fps, and longer at lower frame rates.
			c.a += 0.02f;
			GetComponent<SpriteRenderer>().color = c;
			if(c.a >= 1)
			{
				onFadeIn.Invoke();
				fadeIn = false;
			}
		}
		if (fadeOut == true)
		{
			Color c = GetComponent<SpriteRenderer>().color;
			c.a -= 0.02f;
			GetComponent<SpriteRenderer>().color = c;
			if(c.a <= 0)
			{
				onFadeOut.Invoke();
				fadeOut = false;
				// The object is deactivated only after onFadeOut has run, so listeners are called
				// while it is still active.
				if(DeactivateAfterFadeOut)
					gameObject.SetActive(false);
			}
		}
	}
}
