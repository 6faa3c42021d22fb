using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorDisable : MonoBehaviour {
    /// <summary>
    /// Not read; the coroutine parameter of the same name hides it.
    /// </summary>
    public bool b;
    public float delay;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void EnableAnimatorDelay() {
        // Despite the name, this always disables the Animator after the delay.
        StartCoroutine(AnimatorEnable(false));
    }

    private IEnumerator AnimatorEnable(bool b) {
        yield return new WaitForSeconds(delay);
        GetComponent<Animator>().enabled = b;
    }
}
