/*
 * Points the localized text at androidTag and enables it while this dialog is enabled, and
 * disables it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateDialog : MonoBehaviour {

    public LocalizedText lt;
    public string androidTag, iOSTag;

    public void SetText()
    {
        lt.xmlTag = androidTag;
    }

    private void OnEnable()
    {
        SetText();
        lt.enabled = true;
    }
    private void OnDisable()
    {
        lt.enabled = false;

    }
}
