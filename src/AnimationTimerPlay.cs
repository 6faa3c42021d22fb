/*
 * Sets the animator bool to true after a countdown and clears it one second later. The first wait
 * is minDelay, and each later wait is a random value between minDelay and maxDelay.
 */
using UnityEngine;

public class AnimationTimerPlay : MonoBehaviour
{
    public Animator anim;
    public string boolName;
    public float minDelay;
    public float maxDelay;
    float delay = 10;

    void Start ()
    {
        delay = minDelay;
	}

	void Update ()
    {
        delay -= Time.deltaTime;
        if (delay <= 0)
        {
            anim.SetBool(boolName, true);
            delay = UnityEngine.Random.Range(minDelay, maxDelay);

            Invoke("ResetBool", 1f);
            
        }

	}

    void ResetBool()
    {
        anim.SetBool(boolName, false);
    }
}
