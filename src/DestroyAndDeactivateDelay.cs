/*
 * Destroys, deactivates or activates a given object, or plays a named Animator state, at once or
 * after the shared delay. The delayed deactivate, activate and animation calls run as coroutines
 * on this component, so deactivating this object first drops them. DestroyWithDelay instead uses
 * Unity's timed Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAndDeactivateDelay : MonoBehaviour {

    public float delay;

    public void DestroyWithDelay(GameObject obj)
    {
        Destroy(obj, delay);
    }

    public void Destroy(GameObject obj)
    {
        // Qualified with Object so the call reaches Unity's Destroy instead of recursing into this
        // method of the same name.
        Object.Destroy(obj);
    }

    public void DeactivateWithDelay(GameObject obj)
    {
        StartCoroutine(Deactivate(obj));
    }

    IEnumerator Deactivate(GameObject obj)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

    public void AnimationPlay(string s)
    {
        GetComponent<Animator>().Play(s);
    }

    public void AnimationPlayWithDelay(string s)
    {
        StartCoroutine(AnimPlay(s));
    }

    IEnumerator AnimPlay(string s)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Animator>().Play(s);
    }

    public void ActivateWithDelay(GameObject obj)
    {
        StartCoroutine(Activate(obj));
    }

    IEnumerator Activate(GameObject obj)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(true);
    }

}
