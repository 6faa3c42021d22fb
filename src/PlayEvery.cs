/*
 * Activates Object after startSpeed seconds and again every `every` seconds, until
 * Level.doorOpened stops the chain.
 */
using UnityEngine;

public class PlayEvery : MonoBehaviour {
    public float startSpeed = 35;
    public float every = 120;
    public GameObject Object;

	// Use this for initialization
	void Start () {
        Invoke("ActivateObj", startSpeed);
	}
	
	void ActivateObj () {
        if (!Level.doorOpened)
        {
            Object.SetActive(true);
            Invoke("ActivateObj", every);
        }
	}
}
