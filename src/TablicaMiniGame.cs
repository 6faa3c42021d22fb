/*
 * Runs a two-wheel letter lock. Each ChangeLetter call advances one wheel through abc, and hint
 * playback moves on as each wheel reaches its target. Once both wheels show their final indices,
 * the puzzle blocks input, marks both hint steps and, after a delay, closes the view and reveals
 * openObj.
 */
using UnityEngine;

public class TablicaMiniGame : MonoBehaviour {

    public Sprite[] abc;

    public int finalLeft;
    public int finalRight;

    public GameObject leftLetter;
    public GameObject rightLetter;

    public GameObject openObj;

    public GameObject pointer;

    /// <summary>
    /// Indices into abc for each wheel, starting at 0 and wrapping to 0 past the last sprite.
    /// </summary>
    int leftID = 0;
    int rightID = 0;

    public int leftHintID;
    public int rightHintID;

    public BackgroundController background;

    bool once = false;
    
    /// <summary>
    /// Advances the chosen wheel: the first child keeps the sprite that was shown, the second gets
    /// the new one, and NextLetter restarts from its first frame to animate between them. With 26
    /// sprites, index 25 wraps to 0.
    /// </summary>
    public void ChangeLetter(bool left)
    {
        if(left)
        {
            leftID++;
            if (leftID >= abc.Length)
            {
                leftID = 0;
            }
            Debug.Log(leftID);
            leftLetter.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = leftLetter.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;
            leftLetter.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = abc[leftID];
            leftLetter.GetComponent<Animator>().Play("NextLetter",-1,0);
            if(leftID == finalLeft)
            {
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                    pointer.SetActive(false);
                }
            }
        }
        else
        {
            rightID++;
            if (rightID >= abc.Length)
            {
                rightID = 0;
            }
            Debug.Log(rightID);
            rightLetter.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = rightLetter.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;
            rightLetter.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = abc[rightID];
            rightLetter.GetComponent<Animator>().Play("NextLetter", -1, 0);
            if (rightID == finalRight)
            {
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                    pointer.SetActive(false);
                }
            }
        }
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        CheckFinish();
    }

    /// <summary>
    /// Runs only when both wheels match. Touch input is turned off and all child colliders are
    /// removed so no further turns register. Finish runs after 1.3 s and AfterFinish 1 s later,
    /// which turns touch back on.
    /// </summary>
    void CheckFinish()
    {
        if(leftID == finalLeft && rightID == finalRight)
        {
            Debug.Log("<color=blue>All Done!</color>");
            if(HintWithAssets.instance.playHint)
            {
                HintWithAssets.instance.SetDelay(2.8f);
            }
            transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(3);
            Destroy(transform.parent.parent.GetComponent<BoxCollider>());
            TouchController.interactable = false;
            HintWithAssets.instance.SetStepDone(leftHintID);
            HintWithAssets.instance.SetStepDone(rightHintID);
            foreach (var item in GetComponentsInChildren<BoxCollider>())
            {
                Destroy(item);
            }
            Invoke("Finish", 1.3f);
        }
    }

    /// <summary>
    /// Marks at most one wheel's step, only once, and prefers the left wheel when both already
    /// match.
    /// </summary>
    public void CheckIfDone()
    {
        if(!once && leftID == finalLeft)
        {
            HintWithAssets.instance.SetStepDone(leftHintID);
            pointer.SetActive(false);
            once = true;
        }
        else if(!once && rightID == finalRight)
        {
            HintWithAssets.instance.SetStepDone(rightHintID);
            pointer.SetActive(false);
            once = true;
        }
    }

    void Finish()
    {
        background.CloseOpenedObject();
        Invoke("AfterFinish", 1f);
        
    }

    void AfterFinish()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OTVARANJE_KANTE);
        openObj.SetActive(true);
        TouchController.interactable = true;
    }
}
