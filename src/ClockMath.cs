/*
 * Drives a clock face from the system clock. Each frame the second, minute and hour arms are
 * rotated from DateTime.Now. A tick sound starts whenever the second arm's rotation has changed
 * since the last sample. Start sets the arms once and stops any tick left playing, and checkSecond
 * also stops the tick while the game is paused or a loading-screen child is shown.
 */
using UnityEngine;

public class ClockMath : MonoBehaviour
{
    public GameObject secondArm;
    public GameObject minuteArm;
    public GameObject hourArm;
    /// <summary>
    /// Z component of the second arm's quaternion, sampled before this frame's rotation is applied.
    /// </summary>
    public float asd;
    /// <summary>
    /// Last sample of asd; checkSecond compares the two to detect that the second arm has moved.
    /// </summary>
    public float old;

    /// <summary>
    /// Extra offset in degrees subtracted from the hour angle, growing by 6 for each 12-minute
    /// band; minute 30 gives 12.
    /// </summary>
    private int hourMark;

    void Start()
    {
        if (System.DateTime.Now.Minute >= 0 && System.DateTime.Now.Minute < 12)
        {
            hourMark = 0;
        }
        else if (System.DateTime.Now.Minute >= 12 && System.DateTime.Now.Minute < 24)
        {
            hourMark = 6;
        }
        else if (System.DateTime.Now.Minute >= 24 && System.DateTime.Now.Minute < 36)
        {
            hourMark = 12;
        }
        else if (System.DateTime.Now.Minute >= 36 && System.DateTime.Now.Minute < 48)
        {
            hourMark = 18;
        }
        else if (System.DateTime.Now.Minute >= 48 && System.DateTime.Now.Minute <= 60)
        {
            hourMark = 24;
        }

        else if (System.DateTime.Now.Minute == 60)
        {
            hourMark = 30;
        }

        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ART_CLOCK);

        // The angles are negative so the arms turn clockwise; second 15 gives -(15/60)*360 = -90
        // degrees.
        secondArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Second / 60.0f) * 360);
        minuteArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Minute / 60.0f) * 360);

        // The 24-hour value past 12 adds one full turn, so hours 15 and 3 point the same way. At
        // 3:30 the angle is -90 + 122 - 12 = 20 degrees.
        hourArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Hour / 12.0f) * 360 + 122 - hourMark);
    }

    void Update()
    {
        if (System.DateTime.Now.Minute >= 0 && System.DateTime.Now.Minute < 12)
        {
            hourMark = 0;
        }
        else if (System.DateTime.Now.Minute >= 12 && System.DateTime.Now.Minute < 24)
        {
            hourMark = 6;
        }
        else if (System.DateTime.Now.Minute >= 24 && System.DateTime.Now.Minute < 36)
        {
            hourMark = 12;
        }
        else if (System.DateTime.Now.Minute >= 36 && System.DateTime.Now.Minute < 48)
        {
            hourMark = 18;
        }
        else if (System.DateTime.Now.Minute >= 48 && System.DateTime.Now.Minute <= 60)
        {
            hourMark = 24;
        }

        else if (System.DateTime.Now.Minute == 60)
        {
            hourMark = 30;

        }

        // Read before the arms are set below, so it holds the previous frame's rotation.
        asd = secondArm.transform.localRotation.z;

        checkSecond();
        secondArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Second / 60.0f) * 360);
        minuteArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Minute / 60.0f) * 360);

        hourArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Hour / 12.0f) * 360 + 122 - hourMark);
    }

    private void checkSecond()
    {  
        // True once per second step. The tick is played only when GameSounds entry 77 is not
        // already playing.
        if(old != asd)
        {
            old = asd;

            if(!SoundsController.soundsController.GameSounds[77].Clip.isPlaying)
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ART_CLOCK);
        }

        // A timeScale of 0 silences the tick even though the arms keep following real time.
        if(Time.timeScale == 0)
        {
            SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ART_CLOCK);
        }

        // The tick is also stopped while the fourth child of the loading screen is active.
        if (LoadingScreenHelper.instance.gameObject.transform.GetChild(3).gameObject.activeSelf && (SoundsController.soundsController.GameSounds[77].Clip.isPlaying))
        {
            SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ART_CLOCK);
        }
    }
}
