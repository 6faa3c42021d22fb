/*
 * Pulses one ball's scale between 1 and 1.2 while it is selected. Clicked sets the ball after 0.1
 * s and starts the pulse only if a ball is still selected. StopPulsing shrinks the ball and clears
 * it after 0.1 s. The ball is held in a static field so the ball scripts can clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pulsballs : MonoBehaviour
{
    public static pulsballs instance;
    Vector3 scaleUpSize;
    Vector3 normalScaleSize;
    public bool scaleUp;
    public bool scaleDown;
    public bool scaleUpDown;
    float speed;
    public static GameObject pulsingBall;

    // Start is called before the first frame update
    void Start()
    {
        speed = 0;
        scaleUpSize = new Vector3(1.2f, 1.2f, 1);
        normalScaleSize = new Vector3(1.0f, 1.0f, 1);
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (pulsingBall != null)
        {
            if (scaleUp)
            {
                // speed is the Lerp fraction and grows by frame time. Once it reaches 1, Lerp
                // returns the target, so each half of a pulse takes at most about one second.
                speed += Time.deltaTime;
                pulsingBall.transform.localScale = Vector3.Lerp(pulsingBall.transform.localScale, scaleUpSize, speed);

                // Unity's == on vectors is approximate, so the target can be met a little before
                // speed reaches 1.
                if (pulsingBall.transform.localScale == scaleUpSize)
                {
                    speed = 0;
                    scaleUp = false;
                    // With scaleUpDown the two halves alternate; without it the ball stays at the
                    // large size.
                    if (scaleUpDown)
                        scaleDown = true;
                }
            }
            else if (scaleDown)
            {
                speed += Time.deltaTime;
                pulsingBall.transform.localScale = Vector3.Lerp(pulsingBall.transform.localScale, normalScaleSize, speed);

                if (pulsingBall.transform.localScale == normalScaleSize)
                {
                    speed = 0;
                    scaleDown = false;
                    if (scaleUpDown)
                        scaleUp = true;
                }
            }
        }
    }

    public void StopPulsing()
    {
        scaleUpDown = false;
        scaleUp = false;
        // Shrinking starts now, and Deselect then forces the normal scale in case the shrink has
        // not finished.
        scaleDown = true;

        StartCoroutine(Deselect());
    }

    IEnumerator Deselect()
    {
        // Clears the ball after 0.1 s, restoring its normal scale if the shrink has not finished; a
        // Selection started close to this can win or lose depending on timing.
        yield return new WaitForSeconds(0.1f);
        if (pulsingBall != null)
            pulsingBall.transform.localScale = normalScaleSize;
        speed = 0;
        pulsingBall = null;
    }

    private IEnumerator Selection(GameObject obj)
    {
        yield return new WaitForSeconds(0.1f);
        pulsingBall = obj;
        // Starts the pulse only if a ball is still selected after the wait.
        if (BilogyLvl3_ballMove1.selected != null)
        {
            scaleUpDown = true;
            scaleUp = true;
        }
    }

    public void Clicked(GameObject obj)
    {
        StartCoroutine(Selection(obj));
    }
}
