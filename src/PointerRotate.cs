/*
 * Runs a looping rotate hint. The sprite fades in, plays a rotate clip a set number of times,
 * switches to the relesed sprite, fades out, and fades in again. RepeatAnim starts the loop, and
 * AnimationDone and AnimationDoneOposite report each finished rotation to CheckEnding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointerRotate : MonoBehaviour {

    public Sprite relesed;
    bool animationDone;
    /// <summary>
    /// Rotations per cycle; repeatedTimes counts the ones done.
    /// </summary>
    int repeatTimes;
    int repeatedTimes;
    /// <summary>
    /// Picks rotateOpposite over rotateNormal and decides which done callback counts.
    /// </summary>
    bool opositeDirection;

    public void SetOpositeDirection(bool b) {
        opositeDirection = b;
    }
    public void RepeatAnim(int times) {
        repeatedTimes = 0;
        repeatTimes = times;
        this.gameObject.SetActive(true);
        this.GetComponent<Animator>().Play("default");
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn() {
        Color col = GetComponent <SpriteRenderer>().color;
        col.a = 0;
        GetComponent<SpriteRenderer>().color = col;
        yield return new WaitForSeconds(0.3f);
        // After a 0.3 s wait, alpha rises by 0.02 per frame, so a fade takes about 50 frames. The
        // last step may overshoot, so alpha is set to exactly 1 afterwards.
        while(col.a < 1) {
            col.a += 0.02f;
            GetComponent<SpriteRenderer>().color = col;
            yield return null;
        }
        col.a = 1;
        GetComponent<SpriteRenderer>().color = col;
        Invoke("StartAnim", 0.5f);
        yield return null;
    }
    IEnumerator FadeOut() {
        yield return new WaitForSeconds(0.3f);
        Color col = GetComponent<SpriteRenderer>().color;
        while (col.a > 0) {
            col.a -= 0.02f;
            GetComponent<SpriteRenderer>().color = col;
            yield return null;
        }
        col.a = 0;
        GetComponent<SpriteRenderer>().color = col;
        // The fade-out chains into a new fade-in, so the cycle keeps repeating.
        StartCoroutine(FadeIn());
        yield return null;
    }
    public void StartAnim() {
        if(!opositeDirection)
            GetComponent<Animator>().Play("rotateNormal" , -1 , 0);
        else
            GetComponent<Animator>().Play("rotateOpposite", -1, 0);
    }
    /// <summary>
    /// Each callback counts only for its own direction, so a call that matches the other clip is
    /// ignored.
    /// </summary>
    public void AnimationDone() {
        if (!opositeDirection)
            CheckEnding();
    }
    public void AnimationDoneOposite() {
        if (opositeDirection)
            CheckEnding();
    }

    void CheckEnding() {
        repeatedTimes++;
        // Example with times 3: the first two calls restart the clip, and the third resets the
        // count and starts the fade-out. With times 0, the count passes the target at once and
        // neither branch runs, so the loop stops.
        if (repeatedTimes < repeatTimes)
            StartAnim();
        else if (repeatTimes == repeatedTimes) {
            repeatedTimes = 0;
            GetComponent<Animator>().Play("default");
            GetComponent<SpriteRenderer>().sprite = relesed;
            StartCoroutine(FadeOut());
        }
    }

}
