/*
 * Checks pressed keys against the sequence in redosled and finishes the level once the whole
 * sequence has been entered in order. A correct key advances index and plays a click or keypad
 * sound. Certain key and position pairs mark hint steps done and hide the pointer. A wrong key
 * restarts the sequence, counts the press as the first entry if it equals redosled[0], and marks
 * hint steps not done.
 */
using UnityEngine;

public class Tasteri : MonoBehaviour
{
    public GameObject pointer;
    public int[] redosled;
    public bool playDigital;


    int index = 0;
    bool hintMode;
    // Start is called before the first frame update
    void Start()
    {
        index = 0;
    }

    public void TasterPressed(int i)
    {
        if (i == redosled[index])
        {
            index++;
            if (!playDigital)
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
            else
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);


            // Specific key values at specific sequence positions map to hint steps; for example,
            // key 3 arriving as the 4th correct press marks steps 0 and 2.
            if (i == 1 && index == 8)
            {
                HintWithAssets.instance.SetStepDone(3);
                pointer.SetActive(false);
            }
            else if (i == 2 && index == 11)
            {
                HintWithAssets.instance.SetStepDone(4);
                pointer.SetActive(false);

            }
            else if (i == 3 && index == 4)
            {
                HintWithAssets.instance.SetStepDone(0);
                HintWithAssets.instance.SetStepDone(2);
                pointer.SetActive(false);
            }
            else if (i == 4 && index == 16)
            {
                HintWithAssets.instance.SetStepDone(5);
                pointer.SetActive(false);
            }

            if (index == redosled.Length)
            {
                // The achievement sound plays 0.2 s later, while FinishLevel runs at once.
                Invoke("delay", 0.2f);
                GetComponent<Level>().FinishLevel();
            }
        }
        else
        {

            // A wrong press that equals redosled[0] starts a new attempt at index 1, so the player
            // doesn't need to press it twice.
            index = 0;
            if (i == redosled[index])
            {
                index++;
            }
            if (!playDigital)
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
            else
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);

          
            HintWithAssets.instance.SetStepsNotDone(2);
            pointer.SetActive(false);
        }
    }

    public void ActivateHintMode(bool b)
    {
        hintMode = b;
    }

    /// <summary>
    /// Returns to the start of the sequence.
    /// </summary>
    public void Restart()
    {
        index = 0;
    }

    private void delay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
}
