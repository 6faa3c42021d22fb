/*
 * Runs a code-entry keypad puzzle that moves to the front, takes button presses and compares the
 * entered sequence against passCode. Each steam-punk entry is a two-character string such as " 1":
 * the field shows " ?" for digits still in hidenNumbers, while realInput keeps the real text, and
 * one marker in crticeZaSteamPunk is hidden per press. Once the expected count is reached,
 * checkResult either runs the success path and moves the keypad back, or locks input for a second
 * and clears it. Hidden digits are revealed by the RemoveHidenNumber coroutines, which also swap
 * in the matching sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class KeypadControllerReverse : MonoBehaviour
{
    public UnityEvent onCorrect;
    public string passCode;

    public TextMesh codeTxtField;

    public GameObject[] crticeZaSteamPunk;

    //ReverseKeypad

    string realInput;
    /// <summary>
    /// Entries needed before checking: the passCode length, halved when markers exist because each
    /// entry is two characters.
    /// </summary>
    int numbersInResult;
    int numbersEntered;

    /// <summary>
    /// Display strings of digits shown as " ?"; kept index-aligned with realSprite so a removal
    /// takes both at the same index.
    /// </summary>
    List<string> hidenNumbers;
    public List<Sprite> realSprite;

    void Start()
    {
        hidenNumbers = new List<string>();
        hidenNumbers.Add(" 1");
        hidenNumbers.Add(" 2");
        hidenNumbers.Add(" 4");
        hidenNumbers.Add(" 6");
        hidenNumbers.Add(" 7");
        hidenNumbers.Add(" 8");
        hidenNumbers.Add(" 0");

        DisableButtons();
        numbersEntered = 0;

        numbersInResult = passCode.Length;
        if (crticeZaSteamPunk.Length != 0)
        {
            // e.g. passCode " 3 5 9" has length 6, giving 3 entries.
            numbersInResult = passCode.Length / 2;
        }
    }

    public void SetPassCode( string code )
    {
        passCode = code;
        // Halved when steam-punk markers are set, as in Start.
        numbersInResult = passCode.Length;
        if (crticeZaSteamPunk.Length != 0)
        {
            numbersInResult = passCode.Length / 2;
        }
    }

    public string GetPassCode()
    {
        return passCode;
    }



    public void RemoveHidenNumber( string s )
    {
        // Delays are 1.0 s here, then 2.4, 3.8 and 5.2 s for the After, AfterTwo and AfterThree
        // variants, so the reveals land 1.4 s apart.
        StartCoroutine(RemoveHidenNumDeley(s,1.0f));
    }

    public void RemoveHidenNumberAfter(string s)
    {
        StartCoroutine(RemoveHidenNumDeley(s, 1.4f + 1.0f));
    }
    public void RemoveHidenNumberAfterTwo(string s)
    {
        StartCoroutine(RemoveHidenNumDeley(s, 1.4f + 1.4f + 1.0f));
    }
    public void RemoveHidenNumberAfterThree(string s)
    {
        StartCoroutine(RemoveHidenNumDeley(s, 1.4f + 1.4f + 1.4f + 1.0f));
    }

    IEnumerator RemoveHidenNumDeley(string s, float delay)
    {
        yield return new WaitForSeconds(delay);

        Transform parent = transform.GetChild(0);
        for (int i = 0; i < hidenNumbers.Count; i++)
        {
            // s is the bare digit, so a leading space is added to match stored entries; the button
            // under the first child named s gets realSprite[i], then both lists drop index i to
            // stay aligned. A digit not in the list, or already removed, changes nothing.
            if (hidenNumbers[i].Equals(" "+s))
            {
                hidenNumbers.RemoveAt(i);
                parent.Find(s).GetComponent<SpriteRenderer>().sprite = realSprite[i];
                realSprite.RemoveAt(i);
                break;
            }
        }
    }

    //SteamPunk

    public void AddTextSteamPunk(string s)
    {
        // s comes in the two-character form such as " 1", matching hidenNumbers; the marker at the
        // current position is hidden before the count advances.
        crticeZaSteamPunk[numbersEntered].SetActive(false);
        numbersEntered++;
        codeTxtField.text += hidenNumbers.Contains(s) ? " ?" : s;
        realInput += s;

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);

        if (numbersEntered >= numbersInResult)
        {
            // The count resets right after the check; after a wrong code, Delete clears the text
            // inside DeleteWithDelay.
            checkResult();
            numbersEntered = 0;
        }
    }

    public void EnableButtons()
    {

        BoxCollider[] allButtons = transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in allButtons)
        {
            bc.enabled = true;
        }
    }

    public void DisableButtons()
    {
        BoxCollider[] allButtons = transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bc in allButtons)
        {
            bc.enabled = false;
        }
    }

    public void ToFront()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        BackgroundController.instance.DisableTouchFor(0.8f);
        // The keypad's own collider stays off while it is in front; Close turns it back on.
        GetComponent<Collider>().enabled = false;
        EnableButtons();
        GetComponent<Animator>().SetBool("Front", true);
    }

    //Check Result

    public void checkResult()
    {
        if (realInput.Equals(passCode))
        {
            StartCoroutine(onCorrectDelay());
            ForceClose();
        }
        else
        {
            StartCoroutine(DeleteWithDelay());
        }
    }

    IEnumerator onCorrectDelay()
    {
        // Locks the hint button at once; onCorrect fires one second later, after the sound.
        HintWithAssets.instance.SetHintBtnInteractive(false);

        yield return new WaitForSeconds(1);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        onCorrect.Invoke();
    }

    IEnumerator DeleteWithDelay()
    {
        // Input and background touches stay blocked for the one second before the field is cleared
        // and reopened.
        GetComponent<Collider>().enabled = false;
        DisableButtons();
        BackgroundController.instance.DisableTouch();

        yield return new WaitForSeconds(1);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_WRONG_CODE);
        Delete();

        EnableButtons();
        BackgroundController.instance.EnableTouch();
    }

    void ForceClose()
    {

        GetComponent<Collider>().enabled = false;
        DisableButtons();
        BackgroundController.instance.DisableTouch();

        StartCoroutine(ForceCloseDelay());
    }


    IEnumerator ForceCloseDelay()
    {
        yield return new WaitForSeconds(1);

        GetComponent<Animator>().SetBool("Front", false);
        yield return new WaitForSeconds(1);
    }

    public void Close()
    {
        GetComponent<Collider>().enabled = true;
        DisableButtons();
        GetComponent<Animator>().SetBool("Front", false);
    }

    public void Delete()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);

        foreach (GameObject go in crticeZaSteamPunk)
        {
            go.SetActive(true);
        }
        numbersEntered = 0;
        realInput = "";
        codeTxtField.text = "";
    }

    public void BackSpace()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);
        if (numbersEntered > 0)
        {
            numbersEntered--;
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 1);
            realInput = realInput.Substring(0, realInput.Length - 1);
        }
    }

    public void BackSpaceSteamPunk()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);
        if (numbersEntered > 0)
        {
            numbersEntered--;
            crticeZaSteamPunk[numbersEntered].SetActive(true);
            // Removes one two-character entry, matching AddTextSteamPunk; BackSpace removes only
            // one character.
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 2);
            realInput = realInput.Substring(0, realInput.Length - 2);
        }
    }

    //STEAMPUNK

    public void SteamPunkClear()
    {
        if (numbersEntered > 0)
        {
            foreach (GameObject go in crticeZaSteamPunk)
            {
                go.SetActive(true);
            }
            // Each entry is two characters, so e.g. 3 entries strip 6 characters from both
            // strings.
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - (numbersEntered * 2));
            realInput = realInput.Substring(0, realInput.Length - (numbersEntered * 2));
            numbersEntered = 0;
        }
    }

    //HINT

    public void HintDelete()
    {
        // Also stops any pending reveal, success or wrong-code coroutine started by this
        // component.
        CancelInvoke();
        StopAllCoroutines();
        foreach (GameObject go in crticeZaSteamPunk)
        {
            go.SetActive(true);
        }
        numbersEntered = 0;
        realInput = "";
        codeTxtField.text = "";
    }

    public void ActivateNextStepDoneSteamPunk()
    {
        Transform parent = transform.GetChild(0);
        // Odd indices hold the digit of each " d" pair, so for " 3 5 9" the buttons 3, 5 and 9
        // each get ActivateListenerOnClick(1).
        for (int i = 1; i < passCode.Length; i += 2)
        {
            parent.Find(passCode[i].ToString()).GetComponent<ObjectClickEvents>().ActivateListenerOnClick(1);
        }
    }
}
