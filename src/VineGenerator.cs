/*
 * Holds one plant's vine count and animates changes to it. GrowVines normally adds two vines (one
 * from 5, none at 6) and RemoveVines takes one away, each after a given delay. CheckPosition sets
 * goodPlace when vineCount equals rightPlace, which VineCounter reads. During a change the
 * colliders of every plant in the parent's VineCounter.vineObjs and this background are off, and
 * they come back on when the animation ends. During a hint, CheckStepDone maps the result to steps
 * step and step + 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VineGenerator : MonoBehaviour
{
    public BoxCollider background;
    public GameObject wateringCanPos;
    public int rightPlace;
    /// <summary>
    /// Indexed by count, so at least 6 entries are needed; each needs Animators on children 0 and
    /// 1, and child 2 is optional.
    /// </summary>
    public GameObject[] vines;
    /// <summary>
    /// Stays between 0 and 6.
    /// </summary>
    public int vineCount;
    public bool goodPlace;
    public GameObject finalFlower;
    /// <summary>
    /// First of two consecutive hint step ids this plant reports.
    /// </summary>
    public int step;
    public GameObject dragPointer;
    bool once = false;

    /// <summary>
    /// Example from vineCount 2: colliders off, wait delay, vines[2] grows and its child 1 starts
    /// 0.23 s later, the count becomes 4, after 0.25 s vines[3] grows the same way, goodPlace is
    /// recomputed, and colliders return 0.75 s later. From 5 only vines[5] grows and the count
    /// becomes 6.
    /// </summary>
    public IEnumerator GrowVines(float delay)
    {
        if (vineCount != 6)
        {
            TurnOffColliders();
            dragPointer.SetActive(false);
        }
        else
        {
            TurnOffColliders();
        }

        yield return new WaitForSeconds(delay);
        if (vineCount != 6)
        {
            TurnOffColliders();
            vines[vineCount].SetActive(true);
            vines[vineCount].transform.GetChild(1).gameObject.SetActive(false);
            vines[vineCount].transform.GetChild(0).GetComponent<Animator>().Play("Grow");
            if(vines[vineCount].transform.childCount > 2)
            {
                vines[vineCount].transform.GetChild(2).GetComponent<Animator>().Play("Grow");
            }

            yield return new WaitForSeconds(.23F);
            vines[vineCount].transform.GetChild(1).gameObject.SetActive(true);
            vines[vineCount].transform.GetChild(1).GetComponent<Animator>().Play("Grow");

            if (vineCount != 5)
            {
                int now = vineCount;
                // The count changes before the second vine appears, so anything reading vineCount
                // during the next 0.71 s already sees the new value.
                vineCount += 2;
                if(vineCount > 6)
                {
                    vineCount = 6;
                    CheckPosition();
                }
                
                yield return new WaitForSeconds(.25F);

                vines[now+1].SetActive(true);
                vines[now+1].transform.GetChild(1).gameObject.SetActive(false);
                vines[now+1].transform.GetChild(0).GetComponent<Animator>().Play("Grow");
                if (vines[now+1].transform.childCount > 2)
                {
                    vines[now+1].transform.GetChild(2).GetComponent<Animator>().Play("Grow");
                }

                yield return new WaitForSeconds(.23F);
                vines[now + 1].transform.GetChild(1).gameObject.SetActive(true);
                vines[now + 1].transform.GetChild(1).GetComponent<Animator>().Play("Grow");
                CheckPosition();
                yield return new WaitForSeconds(.75F);
                TurnOnColliders();
                if (HintWithAssets.instance.playHint)
                {
                    CheckStepDone();
                }
            }
            else
            {
                vineCount++;
                CheckPosition();
                yield return new WaitForSeconds(1F);
                TurnOnColliders();
                if (HintWithAssets.instance.playHint)
                {
                    CheckStepDone();
                }
            }
        }
        else
        {
            // A full plant grows nothing; colliders return after delay + 1.25 s.
            yield return new WaitForSeconds(1.25f);
            TurnOnColliders();
        }
    }

    public IEnumerator RemoveVines(float delay)
    {
        if(vineCount != 0)
        {
            TurnOffColliders();
            dragPointer.SetActive(false);
        }
        else
        {
            Debug.Log("Test1");
            // At 0 it exits without turning colliders off or on.
            yield break;
        }

        yield return new WaitForSeconds(delay);

        // Example from vineCount 3: vines[2]'s child 1 plays "Remove", 0.35 s later child 0 (and
        // child 2) follow, the count becomes 2, and colliders return 1.3 s later. The vine object
        // itself stays active.
        if(vineCount != 0)
        {
            vines[vineCount-1].SetActive(true);
            vines[vineCount - 1].transform.GetChild(1).GetComponent<Animator>().Play("Remove");

            yield return new WaitForSeconds(.35F);
            vines[vineCount - 1].transform.GetChild(0).GetComponent<Animator>().Play("Remove");
            if (vines[vineCount - 1].transform.childCount > 2)
            {
                vines[vineCount - 1].transform.GetChild(2).GetComponent<Animator>().Play("Remove");
            }

            vineCount--;

            CheckPosition();


            yield return new WaitForSeconds(1.3f);
            TurnOnColliders();
            if (HintWithAssets.instance.playHint)
            {
                CheckStepDone();
            }
        }
        else
        {
            // Reached only when the count reached 0 during the delay.
            yield return new WaitForSeconds(1.3f);
            TurnOnColliders();
            if (HintWithAssets.instance.playHint)
            {
                CheckStepDone();
            }
        }
    }

    public void RemoveVine(float delay)
    {
        StartCoroutine(RemoveVines(delay));
    }

    public void AddVines(float delay)
    {
        StartCoroutine(GrowVines(delay));
    }

    void CheckPosition()
    {
        if(vineCount == rightPlace)
        {
            goodPlace = true;
        }
        else
        {
            goodPlace = false;
        }
        Debug.Log("Good place = " + goodPlace);
    }

    public void TurnOffColliders()
    {
        // Needs the parent to carry a VineCounter and includes this plant itself; plants whose
        // collider was destroyed are skipped.
        foreach (VineGenerator can in transform.parent.GetComponent<VineCounter>().vineObjs)
        {
            if(can.GetComponent<BoxCollider>() != null)
            can.GetComponent<BoxCollider>().enabled = false;
        }
        background.enabled = false;
    }

    public void TurnOnColliders()
    {
        foreach (VineGenerator can in transform.parent.GetComponent<VineCounter>().vineObjs)
        {
            if (can.GetComponent<BoxCollider>() != null)
                can.GetComponent<BoxCollider>().enabled = true;
        }
        background.enabled = true;
    }

    /// <summary>
    /// Example with step 4 and rightPlace 2: count 2 marks 4 and 5 done; count 3 marks 5 not done
    /// and 4 done; count 1 marks 4 not done and 5 done.
    /// </summary>
    public void CheckStepDone()
    {
        HintWithAssets.instance.SetDelay(0f);
        if (goodPlace)
        {
            HintWithAssets.instance.SetStepDone(step);
            HintWithAssets.instance.SetStepDone(step + 1);
        }
        else if (vineCount > rightPlace)
        {
            HintWithAssets.instance.SetStepNotDone(step+1);
            HintWithAssets.instance.SetStepDone(step);
        }
        else if (vineCount < rightPlace)
        {
            HintWithAssets.instance.SetStepNotDone(step);
            HintWithAssets.instance.SetStepDone(step + 1);
        }

    }

    /// <summary>
    /// Same mapping as CheckStepDone, but only on the first call; later calls do nothing even if
    /// the count changed.
    /// </summary>
    public void CheckStepDonOnce()
    {
        if (!once)
        {
            if (goodPlace)
            {
                HintWithAssets.instance.SetStepDone(step);
                HintWithAssets.instance.SetStepDone(step + 1);
            }
            else if (vineCount > rightPlace)
            {
                HintWithAssets.instance.SetStepNotDone(step + 1);
                HintWithAssets.instance.SetStepDone(step);
            }
            else if (vineCount < rightPlace)
            {
                HintWithAssets.instance.SetStepNotDone(step);
                HintWithAssets.instance.SetStepDone(step + 1);
            }
            once = true;
        }
    }

    /// <summary>
    /// Acts only when the background's BackgroundController has nothing opened, and unlike
    /// TurnOffColliders it leaves the background collider on.
    /// </summary>
    public void TurnOffCollidersHint()
    {
        if(background.GetComponent<BackgroundController>().opened == null)
        Invoke("Delay", 0.02f);
    }
    void Delay()
    {
        foreach (VineGenerator can in transform.parent.GetComponent<VineCounter>().vineObjs)
        {
            if (can.GetComponent<BoxCollider>() != null)
                can.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
