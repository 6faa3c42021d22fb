/*
 * Runs a segment-rotation puzzle where each click on a segment advances which of its children is
 * shown. Click records whether that segment now matches order, restarts its kardiogram fade and
 * syncs hint steps through SetStepDone or SetStepNotDone. After every click the whole goodOrder
 * array is checked. Any false entry rerolls the digit displays. All true shows a fixed code,
 * switches the lights and closes out the hints, assets and mini-game listener.
 */
using UnityEngine;

public class EKG : MonoBehaviour
{
    public GameObject[] segments;
    public GameObject[] kardiograms;
    public DisplayNumber8Segments[] numbers;
    /// <summary>
    /// Per segment, the child index that must be active to count as correct; 0 matches only when
    /// the rotation wraps back to the first child.
    /// </summary>
    public int[] order;
    /// <summary>
    /// Per segment result of its latest click, starting from the serialized values; the finish
    /// branch needs every entry true.
    /// </summary>
    public bool[] goodOrder;

    public GameObject greenLight;
    public GameObject redLight;
    public GameObject nosac;

    public GameObject pointer;
    /// <summary>
    /// Set when segment 0 is solved while a hint is playing and never cleared here, so
    /// SetStepNotDone then leaves hint step 8 done.
    /// </summary>
    bool once = false;

    void Start()
    {
        for (int i = 0; i < numbers.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so each display gets 0 to 9; the
            // first display turns 2 into 3, so it never shows the first digit of the finish code
            // 2854.
            int rnd = Random.Range(0, 10);
            if (i == 0 && rnd == 2)
            {
                rnd = 3;
            }
            numbers[i].SetNumber(rnd);
        }
    }

    public void Click(GameObject obj)
    {
        // Only the first active child is handled: it is hidden, the next one shown, and the outer
        // break stops the scan. With no active child nothing rotates and only the completion check
        // runs.
        for(int i=0; i < obj.transform.childCount; i++)
        {
            if (obj.transform.GetChild(i).gameObject.activeSelf)
            {
                obj.transform.GetChild(i).gameObject.SetActive(false);

                if(i + 1 >= obj.transform.childCount)
                {
                    obj.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    obj.transform.GetChild(i + 1).gameObject.SetActive(true);
                }

                for(int j = 0; j < segments.Length; j++)
                {
                    if(obj == segments[j])
                    {
                        //oba true
                        if (i + 1 >= obj.transform.childCount && order[j] == 0)
                        {
                            goodOrder[j] = true;
                            SetStepDone(j);
                            pointer.SetActive(false);

                        }
                        //dobar broj pomjeranja
                        else if (i + 1 == order[j])
                        {
                            goodOrder[j] = true;
                            SetStepDone(j);
                            pointer.SetActive(false);
                        }
                        //nijedan
                        else
                        {
                            goodOrder[j] = false;
                            SetStepNotDone(j);
                        }

                        // Runs for a matched segment whether it is right or wrong.
                        kardiograms[j].GetComponent<FadeInSprite>().FadeInZeroAlpha(0f);

                        break;
                    }
                }

                break;
            }

        }

        // Runs after every click, even on objects not in segments, so one wrong segment rerolls
        // all digits with the same first-digit rule as Start.
        for(int i =0; i < goodOrder.Length; i++)
        {
            if(goodOrder[i] == false)
            {
                for (int j = 0; j < numbers.Length; j++)
                {
                    int rnd = Random.Range(0, 10);
                    if (j == 0 && rnd == 2)
                    {
                        rnd = 3;
                    }
                    numbers[j].SetNumber(rnd);
                }
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
                return;
            }
        }

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);

        Debug.Log("Finish");
        numbers[0].SetNumber(2);
        numbers[1].SetNumber(8);
        numbers[2].SetNumber(5);
        numbers[3].SetNumber(4);

        greenLight.SetActive(true);
        redLight.SetActive(false);

        // Strips every BoxCollider under the first child, so those objects have no colliders left
        // to be hit.
        foreach (BoxCollider c in transform.GetChild(0).GetComponentsInChildren<BoxCollider>())
            Destroy(c);

        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        // Completion marks hint steps 0 through 5 done and removes assets 0 through 3 from the
        // bar.
        HintWithAssets.instance.SetStepDone(0);
        HintWithAssets.instance.SetStepDone(1);
        HintWithAssets.instance.SetStepDone(2);
        HintWithAssets.instance.SetStepDone(3);
        HintWithAssets.instance.SetStepDone(4);
        HintWithAssets.instance.SetStepDone(5);

        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[3]);

        nosac.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(8);
    }

    /// <summary>
    /// Segment 0 drives hint steps 8 and 10 and listener 7, segments 1 to 3 drive steps 11 to 13,
    /// and any other index does nothing.
    /// </summary>
    void SetStepDone(int x)
    {
        switch(x)
        {
            case 0:

                if (HintWithAssets.instance.playHint == true)
                {
                    once = true;
                }
                HintWithAssets.instance.SetStepDone(8);
                nosac.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(7);
                HintWithAssets.instance.SetStepDone(10);

                break;
            case 1:
                HintWithAssets.instance.SetStepDone(11);
                break;
            case 2:
                HintWithAssets.instance.SetStepDone(12);
                break;
            case 3:
                HintWithAssets.instance.SetStepDone(13);
                break;
        }
    }

    void SetStepNotDone(int x)
    {
        switch (x)
        {
            case 0:

                // Each step is cleared only if it is currently marked done, and step 8 is kept
                // once segment 0 was solved during a hint.
                if (HintWithAssets.instance.stepsDone[8] == true && once == false)
                {
                     HintWithAssets.instance.SetStepNotDone(8);
        
                }
                if (HintWithAssets.instance.stepsDone[10] == true)
                {
                    HintWithAssets.instance.SetStepNotDone(10);
                }
                break;
            case 1:
                if (HintWithAssets.instance.stepsDone[11] == true)
                {
                    HintWithAssets.instance.SetStepNotDone(11);
                }
                break;
            case 2:
                if (HintWithAssets.instance.stepsDone[12] == true)
                {
                    HintWithAssets.instance.SetStepNotDone(12);
                }
                break;
            case 3:
                if (HintWithAssets.instance.stepsDone[13] == true)
                {
                    HintWithAssets.instance.SetStepNotDone(13);
                }
                break;
        }
    }

}
