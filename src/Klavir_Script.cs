/*
 * After delay seconds, replays from time 0 the layer-0 animator state named after this GameObject,
 * but only when the flag passed in is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Klavir_Script : MonoBehaviour {

    public float delay;

    public void ResetAnimationDelay(bool b)
    {
        StartCoroutine(ResetAnimation(b));
    }

    IEnumerator ResetAnimation(bool b)
    { 
        yield return new WaitForSeconds(delay);
        if(b)
        {
            GetComponent<Animator>().Play(name,0,0);
        }
    }
}
