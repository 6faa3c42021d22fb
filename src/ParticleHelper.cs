/*
 * Fades the particle start color to transparent after FadeOut is called, then raises onFadeOut
 * once.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParticleHelper : MonoBehaviour {
	bool fadeOut;
	bool fadeIn;

	public UnityEvent onFadeOut;
	public UnityEvent onFadeIn;
	
	ParticleSystem ps;


	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame

	void Update () {
		var main = ps.main;
		if (fadeOut)
		{
			Color tmp = main.startColor.color;
			// At 0.02 per frame, a starting alpha of 1 reaches zero after 50 frames, whatever the
			// frame time.
			tmp.a -= 0.02f;
			main.startColor = tmp;


            

            if (tmp.a <= 0)
            {
				onFadeOut.Invoke();
				fadeOut = false;
            }

		}

	}

	public void FadeOut()
	{
		fadeOut = true;
	}

	public void SetLoop(bool b)
	{
		var main = ps.main;
		main.loop = b;
	}

}
