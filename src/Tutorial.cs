/*
 * Steps through a sequence of dialog events on taps. Each UnityEvent in dialogs shows one step. A
 * tap, flagged from elsewhere through the static clickOnBackground, advances the sequence only
 * once Delay has set canClick. After the last step, onAllFinishedDialogs fires and the object
 * deactivates itself. Static text strings are copied into whichever Text fields are assigned, both
 * at Start and on every enable. Unless gym is set, child 7 of the level UI is shown while the
 * tutorial is enabled, and it is hidden on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;

    public UnityEvent onAllFinishedDialogs;

    public UnityEvent[] dialogs;

    int index;
    bool canClick;
    public bool gym;

    /// <summary>
    /// Static so they can be filled before any tutorial exists; Text fields that are null are
    /// skipped.
    /// </summary>
    public static string dialog1, dialog2, dialog3, dialog4, dialog5, dialog6, dialog7, dialog8, dialog9;
    public static string dialog10, dialog11, dialog12, dialog13, dialog14;

    public Text txt1, txt2, txt3, txt4, txt5, txt6, txt7, txt8, txt9, txt10, txt11, txt12, txt13, txt14;

    public static string tapToContinue;
    public Text tapToContinueText;
    public static bool clickOnBackground;
    void Start()
    {
        instance = this;
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Drops any tap recorded before this tutorial started, so the first dialog cannot be
        // skipped at once.
        clickOnBackground = false;
        // In gym mode the first dialog is not invoked here and the overlay is not shown on enable.
        if (!gym)
        {
            dialogs[0].Invoke();
        }
        index = 0;
        if (tapToContinueText != null)
        {
            tapToContinueText.text = tapToContinue;
        }
        if (txt1 != null)
        {
            txt1.text = dialog1;
        }
        if(txt2 != null)
        {
            txt2.text = dialog2;
        }
        if(txt3 != null)
            txt3.text = dialog3;
        if (txt4 != null)
            txt4.text = dialog4;
        if(txt5 != null)
            txt5.text = dialog5;
        if (txt6 != null)
            txt6.text = dialog6;
        if (txt7 != null)
            txt7.text = dialog7;
        if (txt8 != null)
            txt8.text = dialog8;
        if (txt9 != null)
            txt9.text = dialog9;
        if (txt10 != null)
            txt10.text = dialog10;
        if (txt11 != null)
            txt11.text = dialog11;
        if (txt12 != null)
            txt12.text = dialog12;
        if (txt13 != null)
            txt13.text = dialog13;
        if (txt14 != null)
            txt14.text = dialog14;
    }
    private void OnEnable()
    {
        ChangeText();
        if (!gym)
        {
            // Shows the overlay 0.02 s after enable, and Delay then accepts taps 0.3 s after that.
            Invoke("OnEnableF", 0.02f);
        }
        if (tapToContinueText != null)
        {
            tapToContinueText.enabled = false;
        }
    }
    void OnEnableF()
    {
        LevelController.instance.LevelUI.transform.GetChild(7).gameObject.SetActive(true);
        Invoke("Delay", 0.3f);
    }
    private void OnDisable()
    {
        // Disabling turns canClick off and cancels the pending OnEnableF and Delay calls, so
        // re-enabling runs both delays again.
        canClick = false;
        LevelController.instance.LevelUI.transform.GetChild(7).gameObject.SetActive(false);
        CancelInvoke();
    }
    void ChangeText()
    {
        if (tapToContinueText != null)
        {
            tapToContinueText.text = tapToContinue;
        }
        if (txt1 != null)
        {
            txt1.text = dialog1;
        }
        if (txt2 != null)
        {
            txt2.text = dialog2;
        }
        if (txt3 != null)
            txt3.text = dialog3;
        if (txt4 != null)
            txt4.text = dialog4;
        if (txt5 != null)
            txt5.text = dialog5;
        if (txt6 != null)
            txt6.text = dialog6;
        if (txt7 != null)
            txt7.text = dialog7;
        if (txt8 != null)
            txt8.text = dialog8;
        if (txt9 != null)
            txt9.text = dialog9;
        if (txt10 != null)
            txt10.text = dialog10;
        if (txt11 != null)
            txt11.text = dialog11;
        if (txt12 != null)
            txt12.text = dialog12;
        if (txt13 != null)
            txt13.text = dialog13;
        if (txt14 != null)
            txt14.text = dialog14;
    }
    // Update is called once per frame
    void Update()
    {
        // A tap is used only when canClick is true; otherwise the flag stays set and is acted on
        // once canClick turns true. Example: with 3 dialogs, dialog 0 shows at Start, taps move
        // index to 1 and then 2, and the third tap makes index 3, which finishes the tutorial.
        if (clickOnBackground && canClick)
        {
            clickOnBackground = false;
            index++;
            if (index < dialogs.Length)
            {
                // canClick is turned off before the next dialog runs, so taps during the 0.3 s gap
                // are held.
                canClick = false;
                Invoke("Delay", 0.3f);
                dialogs[index].Invoke();
                
            }
            else
            {
                onAllFinishedDialogs.Invoke();
                gameObject.SetActive(false);
            }
        }

        // Under a parent named "2(Clone)", zoom is forced off every frame.
        if (transform.parent.gameObject.name == "2(Clone)")
        {
            TouchController.zoomEnabled = false;
        }
    }
    void Delay()
    {
        if (tapToContinueText != null)
        {
            tapToContinueText.enabled = true;
        }
        canClick = true;
    }
    
    /// <summary>
    /// The argument is a persistent listener index from the inspector, not a dialog index.
    /// </summary>
    public void DisableListenerOnAllFinishedDialogs(int index)
    {
        onAllFinishedDialogs.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    /// <summary>
    /// Skips any remaining dialogs and finishes as if the last one had been passed.
    /// </summary>
    public void OnDisableHint()
    {
        onAllFinishedDialogs.Invoke();
        gameObject.SetActive(false);
    }
    
        
}
