/*
 * Plays the particle system after minDelay seconds, then again after each random wait between
 * minDelay and maxDelay.
 */
using UnityEngine;

public class ParticleDelay : MonoBehaviour
{
    public float minDelay;
    public float maxDelay;
    public float delay = 10;

    void Start()
    {
        delay = minDelay;
    }

    void Update()
    {
        delay -= Time.deltaTime;
        if (delay <= 0)
        {
            GetComponent<ParticleSystem>().Play();
            delay = UnityEngine.Random.Range(minDelay, maxDelay);
        }
    }

}
