/*
 * Provides small public methods that drive UI and scene objects. It raises its own enable and
 * disable events, with an optional one-time skip of the enable event. After any position setter,
 * it follows the destination transform every frame. It also pauses and resumes game time, toggles
 * tutorial, zoom and camera state, and adjusts texts and buttons from PlayerPrefs and
 * CommunicationController values. All position setters write the shared destination field, which
 * Update keeps applying until it is replaced.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OnEnableOnDisable : MonoBehaviour
{

    public UnityEngine.Events.UnityEvent onEnableEvent;
    public UnityEngine.Events.UnityEvent onDisableEvent;

    bool once1;
    bool once2;


    public bool disableOnce;

    Transform destination;
    bool once;
    bool turnOffTutorial = false;
    string current;

    public static OnEnableOnDisable restorePurchase;

    /// <summary>
    /// DisableOnce suppresses only the next onEnableEvent; the flag is cleared on every enable
    /// either way.
    /// </summary>
    private void OnEnable()
    {
        if (!disableOnce)
        {
            onEnableEvent.Invoke();
        }
        disableOnce = false;
    }

    private void OnDisable()
    {
        onDisableEvent.Invoke();
    }

    public void DisableOnce()
    {
        disableOnce = true;
    }

    /// <summary>
    /// Acts only when a HintWithAssets instance exists. If tutorial is set and this level's entry
    /// in the "points" array is -1, the two named levels run doAtTheStart. The third named level
    /// does nothing once its first step is done, and all other levels play the hint. Otherwise
    /// doAtTheStart runs for every level except "2(Clone)".
    /// </summary>
    public void CheckTutorial()
    {
        if (HintWithAssets.instance != null && HintWithAssets.instance.tutorial && PlayerPrefsX.GetIntArray("points")[HintWithAssets.instance.gameObject.GetComponent<Level>().id] == -1)
        {
            Debug.Log("CheckTutorial");
            if (HintWithAssets.instance.gameObject.name == "2(Clone)" || HintWithAssets.instance.gameObject.name == "63(Clone)")
            {
                Debug.Log("CheckTutorial");
                HintWithAssets.instance.doAtTheStart.Invoke();
            }
            else
            {
                Debug.Log("CheckTutorial");
                if (HintWithAssets.instance.gameObject.name == "3(Clone)" && HintWithAssets.instance.stepsDone.Length > 0 && HintWithAssets.instance.stepsDone[0])
                {
                    Debug.Log("CheckTutorial");
                }
                else
                {
                    Debug.Log("CheckTutorial");
                    HintWithAssets.instance.PlayHint();
                }
            }
        }
        else if (HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name != "2(Clone)")
        {
            HintWithAssets.instance.doAtTheStart.Invoke();
        }
    }

    /// <summary>
    /// Runs every frame so the object keeps following its destination even when that transform
    /// moves.
    /// </summary>
    private void Update()
    {
        RefreshPosition();

    }

    public void ActivateListenerOnEnable(int index)
    {
        onEnableEvent.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
    }

    public void DeactivateListenerOnEnable(int index)
    {
        onEnableEvent.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.Off);
    }


    /// <summary>
    /// Searches the scene by name; when nothing is found, position, active state and destination
    /// stay unchanged.
    /// </summary>
    public void SetPositionByName(string name)
    {
        GameObject pos = GameObject.Find(name);
        if (pos != null)
        {
            transform.position = pos.transform.position;
            gameObject.SetActive(true);
            destination = pos.transform;
        }
    }

    public void SetPosition(Transform position)
    {

        // once is set by SetPositionOneSound, and after that SetPosition skips the delayed sound
        // call.
        if (!once)
        {
            Invoke("delaySound", 0.2f);
        }
        // Toggling active state fires OnDisable and OnEnable, so onDisableEvent and onEnableEvent
        // run again around the move.
        gameObject.SetActive(false);
        transform.position = position.position;
        gameObject.SetActive(true);
        destination = position;
    }

    public void SetPositionOneSound(Transform position)
    {
        Invoke("delaySound", 0.2f);

        once = true;
        gameObject.SetActive(false);
        transform.position = position.position;
        gameObject.SetActive(true);
        destination = position;
    }

    public void SetPositionLastOne(Transform position)
    {
        Invoke("delaySound", 0.2f);

        gameObject.SetActive(false);
        transform.position = position.position;
        gameObject.SetActive(true);
        destination = position;
    }

    private void delaySound()
    {
    }

    /// <summary>
    /// Hides the first child's sprite, then after the delay shows it again and starts following the
    /// target. These delayed setters differ only in their delay.
    /// </summary>
    public void SetPositionDelay(Transform position)
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(SetPos(position, 1f));
    }

    public void SetPositionDelay22(Transform position)
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(SetPos(position, 0.25f));
    }
    public void SetPositionDelay36(Transform position)
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(SetPos(position, 2.3f));
    }

    public void SetPositionDelay16(Transform position)
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(SetPos(position, 4f));
    }

    public void SetPositionDelay29(Transform position)
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(SetPos(position, 4f));
    }

    /// <summary>
    /// Works like the delayed setters but targets the parent Level's toNextLvl after f seconds.
    /// </summary>
    public void PositionOnNextLevelDeley(float f)
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(SetPos(transform.parent.GetComponent<Level>().toNextLvl.transform, f));
    }

    IEnumerator SetPos(Transform position, float delay)
    {
        yield return new WaitForSeconds(delay);
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
        transform.position = position.position;
        destination = position;
    }

    public void RefreshPosition()
    {
        if (destination != null)
        {
            transform.position = destination.position;
        }
    }

    /// <summary>
    /// After the delay, timeScale 0 freezes scaled time; the wait itself is measured in scaled
    /// seconds.
    /// </summary>
    public void StopTime(float after)
    {
        StartCoroutine(StopTimeDeley(after));
    }

    public void StartTime()
    {
        // StopAllCoroutines also cancels a pending freeze and any pending delayed SetPos, so
        // neither can act after time is restored.
        StopAllCoroutines();
        Time.timeScale = 1f;
    }

    IEnumerator StopTimeDeley(float after)
    {
        yield return new WaitForSeconds(after);

        Time.timeScale = 0f;
    }

    /// <summary>
    /// Switches both the camera's GameObject and its Camera component.
    /// </summary>
    public void EnableLevelCamera(bool b)
    {
        if (Level.levelCamera != null)
        {
            Level.levelCamera.gameObject.SetActive(b);
            Level.levelCamera.enabled = b;
        }
    }

    public void SetShopToDefault()
    {
    }

    public void SetCreditsToDefault()
    {
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    /// <summary>
    /// turnOffTutorial records that this object hid the tutorial, so TurnOnTutorial only shows one
    /// that this object hid itself.
    /// </summary>
    public void TurnOffTutorial()
    {
        if (Tutorial.instance != null && Tutorial.instance.gameObject.activeInHierarchy)
        {
            turnOffTutorial = true;
            Tutorial.instance.gameObject.SetActive(false);
        }
    }

    public void TurnOnTutorial()
    {
        if (turnOffTutorial)
        {
            turnOffTutorial = false;
            if (Tutorial.instance != null && Tutorial.instance.gameObject != null)
                Tutorial.instance.gameObject.SetActive(true);
        }
    }

    public void CheckLevel()
    {
        Invoke("delay", 0.5f);
    }

    /// <summary>
    /// Zoom is enabled only while the arrow helper's timer runs, the door is closed, and no hint or
    /// tutorial is active or no hint object exists.
    /// </summary>
    void delay()
    {
        if (ArrowToHelp.instance != null && ArrowToHelp.instance.startTimer && !Level.doorOpened)
        {
            if (HintWithAssets.instance == null || (!HintWithAssets.instance.playHint && !HintWithAssets.instance.tutorial))
                TouchController.instance.SetZoomEnabled(true);
        }
    }

    public void NoInternetShop()
    {
        transform.position = new Vector3(-2.185f, transform.position.y, transform.position.z);
    }
    public void RateGameCheck()
    {
       
    }

    /// <summary>
    /// On pause while the rate screen is waiting, it sets and reactivates the current level, hides
    /// the rate screen and clears the wait flag.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            
            if (gameObject.name == "RateScreen" && CommunicationController.communicationController.waitRateGame)
            {
                PlayerPrefsController.instance.SetLevel();
                PlayerPrefsController.instance.currentLevel.gameObject.SetActive(true);
                gameObject.SetActive(false);
                CommunicationController.communicationController.waitRateGame = false;
            }

        }
    }

    /// <summary>
    /// OnDisableFrom swaps to toOpen only when the value recorded here is "FreeHint", then
    /// overwrites it so the swap happens once.
    /// </summary>
    public void FromWhere(string where)
    {
        gameObject.SetActive(true);
        current = where;
    }

    public void OnDisableFrom(GameObject toOpen)
    {
        if (current == "FreeHint")
        {
            toOpen.SetActive(true);
            gameObject.SetActive(false);
            current = "asdasd";
        }
    }

    public void SetAsHintsLeft()
    {
        GetComponent<Text>().text = PlayerPrefs.GetInt("hintsLeft").ToString();
    }

    public void ShowSpinnerTimeText()
    {
        GetComponent<Text>().enabled = CommunicationController.showSpinnerTimerText;

    }

    /// <summary>
    /// Does nothing when reward is null. An unrecognised reward keeps the existing tag, but the
    /// component is still enabled.
    /// </summary>
    public void CheckFreeHintDialogHeaderText()
    {
        if (CommunicationController.reward != null)
        {
            LocalizedText temp = GetComponent<LocalizedText>();
            if (CommunicationController.reward.Equals("free_hint"))
            {
                temp.xmlTag = "freeHintBtnText";
            }
            else if (CommunicationController.reward.Equals("double_coins"))
            {
                temp.xmlTag = "doubleCoins";
            }
            else if (CommunicationController.reward.Equals("200_coins"))
            {
                temp.xmlTag = "freeCoins";
            }
            temp.enabled = true;
        }

    }

    public void SetUnderline()
    {
        restorePurchase = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts only when "package_bought" is non-zero; after the short delay it clicks this object's
    /// Button through its onClick event.
    /// </summary>
    public void CloseSpinnerForNoAdsMode()
    {
        if (PlayerPrefs.GetInt("package_bought") != 0)
        {
            Invoke("CloseSpinnerForNoAdsModeDeley", 0.02f);
        }
    }

    void CloseSpinnerForNoAdsModeDeley()
    {
        GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// The object stays active only if "package_bought" is not 1 and noAdsMode is off.
    /// </summary>
    public void TurnOfForNoAdsMode()
    {
        gameObject.SetActive(!(PlayerPrefs.GetInt("package_bought") == 1) && !CommunicationController.noAdsMode);
    }

    /// <summary>
    /// x 0 is the left edge, and y 0.5 is the vertical middle.
    /// </summary>
    public void ScrollMaxLeft()
    {
        GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0.5f);
    }
}
