/*
 * While enabled, waits a random time, plays the attached Animation and restarts itself by name, so
 * the string StopCoroutine in OnDisable ends the loop.
 */
using 							UnityEngine;
using System.Collections;

public class PulseAnimation : MonoBehaviour
{
	void Start ()
	{
		
	}
	

	void Update ()
	{
		
	}
    
    void OnEnable()
    {
        StartCoroutine("Pulsiraj");
    }
    
    void OnDisable()
    {
        StopCoroutine("Pulsiraj");
    }
    
    IEnumerator Pulsiraj()
    {
        // Integer Random.Range excludes the maximum, so the wait is 5 to 9 whole seconds.
        yield return new WaitForSeconds(Random.Range(5, 10));
        GetComponent<Animation>().Play();
        StartCoroutine("Pulsiraj");
    }
}
