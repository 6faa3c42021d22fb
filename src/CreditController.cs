/*
 * Writes a fixed credit line into textToChange every time the object is enabled, so the label is
 * set again on each reopening.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditController : MonoBehaviour
{
    public Text textToChange;
    string androidPart = "This game is developed and published by Taldevo - copyright 2019.";
    string iOSPart = "This game is developed and published by Taldevo D.O.O. - copyright 2019.";
    public void SetText(){
        
            textToChange.text = androidPart;        
    }

    void OnEnable()
    {
        SetText();
    }
}
