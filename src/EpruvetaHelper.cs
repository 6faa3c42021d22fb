/*
 * Compares the asset selected in the bar with two names and marks the matching hint step done,
 * with Undo clearing both steps.
 */
using UnityEngine;

public class EpruvetaHelper : MonoBehaviour
{

    public string hint1;
    public int step1;
    public string hint2;
    public int step2;

    public AssetBar ab;
    public void CheckHint()
    {
        // Unity's object-to-bool test is false for a null or destroyed selection, so nothing
        // happens then.
        if(AssetBar.selected)
        {
            if (AssetBar.selected.name == hint1)
            {
                if (HintWithAssets.instance.stepsDone[step1] == false)
                {
                    HintWithAssets.instance.SetStepDone(step1);

                    // While a hint plays, the used item is deactivated and the selection cleared.
                    if (HintWithAssets.instance.playHint == true)
                    {
                        AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
                        AssetBar.selected = null;
                    }

                    
                    Debug.Log("Step 1 done");
                }
                    // Returns whenever the name matches hint1, so hint2 is never tested for that
                    // item, even if both names are equal.
                    return;
            }

            if (AssetBar.selected.name == hint2)
            {
                if (HintWithAssets.instance.stepsDone[step2] == false)
                {
                    HintWithAssets.instance.SetStepDone(step2);
                    if (HintWithAssets.instance.playHint == true)
                    {
                        AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
                        AssetBar.selected = null;
                    }
                    Debug.Log("Step 2 done");
                }
                    
            }
        }

        
    }

    public void Undo()
    {
        // A step number of 0 is skipped, so step 0 can never be cleared here.
        if (step1 != 0)
        {
            HintWithAssets.instance.SetStepNotDone(step1);
        }

        if (step2 != 0)
        {
            HintWithAssets.instance.SetStepNotDone(step2);
        }
    }
}
