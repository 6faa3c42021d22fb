/*
 * Flips the calendar between its front and back sprites on each call. canSwitch records whether
 * the back is showing. Every flip fades out the visible side, activates the other and disables
 * ZoomAnimation and input, and CalendarDelay restores both one second later. The first flip to the
 * back also marks hint steps 12 and 13 and deactivates close listener 8.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Kalendar : MonoBehaviour
{
    public GameObject CalendarFront;
    public GameObject CalendarBack;
    bool canSwitch = false;
    bool once = false;
    public void SwitchCalendar()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PAPER);
        if (!canSwitch)
        {
            transform.parent.GetComponent<ZoomAnimation>().enabled = false;
            CalendarBack.SetActive(true);
            CalendarFront.GetComponent<FadeInSpriteBetter>().FadeOut();
            TouchController.interactable = false;
            Invoke("CalendarDelay", 1f);
            if (!once)
            {
                transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(8);
                HintWithAssets.instance.SetStepDone(12);
                HintWithAssets.instance.SetStepDone(13);
                once = true;
            }
            canSwitch = true;
        }
        else
        {
            transform.parent.GetComponent<ZoomAnimation>().enabled = false;
            CalendarFront.SetActive(true);
            CalendarBack.GetComponent<FadeInSpriteBetter>().FadeOut();
            TouchController.interactable = false;
            Invoke("CalendarDelay", 1f);

            canSwitch = false;
        }
    }

    /// <summary>
    /// Also refreshes ZoomAnimation's fade-out sprites, since the visible side has changed.
    /// </summary>
    void CalendarDelay()
    {
        TouchController.interactable = true;
        transform.parent.GetComponent<ZoomAnimation>().enabled = true;
        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

    }

}
