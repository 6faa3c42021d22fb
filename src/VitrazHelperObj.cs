/*
 * Routes a click on this helper either to an empty-slot check, when an AssetBar item is selected,
 * or to vitraz's onClick event, depending on hint state.
 */
using UnityEngine;

public class VitrazHelperObj : MonoBehaviour
{
    public GameObject vitraz;
    public EmptyPosHelper eph;

    public void Click()
    {
        if (AssetBar.selected != null)
        {
            eph.CheckFirstFree();
        }
        else
        {
            // Taken together, the branches fire vitraz's onClick unless a hint is playing and the
            // current step is neither 5 nor 10; for example, step 7 with a hint playing does
            // nothing.
            if (HintWithAssets.instance.playHint == false && HintWithAssets.currentStep != 10)
            {
                vitraz.GetComponent<ObjectClickEvents>().onClick.Invoke();
            }
            else
            {
                if (HintWithAssets.currentStep == 10)
                {
                    vitraz.GetComponent<ObjectClickEvents>().onClick.Invoke();
                }
                else
                {
                    if (HintWithAssets.currentStep == 5)
                    {
                        vitraz.GetComponent<ObjectClickEvents>().onClick.Invoke();
                    }
                    else
                    {
                        if (HintWithAssets.instance.playHint == false && HintWithAssets.currentStep != 5)
                        {
                            vitraz.GetComponent<ObjectClickEvents>().onClick.Invoke();
                        }
                    }
                }
            }
        }
    }
}
