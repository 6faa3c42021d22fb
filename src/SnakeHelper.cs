/*
 * Drives the end of a snake minigame and its apple counter on a TV. SetNumberOfApplesOnTv draws
 * the count from two digit sprites. HideSnakeGame and EndGame both lead to PlayFinishEffects and
 * levelScript.FinishLevel, with once keeping HideSnakeGame from finishing twice.
 */
using UnityEngine;

public class SnakeHelper : MonoBehaviour {
    public GameObject snakeScreen;
    public GameObject HintObj;

    public Sprite twentyApples;
    public Sprite tenApples;
    public Sprite[] secondNumberOfApples;

    public Sprite greenExit;
    public Sprite greenBar;
    public Sprite redExit;
    
    public Sprite redBar;

    private bool once;

    public GameObject firstNumber;
    public GameObject secondNumber;
    public GameObject exitHolder;


    public Level levelScript;
    public Animator anim;

    public void ShowSnakeGame()
    {
        snakeScreen.SetActive(true);
    }

    public void HideSnakeGame()
    {
       
        // The collider is destroyed on every call, before the once check.
        Destroy(this.gameObject.GetComponent<BoxCollider>());
        if(!once)
        {
            PlayFinishEffects();
            HintWithAssets.instance.SetPlayToastMsg(false);
            levelScript.FinishLevel();
            once = true;
        }
        
    }


    private void PlayFinishEffects()
    {
       
        if(HintObj.activeSelf)
        {
            HintObj.GetComponent<OnEnableCloud>().FadeOutHintEnd();
        }

        anim.SetBool("Front", false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT );
    }

    /// <summary>
    /// Splits the count into a tens sprite and a ones index: 23 gives twentyApples and
    /// secondNumberOfApples[3], 14 gives tenApples and index 4, and 7 hides the tens digit and uses
    /// index 7. secondNumberOfApples needs an entry for each ones digit used.
    /// </summary>
    public void SetNumberOfApplesOnTv(int numberOfEatenApples)
    {
        if (numberOfEatenApples > 19)
        {
            firstNumber.GetComponent<SpriteRenderer>().sprite = twentyApples;
            int a = numberOfEatenApples - 20;

            secondNumber.GetComponent<SpriteRenderer>().sprite = secondNumberOfApples[a];

        }
        else if (numberOfEatenApples > 9 && numberOfEatenApples <= 19)
        {
            if (!firstNumber.activeSelf)
            {
                firstNumber.SetActive(true);
                // With two digits shown, the ones digit shifts right by 0.149; a single digit sits
                // back at the origin.
                secondNumber.transform.localPosition = new Vector3(0.149f, 0f, 0f);
            }
            firstNumber.GetComponent<SpriteRenderer>().sprite = tenApples;
            int a = numberOfEatenApples - 10;
            secondNumber.GetComponent<SpriteRenderer>().sprite = secondNumberOfApples[a];
        }
        else if (numberOfEatenApples < 10)
        {
            firstNumber.SetActive(false);
            secondNumber.transform.localPosition = new Vector3(0f,0f,0f);

            secondNumber.GetComponent<SpriteRenderer>().sprite = secondNumberOfApples[numberOfEatenApples];
        }
    }

    

    public void EndGame()
    {
        // Resets once, so a later HideSnakeGame can finish the level again.
        once = false;

        exitHolder.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sprite = greenExit;
        Invoke("FinishGameDelay", 1.3f);
    }

    private void FinishGameDelay()
    {
        PlayFinishEffects();
        levelScript.FinishLevel();
    }
}
