/*
 * Adds press feedback, click sounds and small event actions to a UI Button. Under a language
 * screen, the button for the stored language shows objForActivation and is disabled. On other
 * buttons those objects work as a highlight while the pointer is held down. A button named
 * ButtonMoreRewards checks once a second whether it can be pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class onPressButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{

    public GameObject checkmark;
    public GameObject[] objForActivation;
    bool interactable;
    public UnityEvent InternetOn;
    public UnityEvent InternetOff;
    bool locked;
    bool pressed;

    public void OnPointerClick(PointerEventData pointerEventData)
    {

        // The sound depends on locked, which OnPointerDown set from the button's interactable
        // state; an interactable button plays the normal click.
        if (!gameObject.name.Equals("ButtonNO_SOUND"))
        {
            if (locked)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
            }
            else
            {
                // A non-interactable button plays the locked sound unless its sixth ancestor is
                // LanguageScreen.
                if (transform.parent.parent.parent.parent != null &&
                   transform.parent.parent.parent.parent.parent != null &&
                   transform.parent.parent.parent.parent.parent.parent != null &&
                   !transform.parent.parent.parent.parent.parent.parent.name.Equals("LanguageScreen"))
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LOCKED_ITEM);
                }
                   
            }
        }

        
    }

    public void SetButtonEventOff(int index)
    {
        GetComponent<Button>().onClick.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    void OnEnable()
    {
        // Under LanguageScreen, act is true when the parent's name equals the saved language; that
        // button shows its markers, stops being interactable and sets the field that turns off
        // press highlighting.
        if (transform.parent.parent.parent.parent != null && transform.parent.parent.parent.parent.parent != null &&
            transform.parent.parent.parent.parent.parent.parent != null &&
            transform.parent.parent.parent.parent.parent.parent.name.Equals("LanguageScreen"))
        {
            string lang = PlayerPrefs.GetString("language");
            var act = transform.parent.name.Equals(lang);
            foreach (GameObject go in objForActivation)
            {
                go.SetActive(act);
            }
         gameObject.GetComponent<Button>().interactable = !act;

            interactable = act;
        }
        else
        {
            foreach (GameObject go in objForActivation)
            {
                go.SetActive(false);
            }
        }

        // CancelInvoke drops any earlier poll, so enabling the button again does not start a
        // second one-second chain.
        if (gameObject.name == "ButtonMoreRewards")
        {
            CancelInvoke();
            CheckMoreRewards();
        }
    }

    void CheckMoreRewards()
    {
        // Polling stops once the object is inactive in the hierarchy. The button is pressable only
        // when no package has been bought, the network is reachable and a reward video is
        // available.
        if (gameObject.activeInHierarchy && gameObject.name == "ButtonMoreRewards")
        {
            if (PlayerPrefs.GetInt("package_bought") != 0 || Application.internetReachability == NetworkReachability.NotReachable)
            {
                GetComponent<Button>().interactable = false;
                Invoke("CheckMoreRewards", 1);
            }
            else
            {
                if (ValvalioHub.IsRewardVideoAvailable())
                {
                    GetComponent<Button>().interactable = true;
                    Invoke("CheckMoreRewards", 1);
                }
                else
                {
                    GetComponent<Button>().interactable = false;
                    Invoke("CheckMoreRewards", 1);
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        locked = GetComponent<Button>().interactable ? true : false;
        // The interactable field is false except on the current language button, so any other
        // interactable button is highlighted while pressed; pointer enter and exit toggle the
        // highlight while pressed stays set.
        if (!interactable && gameObject.GetComponent<Button>().interactable)
        {
            pressed = true;
            foreach (GameObject go in objForActivation)
            {
                go.SetActive(true);
            }
        }
     
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!interactable)
        {
            pressed = false;
            foreach (GameObject go in objForActivation)
            {
                go.SetActive(false);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!interactable && pressed)
        {
            foreach (GameObject go in objForActivation)
            {
                go.SetActive(true);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!interactable && pressed)
        {
            foreach (GameObject go in objForActivation)
            {
                go.SetActive(false);
            }
        }

    }

    public void TurnAssetBarOn()
    {
        LevelCanvas.instance.gameObject.SetActive(true);
    }

    public void TurnAssetBarOff()
    {
        LevelCanvas.instance.gameObject.SetActive(false);
    }

    public void AssetBarOn()
    {
        LevelCanvas.instance.TurnOn();
    }

    public void AssetBarOff()
    {
        LevelCanvas.instance.TurnOff();
    }

    public void AssetAnimOn()
    {
        LevelCanvas.instance.TurnAnimOn();
    }

    public void AssetAnimOff()
    {
        LevelCanvas.instance.TurnAnimOff();
    }

    public void CheckBuy(int cost)
    {
        // Only the check animation, restarted from its beginning, and the buy sound are played;
        // coins are compared with cost but not changed.
        if (PlayerPrefsX.GetLong("coins") >= cost && checkmark != null)
        {
            checkmark.GetComponent<Animator>().Play("check", -1, 0);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SHOP_BUY);
        }
    }

    public void CheckInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            InternetOff.Invoke();
        }
        else
        {
            InternetOn.Invoke();
        }
    }

    public void Izlaz()
    {
        Application.Quit();
    }

    public void SetDisableFalse()
    {
        TutorialLvl4Helper.disabled = false;
        BackButton.listenEscape = true;

    }

    public void pressThisButton()
    {
        // Runs the onClick listeners without pointer events, so the sounds in OnPointerClick do
        // not play.
        GetComponent<Button>().onClick.Invoke();
    }
}
