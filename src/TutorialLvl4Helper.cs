/*
 * Runs a scripted help sequence on the level UI found by the tag "levelUI", using fixed child
 * indices 11 to 14. SetPointerOnHelpBtn shows child 11 with a fade and points at the hint button.
 * It hides the first children of 11 and 12, and Delay shows them again 0.6 s later. While disabled
 * is set, Update keeps BackButton's escape handling off every frame; Start clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialLvl4Helper : MonoBehaviour
{
    public static bool disabled;
    // Start is called before the first frame update
    public void Start()
    {
        disabled = false;
    }
    public void SetPointerOnHelpBtn()
    {
        // Set first, so back-button input is blocked from the next Update on.
        disabled = true;
        Invoke("Delay", 0.6f);
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(11).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(11).transform.GetChild(0).gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(12).transform.GetChild(0).gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(11).GetComponent<FadeInImage>().FadeIn();
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(14).GetComponent<HintBtnHelper>().PointTo();
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(14).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(13).gameObject.SetActive(true);
        
    }
    public void SetPointOnUseHintBtn()
    {
        // Switches persistent listener 7 of the button at child 5 of panel 11's first child to
        // RuntimeOnly, which makes it fire without adding a new listener.
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(11).transform.GetChild(0).transform.GetChild(5).GetComponent<Button>().onClick.SetPersistentListenerState(7, UnityEventCallState.RuntimeOnly);
    }
    void Delay()
    {
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(12).transform.GetChild(0).gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("levelUI").transform.GetChild(11).transform.GetChild(0).gameObject.SetActive(true);
    }
    private void Update()
    {
        // Nothing here sets listenEscape back to true when disabled is cleared.
        if (disabled)
        {
            BackButton.listenEscape = false;
        }
    }
}
