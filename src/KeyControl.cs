/*
 * Runs a code keypad: each button press appends to a text field, and once enough entries arrive
 * the text is compared with passCode. A match waits, fires onCorrect and closes the pad, while a
 * miss locks input, waits and clears. In steam-punk mode, one marker hides per entry and half the
 * code length counts as the number of entries.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class KeyControl : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent onCorrect;
    public string passCode;
    public TextMesh codeTxtField;
    public GameObject[] crticeZaSteamPunk;
    /// <summary>
    /// Entries before a check: the passCode length, or half of it with steam-punk markers. For
    /// example, a code of length 6 takes 3 entries.
    /// </summary>
    private int numbersInResult;
    private int numbersEntered;
    private float delay;
    // Start is called before the first frame update
    void Start()
    {
        delay = 1.3f;
        DisableButtons();
        numbersEntered = 0;
        numbersInResult = passCode.Length;
        if (crticeZaSteamPunk.Length != 0)
        {
            numbersInResult = passCode.Length / 2;
        }
    }

    public void SetPassCode(string code)
    {
        passCode = code;
        // This resets the count to the full length, halved when the steam-punk layout is in use.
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

    public void addTxt(string s)
    {
        numbersEntered++;
        codeTxtField.text += s;
        // Checks as soon as the count is reached, then resets the count; the text stays until
        // Delete runs after the delay.
        if (numbersEntered >= numbersInResult)
        {
            checkResult();
            numbersEntered = 0;
        }
    }

    public void AddTextSteamPunk(string s)
    {
        // Hides the marker for this entry slot, so there must be at least as many markers as
        // entries.
        crticeZaSteamPunk[numbersEntered].SetActive(false);
        numbersEntered++;
        codeTxtField.text += s;
        if (numbersEntered >= numbersInResult)
        {
            checkResult();
            numbersEntered = 0;
        }
    }

    public void ToFront()
    {
        EnableButtons();
        GetComponent<Animator>().SetBool("Front", true);
    }
    
    public void EnableButtons()
    {
       foreach (BoxCollider btn in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
        {
            btn.enabled = true;
        }
    }

    public void DisableButtons()
    {
        foreach (BoxCollider btn in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
        {
            btn.enabled = false;
        }
    }

    public void checkResult()
    {
        // The whole entered text must equal passCode exactly.
        if (codeTxtField.text.Equals(passCode))
        {
            // Both run together: onCorrect fires after the delay, while ForceClose clears the pad
            // and slides it back on the same delay.
            StartCoroutine(onCorrectDelay());
            ForceClose();
        }
        else
        {
            StartCoroutine(DeleteWithDelay());
        }
    }

    IEnumerator DeleteWithDelay()
    {
        // Input is blocked during the delay so no key is added to the wrong code before it clears.
        GetComponent<Collider>().enabled = false;
        DisableButtons();
        BackgroundController.instance.DisableTouch();
        yield return new WaitForSeconds(delay);
        Delete();
        GetComponent<Collider>().enabled = true;
        EnableButtons();
        BackgroundController.instance.EnableTouch();

    }

    private IEnumerator onCorrectDelay()
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Collider>().enabled = false;
        onCorrect.Invoke();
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
        yield return new WaitForSeconds(delay);
        Delete();
        GetComponent<Animator>().SetBool("Front", false);
        yield return new WaitForSeconds(1f);
    }

    public void Close()
    {
        Delete();
        DisableButtons();
        GetComponent<Animator>().SetBool("Front", false);
    }

    public void Delete()
    {
        foreach(GameObject obj in crticeZaSteamPunk)
        {
            obj.SetActive(true);
        }
        numbersEntered = 0;
        codeTxtField.text = "";
    }

    public void BackSpace()
    {
        // The guard keeps Substring from running on empty text.
        if (numbersEntered > 0)
        {
            numbersEntered--;
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 1);
        }
    }

    public void BackSpaceSteamPunk()
    {
        if (numbersEntered > 0)
        {
            numbersEntered--;
            crticeZaSteamPunk[numbersEntered].SetActive(true);
            // Each steam-punk entry is removed as two characters, and its marker is shown again.
            codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 2);
        }
    }
}
