/*
 * For level ids 0 to 3, when the saved score for that level is not -1, the tutorial steps are
 * marked done and the components the tutorial would otherwise enable are switched on directly. For
 * level 3 it also turns off the first finish listener; when that level's score is -1, it adds one
 * hint if none are left. Any other id does nothing.
 */
using UnityEngine;

public class TutorialAfterFinished : MonoBehaviour
{

    void Start()
    {
        switch (GetComponent<Level>().id)
        {
            case 0:
                // The "points" array is indexed by level id, so it must be at least that long.
                if (PlayerPrefsX.GetIntArray("points")[GetComponent<Level>().id] != -1)
                {
                    Debug.Log("TutorialAfterFinished");
                    GetComponent<HintWithAssets>().SetStepDone(0);
                    transform.GetChild(0).GetComponent<BackgroundController>().enabled = true;
                }
                break;
            case 1:
                if (PlayerPrefsX.GetIntArray("points")[GetComponent<Level>().id] != -1)
                {
                    GetComponent<HintWithAssets>().SetStepDone(0);
                }
                break;
            case 2:
                if (PlayerPrefsX.GetIntArray("points")[GetComponent<Level>().id] != -1)
                {
                    GetComponent<HintWithAssets>().SetStepDone(0);
                    GetComponent<HintWithAssets>().SetStepDone(1);
                    GetComponent<HintWithAssets>().SetStepDone(2);
                    // Level 2 marks three steps done, then enables shake input and the collider on
                    // child 1.
                    GetComponent<AccelerometerShake>().enabled = true;
                    transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 3:
                if (PlayerPrefsX.GetIntArray("points")[GetComponent<Level>().id] != -1)
                {
                    GetComponent<HintWithAssets>().SetStepDone(0);
                    GetComponent<Level>().DeactivateListenerOnFinish(0);
                    transform.GetChild(1).GetComponent<BackgroundController>().enabled = true;
                }
                else
                {
                    
                    // Adds exactly one hint, and only when the saved count is zero or below.
                    if (PlayerPrefs.GetInt("hintsLeft") <= 0)
                    {
                        PlayerPrefsController.instance.AddHints(1);
                    }
                }
                break;
        }
    }
}
