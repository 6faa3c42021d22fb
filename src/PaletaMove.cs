/*
 * Lets the player drag this object left and right at a fixed height, with the range narrowed
 * around a motor object whenever that motor sits low in the scene. Press stores the cursor's world
 * point so Drag can apply deltas. Hint step 7 tracks whether the object is outside the band
 * between x -1 and 1.85. During hint playback, getting outside that band locks the object in
 * place, and SetHintDone does the same.
 */
using UnityEngine;

public class PaletaMove : MonoBehaviour {

    /// <summary>
    /// Horizontal limits, reset to these defaults in Drag unless the motor is below y -1.4 on that
    /// side.
    /// </summary>
    float rightClamp = 4f;
    float leftClamp = -3f;

    Vector3 oldPosition;

    public GameObject motor;
    public GameObject pointerDrag;

    bool hint = false;

    /// <summary>
    /// Once set, nothing in this class clears it, so the object stays where it was locked.
    /// </summary>
    bool blockMovement = false;

    public void Press()
    {
        var v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(v3);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODEN_BOX);
    }

    public void Drag()
    {
        if(!blockMovement)
        {
            // Dragging is refused while the motor is low and within 0.8 units either side of this
            // object's x.
            if (motor.transform.position.y < -1.4 && motor.transform.position.x < transform.position.x + .8f && motor.transform.position.x > transform.position.x - .8f)
            {
                Debug.Log("Motor na paleti");
                return;
            }

            var v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);

            Vector3 pos = Camera.main.ScreenToWorldPoint(v3);
            Vector3 move = pos - oldPosition;

            move.z = 0f;
            transform.position += move;

            oldPosition = pos;

            // Both checks pin y to -2.68, so the object only moves horizontally.
            if (transform.position.y > -2.68f)
            {
                var newPos = transform.position;
                newPos.y = -2.68f;
                transform.position = newPos;
            }

            if (transform.position.y < -2.68f)
            {
                var newPos = transform.position;
                newPos.y = -2.68f;
                transform.position = newPos;
            }

            if (transform.position.x < leftClamp)
            {
                var newPos = transform.position;
                newPos.x = leftClamp;
                transform.position = newPos;
            }
            if (transform.position.x > rightClamp)
            {
                var newPos = transform.position;
                newPos.x = rightClamp;
                transform.position = newPos;
            }

            Debug.Log(transform.position.x);
            // Outside the band from -1 to 1.85 the step is done; moving back inside marks it not
            // done again while movement is still unlocked.
            if (transform.position.x < -1f || transform.position.x > 1.850f)
            {
                if(HintWithAssets.instance.playHint)
                {
                    hint = false;
                    blockMovement = true;
                }
                if (!HintWithAssets.instance.stepsDone[7])
                {
                    HintWithAssets.instance.SetStepDone(7);

                    Debug.Log("Done!");
                    pointerDrag.SetActive(false);

                }
            }
            else
            {
                if (HintWithAssets.instance.stepsDone[7])
                {
                    Debug.Log("Not Done!");
                    HintWithAssets.instance.SetStepNotDone(7);
                }
            }

            // New clamps keep a 1.5 unit gap to a low motor and take effect from the next Drag
            // call; a motor at x 2 to the right of the object gives rightClamp 0.5.
            if (motor.transform.position.y < -1.4f && motor.transform.position.x < transform.position.x)
            {
                leftClamp = motor.transform.position.x + 1.5f;
            }
            else
            {
                leftClamp = -3f;
            }

            if (motor.transform.position.y < -1.4f && motor.transform.position.x > transform.position.x)
            {
                rightClamp = motor.transform.position.x - 1.5f;
            }
            else
            {
                rightClamp = 4f;
            }
        }
    }

    /// <summary>
    /// Applies the same band test outside Drag, so a hint started when the object is already
    /// outside the band completes and locks it at once.
    /// </summary>
    public void SetHintDone()
    {
        if (transform.position.x < -1f || transform.position.x > 1.850f)
        {
            HintWithAssets.instance.SetStepDone(7);
            pointerDrag.SetActive(false);
            hint = false;
            blockMovement = true;
        }
    }


    public void SetPaletaHint()
    {
        hint = true;
    }
}
