/*
 * Fades all child sprite renderers in or out by 0.07 alpha per frame, using the fadeIn and fadeOut
 * flags that Update polls. Start records each renderer's alpha and sets it to zero unless
 * fadeInTest is set, and it can begin a fade-in at once. The delayed variants use Invoke, and
 * FadeOut cancels pending invokes, so a fade-out overrides a fade-in that is scheduled. An
 * optional ZoomAnimation is disabled while a fade-in runs and is enabled again when the fade-in
 * ends.
 */
using UnityEngine;

public class FadeInSprite : MonoBehaviour
{
	public bool fadeInTest;
	private bool fadeIn;
	private bool fadeOut;
	public bool disableAfterFadeOut;
	private SpriteRenderer[] images;
	private float[] startAlphaImage;

	public bool fadeOnStart;
	public ZoomAnimation zoom;

	// Use this for initialization
	void Start ()
	{
		// The renderers are gathered once here; children added later are only picked up by
		// FadeOutGetNew, which gives them a start alpha of 0.
		images = GetComponentsInChildren<SpriteRenderer>();
		startAlphaImage = new float[images.Length];
		if (!fadeInTest)
		{
  
			for (int i = 0; i < images.Length; i++)
			{
				startAlphaImage[i] = images[i].color.a;
				Color tempColor = images[i].color;
				tempColor.a = 0f;
				images[i].color = tempColor;
			}
		}
 
		if (fadeOnStart)
		{
			fadeIn = true;
			if(zoom != null)
			{
				zoom.enabled = false;
			}
		}
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (fadeIn) {
			for (int i = 0; i < images.Length; i++) {
				Color tempColor = images [i].color;
				// From alpha 0, fifteen steps reach 1.05 and pass the 1 check, so a fade-in lasts
				// about 15 frames; the first renderer to go above 1 stops the fade for all of
				// them.
				tempColor.a += 0.07f;
				images [i].color = tempColor;
				if (tempColor.a <= startAlphaImage [i]) {
					images [i].color = tempColor; 
				}
				if (tempColor.a > 1f) {
					if(zoom != null)
					{
						zoom.enabled = true;
					}
					fadeIn = false;
				}
			}
		}
		if (fadeOut) {
			for (int i = 0; i < images.Length; i++) {
				Color tempColor = images [i].color;
				tempColor.a -= 0.07f;
				images [i].color = tempColor;
				// The fade-out stops as soon as any renderer reaches 0 or below; with
				// disableAfterFadeOut set, that renderer's object is deactivated.
				if (tempColor.a <= 0f) {
					Debug.Log("Fadeout");
					if(disableAfterFadeOut)
					{
						Debug.Log ("Fadeout2");
                        images[i].gameObject.SetActive(false);
					}

					fadeOut = false;
				}

			}
		}
	}

	public void FadeIn()
	{
		fadeIn = true;
	}

	public void FadeOut()
	{
		fadeOut = true;
		fadeIn = false;
		// Cancels any pending delayed FadeIn or delay call, so a fade-out wins over a fade-in that
		// has been scheduled or is running.
		CancelInvoke ();
	}

	public void FadeInZeroAlpha(float delay)
	{
		// Wait before the delayed fade-in. It becomes delay + 1.35 s only when a fade-out was
		// running: a delay of 0.5 gives 1.85 s, otherwise the wait is 1 s.
		float t = 1f;
		if (delay == 0f)
        {
            for (int i = 0; i < images.Length; i++)
			{
				Color tempColor = images[i].color;
				tempColor.a = 0f;
				images[i].color = tempColor;
			}
			fadeIn = true;
			if (zoom != null)
			{
                zoom.enabled = false;
			}
		}
		else
        {
            if (fadeOut)
			{
                Debug.Log("Uso");
				t = delay + 1.35f;
				fadeOut = false;
			}

			fadeIn = false;
			for (int i = 0; i < images.Length; i++)
			{
				Color tempColor = images[i].color;
				tempColor.a = 0f;
				images[i].color = tempColor;
			}


            Invoke("delay",t);
        }


	}

    void delay()
    {
        for (int i = 0; i < images.Length; i++)
        {
            Color tempColor = images[i].color;
            tempColor.a = 0f;
            images[i].color = tempColor;
        }
        Debug.Log("test " + fadeOut.ToString());
        if (!fadeOut)
        {
            fadeIn = true;
            fadeOut = false;
        }

        // The zoom stays off until Update completes the fade-in.
        if (zoom != null)
        {
            zoom.enabled = false;
        }
    }

	public void FadeOutGetNew()
	{
		images = GetComponentsInChildren<SpriteRenderer>();
		System.Array.Resize(ref startAlphaImage, images.Length);
		fadeOut = true;
		fadeIn = false;
		CancelInvoke ();
	}

	public void FadeInDelay(float delay)
	{
		Invoke ("FadeIn", delay);
	}

	public void FadeOutDelay(float delay)
	{
		Invoke ("FadeOut", delay);
	}

}
