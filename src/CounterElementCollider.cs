/*
 * While a hint is playing (hintPlaying equal to 2), each frame picks one collider in
 * counterElements from the hint's current step, enables it and disables all the others, so only
 * that element can be touched. When no hint is playing, the colliders keep whatever state they
 * had.
 */
using UnityEngine;

public class CounterElementCollider : MonoBehaviour
{
    public Collider[] counterElements;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (HintWithAssets.hintPlaying == 2)
        {
            // The -1 default matches no slot, so steps outside 3 to 11 leave every collider
            // disabled; step 6, for example, gives index 2 and only the third collider stays on.
            int index = -1;
            if (HintWithAssets.currentStep == 3)
            {
                index = 1;
                // Step 3 reads slot 1 directly, so the array must hold at least two colliders when
                // that step is reached.
                counterElements[1].enabled = true;
            }
            else if (HintWithAssets.currentStep == 4)
            {
                index = 0;
            }
            else if (HintWithAssets.currentStep == 5)
            {
                index = 1;
            }
            else if (HintWithAssets.currentStep == 6)
            {
                index = 2;
            }
            else if (HintWithAssets.currentStep == 7)
            {
                index = 0;
            }
            else if (HintWithAssets.currentStep == 8)
            {
                index = 0;
            }
            else if (HintWithAssets.currentStep == 9)
            {
                index = 1;
            }
            else if (HintWithAssets.currentStep == 10)
            {
                index = 2;
            }
            else if (HintWithAssets.currentStep == 11)
            {
                index = 2;
            }
            for (int i = 0; i < counterElements.Length; i++)
            {
                if (i == index)
                {
                    counterElements[i].enabled = true;
                }
                else
                {
                    counterElements[i].enabled = false;
                }
            }

        }
    }
}
