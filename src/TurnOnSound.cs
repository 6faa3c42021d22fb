/*
 * Shows a fading prompt (background, text and tap label) when a sound-using mini-game level starts
 * while sound is off in prefs or device volume is below 3. CheckSound starts FadeIn, and two
 * seconds later SetInteractable decides whether a tap may dismiss it. Update fades the prompt out
 * on a tap, a level change or restored sound. FadeIn and FadeOut share alpha and stop each other
 * through their stored handles, and FadeOut re-enables TouchController.interactable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnOnSound : MonoBehaviour {

    public static TurnOnSound instance;

    bool cloudVisible;
    bool canQuit;
    public Image background;
    public Text text;
    public Text tapToContinue;
    bool canClick;
    GameObject currentLevel;
    float alpha;

    Coroutine FadeInCorutine;
    Coroutine FadeOutCorutine;
    

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
	void Start () {
        // Start hides all three graphics, matching the initial alpha of 0.
        Color temp = background.color;
        temp.a = 0;
        background.color = temp;

        temp = text.color;
        temp.a = 0;
        text.color = temp;

        temp = tapToContinue.color;
        temp.a = 0;
        tapToContinue.color = temp;
    }
	
    public void CheckSound()
    {
        if (IsMiniGameWithSound())
        {
            if (PlayerPrefsX.GetBool("sound", true) == false || CommunicationController.communicationController.CheckDeviceVolume() < 3)
            {
                // Remembers the level so Update can fade out once a different level becomes
                // current.
                currentLevel = Level.instance.gameObject;
                cloudVisible = true;
                FadeInCorutine = StartCoroutine(FadeIn());
                Invoke("SetInteractable", 2);
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if (cloudVisible)
        {
            // && binds tighter than ||, so a level change fades out even before taps are allowed.
            // StartCoroutine runs FadeOut up to its first yield, which already clears
            // cloudVisible, so this does not fire again next frame.
            if (canQuit && Input.GetMouseButton(0) || currentLevel != Level.instance.gameObject)
            {
                canQuit = false;
                FadeOutCorutine = StartCoroutine(FadeOut());
            }
            else if (PlayerPrefsX.GetBool("sound", true) == true && CommunicationController.communicationController.CheckDeviceVolume() >= 3)
            {
                FadeOutCorutine = StartCoroutine(FadeOut());
            }

            if (BackgroundController.instance != null)
            {
                if (canQuit)
                {
                    // Games are checked in order. One whose Animator has Front true returns at
                    // once, while each earlier game without it has already started a FadeOut.
                    foreach (GameObject game in BackgroundController.instance.miniGames)
                    {
                        if (game.GetComponent<Animator>() != null && game.GetComponent<Animator>().GetBool("Front"))
                        {
                            Debug.Log("Some minigame opened");
                            return;
                        }
                        else
                        {
                            Debug.Log("No more minigames can fadeout");
                            FadeOutCorutine = StartCoroutine(FadeOut());
                            canQuit = false;
                        }
                    }
                    
                }
            }
        }
	}

    /// <summary>
    /// With no opened mini-game the prompt fades out at once; otherwise a tap may now dismiss it.
    /// </summary>
    void SetInteractable()
    {
        if (BackgroundController.instance.opened == null)
        {
            FadeOutCorutine = StartCoroutine(FadeOut());
        }
        else
        {
            canQuit = true;
        }
    }

    bool IsMiniGameWithSound()
    {
        // Only these five level ids get the prompt.
        if (LevelController.currentLevelID == 35 || LevelController.currentLevelID == 67 || LevelController.currentLevelID == 78 ||
            LevelController.currentLevelID == 88 || LevelController.currentLevelID == 122)
            return true;

        return false;
    }

    IEnumerator FadeIn()
    {
        background.gameObject.SetActive(true);
        if (FadeOutCorutine != null)
        {
            StopCoroutine(FadeOutCorutine); 
        }
        // Alpha rises 0.03 per frame, taking about 34 frames to pass 1. The background is updated
        // only below 0.7, so it holds at its last value under that while both texts become fully
        // opaque.
        while (alpha <= 1)
        {
            if (alpha < 0.7f)
            {
                Color temp = background.color;
                temp.a = alpha;
                background.color = temp;
            }

            Color temp1 = text.color;
            temp1.a = alpha;
            text.color = temp1;

            Color temp2 = tapToContinue.color;
            temp2.a = alpha;
            tapToContinue.color = temp2;

            alpha += 0.03f;

            yield return null;
        }
        yield return null;
    }

    IEnumerator FadeOut()
    {
        if (FadeInCorutine != null)
        {
            StopCoroutine(FadeInCorutine);
        }

        cloudVisible = false;
        // Alpha is lowered before it is applied, and the loop stops once it drops below 0. Only
        // then is touch input re-enabled and the background hidden.
        while (alpha >= 0)
        {
            alpha -= 0.03f;

            if (alpha < 0.7f)
            {
                Color temp = background.color;
                temp.a = alpha;
                background.color = temp;
            }

            Color temp1 = text.color;
            temp1.a = alpha;
            text.color = temp1;

            Color temp2 = tapToContinue.color;
            temp2.a = alpha;
            tapToContinue.color = temp2;

            yield return null;
        }

        TouchController.interactable = true;
        background.gameObject.SetActive(false);
        yield return null;
    }
}
