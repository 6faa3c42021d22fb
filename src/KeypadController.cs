/*
 * Handles code entry on digital and steampunk keypads. Each key press appends text and counts
 * toward numbersInResult, and when that count is reached the whole text is compared with passCode.
 * Steampunk presses also hide one indicator object from crticeZaSteamPunk. Their backspace and
 * clear remove two characters per press, so only half of passCode's length is needed as presses. A
 * match waits delay, then fires onCorrect and plays the close animation. A mismatch waits delay,
 * plays a wrong-code sound, clears the entry and fires onWrong. While HintWithAssets is playing a
 * hint, the wrong-code wait is zero and input is not re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class KeypadController : MonoBehaviour
{
    /// <summary>
    /// onCorrect fires after the correct-code delay; onWrong fires after a wrong entry has been
    /// cleared.
    /// </summary>
    public UnityEvent onCorrect;
    public UnityEvent onWrong;

    public string passCode;                                     //put password here
    public TextMesh codeTxtField;                               //textMash in game object(other code field is in script file for TV)

    public GameObject[] crticeZaSteamPunk;

    /// <summary>
    /// Number of presses that triggers a check. Example: a 4-character code needs 4 digital
    /// presses; a 6-character code needs 3 steampunk presses.
    /// </summary>
    int numbersInResult;
    private static int maxNumPlaces;                                                //how many number can user enter
    private int numbersEntered;
    /// <summary>
    /// Wait shared by the correct and wrong paths. It is set to zero during hint playback and back
    /// to 1.3 after each wrong-code wait.
    /// </summary>
    float delay;

    static int maxNumPlacesSteamPunk;

    /// <summary>
    /// Keypad kind of the last wrong entry; it picks the wrong-code sound.
    /// </summary>
    string cur;

    void Start()
    {
        maxNumPlacesSteamPunk = 8;

        delay = 1.3f;
        // Key colliders start off; ToFront turns them on.
        DisableButtons();

        numbersEntered = 0;
        numbersInResult = passCode.Length;
        if (crticeZaSteamPunk.Length != 0) { numbersInResult = (passCode.Length/2); }
    }

    public void SetPassCode(string code)
    {
        passCode = code;
        // This resets the press count, halved for steampunk keypads as in Start.
        numbersInResult = passCode.Length;
        if (crticeZaSteamPunk.Length != 0) { numbersInResult = (passCode.Length/2); }
    }

    public string GetPassCode()
    {
        return passCode;
    }

    public void addTxt(string s)                                    //add txt to TextMash with capacity check
    {
        // The count resets after the check, but the text stays until Delete runs at the end of the
        // correct or wrong delay.
        numbersEntered++;
        codeTxtField.text += s;

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);

        if (numbersEntered >= numbersInResult)
        {
            checkResult("digital");
            numbersEntered = 0;
        }
    }

    public void AddTextSteamPunk(string s)
    {
        // Hides the indicator for this press before the count rises, so crticeZaSteamPunk needs at
        // least numbersInResult entries.
        crticeZaSteamPunk[numbersEntered].SetActive(false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);

        numbersEntered++;
        codeTxtField.text += s;

        if (numbersEntered >= numbersInResult)
        {
            checkResult("steampunk");
            numbersEntered = 0;
        }
    }

    public void ToFront()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        BackgroundController.instance.DisableTouchFor(0.8f);
        // The keypad's own collider is off while it is in front, so only the keys under child 0
        // take clicks.
        GetComponent<Collider>().enabled = false;
        EnableButtons();
        GetComponent<Animator>().SetBool("Front", true);

    }

    public void EnableButtons()
    {
        // Without includeInactive, only keys on active objects are switched.
        foreach (BoxCollider b in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
        {
            b.enabled = true;
        }
    }

    public void DisableButtons()
    {
        foreach (BoxCollider b in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
        {
            b.enabled = false;
        }
    }
    

    public void checkResult(string d)                                   //Is passCode coreect
    {
        if (codeTxtField.text.Equals(passCode))                         //if true close keypad with onCorrect event
        {
            // Both coroutines wait the same delay, so onCorrect and the close animation happen
            // together.
            StartCoroutine(onCorrectDelay());
            ForceClose();
        }
        else                                                            //else clean textMash with onWrong event and delay delete
        {
            cur = d;
            StartCoroutine(DeleteWithDelay());
        }
    }

    IEnumerator DeleteWithDelay()                                       //delay delete for onWrong event
    {
        // Outside hint playback, input is blocked until the wrong-code wait ends.
        if (!HintWithAssets.instance.playHint) { GetComponent<Collider>().enabled = false; DisableButtons(); }
        BackgroundController.instance.DisableTouch();

        if (HintWithAssets.instance.playHint) { delay = 0; }

        yield return new WaitForSeconds(delay);

        delay = 1.3f;

        if (cur == "steampunk") { SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_WRONG_CODE); }
        else{ SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_WRONG_CODE); }

        Delete();
        onWrong.Invoke();

        // During hint playback neither keys nor background touch are re-enabled here.
        if (!HintWithAssets.instance.playHint) { EnableButtons(); BackgroundController.instance.EnableTouch(); }
    }

    IEnumerator onCorrectDelay()
    {
        yield return new WaitForSeconds(delay);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        SoundsController.soundsController.GameSounds[5].StopSound();
        SoundsController.soundsController.GameSounds[6].StopSound();
        GetComponent<Collider>().enabled = false;
        onCorrect.Invoke();
    }
    
    void ForceClose()                                       //after correct close keypad (delay)
    {
        GetComponent<Collider>().enabled = false;
        DisableButtons();
        BackgroundController.instance.DisableTouch();
        StartCoroutine(ForceCloseDelay());
    }

    IEnumerator ForceCloseDelay()
    {
        yield return new WaitForSeconds(delay);
        Delete();
        GetComponent<Animator>().SetBool("Front", false);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Input is blocked for 0.8 s, matching the CloseDelay call that turns the keypad's collider
    /// back on.
    /// </summary>
    public void Close()                                     //close buttom(no delay)
    {
        BackgroundController.instance.DisableTouchFor(0.8f);
        Invoke("CloseDelay",0.8f);
        DisableButtons();
        GetComponent<Animator>().SetBool("Front", false);
    }

    void CloseDelay()
    {
        if (!HintWithAssets.instance.playHint) { GetComponent<Collider>().enabled = true; }
    }

    public void Delete()                                    //clear textMash
    {
        // Every indicator is shown again, the count is zeroed and the text emptied, whatever was
        // entered.
        foreach(GameObject g in crticeZaSteamPunk) { g.SetActive(true); }
        numbersEntered = 0;
        codeTxtField.text = "";
    }

    public void BackSpace()                                 //back one step                               
    {
        if (HintWithAssets.instance != null && !HintWithAssets.instance.playHint) { SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON); }
        if (numbersEntered > 0)
        {
            numbersEntered--;
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 1);
        }
    }

    public void BackSpaceSteamPunk()                                 //back one step                               
    {
        if (HintWithAssets.instance != null && !HintWithAssets.instance.playHint) { SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON); }
        if (numbersEntered > 0)
        {
            // The count drops first, so the indicator shown again is the one hidden by the last
            // press. Example: after 2 presses the count becomes 1, indicator 1 reappears, and the
            // text goes from 4 characters to 2.
            numbersEntered--;
            crticeZaSteamPunk[numbersEntered].SetActive(true);
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 2);
        }
    }

    public void Clear()                                     //clear textMash                                
    {
        if (HintWithAssets.instance != null && !HintWithAssets.instance.playHint) { SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON); }
        if (numbersEntered > 0)
        {
            // Removes one character per counted press, so text already checked (count reset to 0)
            // is left in place.
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - numbersEntered);
            numbersEntered = 0;
        }
    }

    public void SteamPunkClear()                                     //clear textMash                                
    {
        if (HintWithAssets.instance != null && !HintWithAssets.instance.playHint) { SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON); }
        if (numbersEntered > 0)
        {
            foreach (GameObject g in crticeZaSteamPunk) { g.SetActive(true); }
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - (numbersEntered*2));
            numbersEntered = 0;
        }
    }

    public void ActivateNextStepDoneSteamPunk()
    {
        Transform keysT = transform.GetChild(0);
        // Reads every second character from index 1; a 6-character code gives keys 1, 3 and 5.
        // Each one names the key child whose listener 1 is turned on.
        for (int i = 1; i < passCode.Length; i+=2)
        {
            keysT.Find(passCode[i].ToString()).GetComponent<ObjectClickEvents>().ActivateListenerOnClick(1);
        }
    }

    public void ActivateNextStepDoneDigital()
    {
        Transform keysT = transform.GetChild(0);
        for (int i = 0; i < passCode.Length; i++)
        {
            // Keys without ObjectClickEvents are skipped; every character of the code is used as a
            // key name.
            if (keysT.Find(passCode[i].ToString()).GetComponent<ObjectClickEvents>() != null)
            {
                keysT.Find(passCode[i].ToString()).GetComponent<ObjectClickEvents>().ActivateListenerOnClick(1);
            }
        }
    }
}
