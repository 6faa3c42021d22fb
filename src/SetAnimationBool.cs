/*
 * Sets Animator bools on this object and enables or disables the BoxColliders under its first
 * child to match, so panels don't take clicks while hidden. The Delay variants toggle colliders at
 * once but set the bool only after delay, and further helpers disable the Animator, an object or
 * its SpriteRenderer after a wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetAnimationBool : MonoBehaviour
{
    public float delay;

    public void setBoolTrue(string boolName)
    {
        GetComponent<Animator>().SetBool(boolName, true);
        EnableChilds();
    }

    public void setBoolFalse(string boolName)
    {
        GetComponent<Animator>().SetBool(boolName, false);
        DisableChilds();
    }
    
    public void setBoolFalseMiniGame(string boolName)
    {
        // Closes only when AssetBar.selected is null.
        if(AssetBar.selected == null)
        {
            GetComponent<Animator>().SetBool(boolName, false);
            DisableChilds();
        }
    }

    public void setBoolTrueDelay(string boolName)
    {
        // Colliders change now; the bool changes after delay.
        StartCoroutine(AnimationBool(boolName, true));
        EnableChilds();
    }

    public void setBoolFalseDelay(string boolName)
    {
        StartCoroutine(AnimationBool(boolName, false));
        DisableChilds();
    }

    IEnumerator AnimationBool(string name, bool b)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Animator>().SetBool(name, b);
    }

    public void DisableAnimatorAfter(float sec)
    {
        StartCoroutine(AnimatorEnable(false, sec));
    }

    /// <summary>
    /// This delay parameter shadows the field, so DisableAnimatorAfter uses its own seconds.
    /// </summary>
    IEnumerator AnimatorEnable(bool b, float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Animator>().enabled = b;
    }

    public void DisableChilds()
    {
        if (transform.childCount > 0)
        {
            // Includes the first child itself; by default inactive objects are skipped, so their
            // colliders keep their state.
            BoxCollider[] boxColliders = transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>();
            foreach (var box in boxColliders)
            {
                box.enabled = false;
            }
        }
    }
    public void EnableChilds()
    {
        if (transform.childCount > 0)
        {
            BoxCollider[] boxColliders = transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>();
            foreach (var box in boxColliders)
            {
                box.enabled = true;
            }
        }
    }

    public void DeactivateAfterDelay(GameObject obj)
    {
        StartCoroutine(DeacitvateObject(obj));
    }
    IEnumerator DeacitvateObject(GameObject obj)
    {
        // Uses the delay field, unlike AnimatorEnable.
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

    public void DeacitaveSpriteComponentAfter(GameObject obj)
    {
        StartCoroutine(DeacitvateSpriteComponent(obj));
    }
    IEnumerator DeacitvateSpriteComponent(GameObject obj)
    {
        yield return new WaitForSeconds(delay);
        obj.GetComponent<SpriteRenderer>().enabled = false;
    }
}
