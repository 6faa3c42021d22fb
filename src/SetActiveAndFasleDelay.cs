/*
 * Runs one delayed action on a single target object: activating, deactivating, toggling its
 * BoxCollider, or playing a named Animator state. Each public method starts its own coroutine that
 * waits delayTime first, so repeated calls stack timers rather than resetting them, and nothing
 * cancels a pending action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetActiveAndFasleDelay : MonoBehaviour
{
    public float delayTime;
    public GameObject gObject;
    public string nameOfTheAnimation;
    
    public void ActiveObject()
    {
        StartCoroutine(Active());
    }
    public void DesableObject()
    {
        StartCoroutine(Disable());
    }

    public void ActiveObjectColliders()
    {
        StartCoroutine(ActiveColliders());
    }
    public void DesableObjectColliders()
    {
        StartCoroutine(DisableColliders());
    }

    public void AnimationObject()
    {
        StartCoroutine(Animation());
    }
    public void AnimationDisableObject()
    {
        StartCoroutine(AnimationDisable());
    }

    IEnumerator Active()
    {
        yield return new WaitForSeconds(delayTime);
        gObject.SetActive(true);
    }
    IEnumerator Disable()
    {
        yield return new WaitForSeconds(delayTime);
        gObject.SetActive(false);
    }

    IEnumerator ActiveColliders()
    {
        yield return new WaitForSeconds(delayTime);
        // Needs a BoxCollider on gObject itself.
        gObject.GetComponent<BoxCollider>().enabled = true;
    }
    IEnumerator DisableColliders()
    {
        yield return new WaitForSeconds(delayTime);
        gObject.GetComponent<BoxCollider>().enabled = false;
    }

    IEnumerator Animation()
    {
        yield return new WaitForSeconds(delayTime);
        gObject.GetComponent<Animator>().Play(nameOfTheAnimation);
    }
    IEnumerator AnimationDisable()
    {
        // Total time before deactivation is twice delayTime: one wait before the animation starts,
        // one after.
        yield return new WaitForSeconds(delayTime);

        gObject.GetComponent<Animator>().Play(nameOfTheAnimation);
        yield return new WaitForSeconds(delayTime);
        gObject.SetActive(false);
    }
}
