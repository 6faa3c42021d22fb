/*
 * Models a two-way button that finishes the parent Level once both PressDown and PressUp have
 * happened. The two presses are tracked in static flags that Start resets. Each press restarts the
 * optional Spine animation at 1.5x speed, moves and squashes the first child to show the pressed
 * side, and plays the keypad sound. With alignUP set, Start moves the button near the top of the
 * screen, capped at maxUp, and limits how high two balloon objects may move.
 */
using UnityEngine;

public class Taster : MonoBehaviour
{
    public static int counter;
    public bool alignUP;
    public float maxUp; //provera da se ne stavi iznad pozicije spijuna u ovoj igrici
    public GameObject balonVoda;
    public GameObject balonHelijum;
    public SpineHelper sh;
    public static bool pressedDown, pressedUp;

    // Start is called before the first frame update
    void Start()
    {
        pressedDown = false;
        pressedUp = false;
        counter = 0;
        if (alignUP)
        {
            // Screen height × 0.985 picks a point 1.5% below the top edge. The depth places it on
            // the button's Z plane, and X is kept from the current position.
            Vector3 touchToWorld = LevelController.instance.TouchCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.985f, this.transform.position.z - LevelController.instance.TouchCamera.transform.position.z));
            touchToWorld.x = transform.position.x;
            if (touchToWorld.y > maxUp)
            {
                touchToWorld.y = maxUp;
            }
            transform.position = touchToWorld;

            // Converts the button's new position into the balloons' parent space and takes 90% of
            // its Y; for example, a local Y of 4.0 gives maxY 3.6.
            float position = balonVoda.transform.parent.InverseTransformPoint(this.transform.position).y * 0.9f;
            balonVoda.GetComponent<FieldOfMove>().maxY = position;
            balonHelijum.GetComponent<FieldOfMove>().maxY = position;
        }
    }

    public void PressDown()
    {
        if(sh != null)
        {
            sh.StartFromFrame(0f);
            sh.SetTimeScale(1.5f);
        }
        
        // The child's offset differs between PressDown and PressUp, while the squashed scale is
        // the same.
        transform.GetChild(0).transform.localPosition = new Vector3(0.09f, 0.077f, 0f);
		transform.GetChild(0).transform.localScale = new Vector3(1f, 0.4625f, 1f);
        pressedDown = true;
        // Because the flags are static, the two presses can come from different Taster instances.
        CheckCorrect();
		// The sound plays after CheckCorrect, so it still sounds on the press that finishes the
		// level.
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);
	}

    public void PressUp()
    {
        if (sh != null)
        {
            sh.StartFromFrame(0f);
            sh.SetTimeScale(1.5f);
        }

        transform.GetChild(0).transform.localPosition = new Vector3(0.16f, -0.112f, 0f);
        transform.GetChild(0).transform.localScale = new Vector3(1f, 0.4625f, 1f);
        pressedUp = true;
        CheckCorrect();
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STEAMPUNK_KEYPAD_BUTTON);
	}

    void CheckCorrect()
    {
        if (pressedUp && pressedDown)
        {
            transform.parent.GetComponent<Level>().FinishLevel();
        }
    }
}
