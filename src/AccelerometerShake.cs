/*
 * Detects a shake gesture from either the device accelerometer or a quick left-right pointer drag,
 * and raises onShaked once per gesture. Update polls both sources every frame. The accelerometer
 * path runs only while LevelController.instance.LevelUI is active in the hierarchy, and the drag
 * path runs only while Time.timeScale is nonzero. Both paths share the done flag, which blocks
 * further triggers until the EnableAfter coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AccelerometerShake : MonoBehaviour {

    public UnityEvent onShaked;
    public float accelerationLeft;
    public float accelerationRight;
    public int shakeTimes;
    /// <summary>
    /// Seconds the tilt may stay between the two thresholds before the swing count resets. Start
    /// does not set it, so the inspector value is used.
    /// </summary>
    public float maxPauseBetween;
    public float enableAfterTime;

    /// <summary>
    /// Counts side changes. A swing counts only when it reaches the side opposite the last counted
    /// one.
    /// </summary>
    int shaked;

    bool shakedLeft;
    bool shakedRight;
    bool done;

    /// <summary>
    /// Accumulates only the frames in which the tilt lies between the thresholds.
    /// </summary>
    float time;


    //----------------------- Mouse
    public float mouseMoveTime;
    /// <summary>
    /// Pointer position from the previous held frame, so drag direction is measured frame to frame.
    /// </summary>
    Vector3 lastMousePosition;
    bool moveToLeft;
    bool moveToRight;
    int directionChanged;

    /// <summary>
    /// Band of plus or minus 150 pixels around the press height; leaving it sets stop until the
    /// next press.
    /// </summary>
    float maxY;
    float minY;

    bool stop;
    // Use this for initialization
    void Start () {
        // Start overwrites the inspector values for these four fields.
        accelerationLeft = -0.15f;
        accelerationRight = 0.15f;
        shakeTimes = 5;
        enableAfterTime = 0.0f;
    }

    // Update is called once per frame
    void Update ()
    {
        if (LevelController.instance.LevelUI.activeInHierarchy)
        {
            float x = Input.acceleration.x;

            // With the defaults, x = -0.2 counts a left swing. Staying left adds nothing, and x =
            // 0.2 then counts a right swing. Left, right, left, right, left reaches 5.
            if (accelerationLeft > x && !done)
            {
                if (!shakedLeft)
                {
                    shakedLeft = true;
                    shakedRight = false;
                    ++shaked;
                }
                // The pause timer restarts while the tilt is past a threshold, so only time spent
                // near the centre counts toward the reset.
                time = 0.0f;
            }
            else if (accelerationRight < x && !done)
            {
                if (!shakedRight)
                {
                    shakedLeft = false;
                    shakedRight = true;
                    ++shaked;
                }
                time = 0.0f;
            }
            else
            {
                time += Time.deltaTime;
                // Resetting the count leaves shakedLeft and shakedRight unchanged, so the next
                // swing to the last side does not count.
                if (time > maxPauseBetween)
                    shaked = 0;
            }

            if (shaked >= shakeTimes && !done)
            {
                done = true;
                shaked = 0;
                onShaked.Invoke();
                StartCoroutine(EnableAfter());
            }
        }

        // A new press resets the drag state. Presses while Time.timeScale is zero are ignored.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0.0f)
        {
            directionChanged = 0;

            mouseMoveTime = 0.0f;
            lastMousePosition = Input.mousePosition;
            maxY = lastMousePosition.y + 150;
            minY = lastMousePosition.y - 150;

            stop = false;
        }
        else if (Input.GetMouseButton(0) && Time.timeScale != 0.0f && !stop && Input.touchCount < 2)
        {
            mouseMoveTime += Time.deltaTime;
            Vector3 mousePos = Input.mousePosition;
            Debug.Log("____ POS Y : " + mousePos.y);
            if (mousePos.y > maxY || mousePos.y < minY)
            {
                Debug.Log("_____ STOP");
                stop = true;
            }

            // A positive value means the pointer moved left. Moves of 15 pixels or less in one
            // frame leave the direction flags unchanged.
            float direction = lastMousePosition.x - mousePos.x;
            if (direction < -15.0f)
            {
                // A reversal counts only when the opposite flag was set. For example, right, left,
                // right, left, right gives 4 reversals.
                if (moveToLeft) ++directionChanged;
                moveToLeft = false;
                moveToRight = true;
            }
            else if (direction > 15.0f)
            {
                if (moveToRight) ++directionChanged;
                moveToRight = false;
                moveToLeft = true;
            }

            // All four reversals must happen within 1.5 seconds of the press. After that, this
            // drag cannot trigger.
            if (directionChanged >= 4 && !done && mouseMoveTime <= 1.5f)
            {
                done = true;
                mouseMoveTime = 0.0f;
                directionChanged = 0;

                onShaked.Invoke();
                StartCoroutine(EnableAfter());
            }

            lastMousePosition = Input.mousePosition;
        }
    }

    /// <summary>
    /// Re-arms detection once enableAfterTime seconds have passed.
    /// </summary>
    IEnumerator EnableAfter()
    {
        yield return new WaitForSeconds(enableAfterTime);
        done = false;
    }

    /// <summary>
    /// Clears only the accelerometer swing count. done, time and the side flags are kept.
    /// </summary>
    public void Restart()
    {
        shaked = 0;
    }
}
