/*
 * Runs a lock-pin timing game. Update slides the current pin back and forth between a pair of
 * points, and each Click tests whether that pin's trigger holds an object. A hit moves on to the
 * next pin, gives it a new pair of points and a higher speed, and marks a hint step. A miss resets
 * every pin and restarts the hint. After the fourth hit, FinishDelay freezes the game, turns off
 * colliders and swaps the lock for the box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Katanac : MonoBehaviour
{
    public UnityEvent onRestartHint;
    public UnityEvent onRestartSound;
    public UnityEvent onFinish;

    public float defaultSpeed;
    public float speed;
    public Transform[] positions;
    /// <summary>
    /// Index into positions; pin N uses the pair 2N and 2N+1.
    /// </summary>
    public int posNumber;

    public GameObject[] pins;
    public int currentPin;
    /// <summary>
    /// Set by FinishDelay to halt all pin motion.
    /// </summary>
    bool stop;


    public Animator anim;

    public GameObject kutija;
    public BackgroundController bc;

    // Update is called once per frame
    void Update()
    {
        if (!stop)
        {
            // MoveTowards stops exactly on the target, so the equality test below fires on
            // arrival.
            pins[currentPin].transform.position = Vector3.MoveTowards(pins[currentPin].transform.position, positions[posNumber].position, speed * Time.deltaTime);

            if (pins[currentPin].transform.position == positions[posNumber].position)
            {
                // Switches to the partner point of the pair (0 and 1, 2 and 3, 4 and 5, 6 and 7),
                // which makes the pin oscillate.
                switch (posNumber)
                {
                    case 0:
                        posNumber = 1;
                        break;
                    case 1:
                        posNumber = 0;
                        break;
                    case 2:
                        posNumber = 3;
                        break;
                    case 3:
                        posNumber = 2;
                        break;
                    case 4:
                        posNumber = 5;
                        break;
                    case 5:
                        posNumber = 4;
                        break;
                    case 6:
                        posNumber = 7;
                        break;
                    case 7:
                        posNumber = 6;
                        break;

                }
            }
        }


    }

    bool move;
    public void Click()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        // Every click freezes the pin. Only the hit cases for pins 1 to 3 and the speedDelay on
        // the miss path set it moving again.
        speed = 0;
        if (pins[currentPin].GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            currentPin++;

            switch (currentPin)
            {
                case 1://PRVI PIN
                    // HintWithAssets is looked up three parents above, so this hierarchy depth is
                    // required. Steps 3 to 6 correspond to hits on pins 1 to 4.
                    transform.parent.parent.parent.GetComponent<HintWithAssets>().SetStepDone(3);
                    posNumber = 2;
                    // Each pin runs 0.5 faster than the last: with defaultSpeed 2, the second pin
                    // moves at 2.5, the third at 3 and the fourth at 3.5.
                    speed = defaultSpeed + 0.5f;

                    break;
                case 2://DRUGI PIN
                    transform.parent.parent.parent.GetComponent<HintWithAssets>().SetStepDone(4);
                    posNumber = 4;
                    speed = defaultSpeed + 1f;
                    break;
                case 3://TRECI PIN
                    transform.parent.parent.parent.GetComponent<HintWithAssets>().SetStepDone(5);
                    posNumber = 6;
                    speed = defaultSpeed + 1.5f;
                    break;
                case 4://CETVRTI PIN
                    transform.parent.parent.parent.GetComponent<HintWithAssets>().SetStepDone(6);
                    // The coroutine runs up to its first wait immediately, so stop is already set
                    // before the next Update would index pins with currentPin 4.
                    StartCoroutine(FinishDelay());
                    break;




            }
        }
        else
        {
            currentPin = 0;
            posNumber = 0;

            foreach (var pin in pins)
            {
                pin.GetComponent<OnTriggerEnterEvent>().otherObj = null;
                var pos = pin.transform.localPosition;
                // Local y -2.36 is the reset height for every pin, and Restart uses the same
                // value.
                pos.y = -2.36f;
                pin.transform.localPosition = pos;
            }

            onRestartHint.Invoke();
            // Movement resumes 0.5 seconds after the reset.
            Invoke("speedDelay", 0.5f);
            onRestartSound.Invoke();
        }
    }

    void speedDelay()
    {
        speed = defaultSpeed;
    }

    public void TurnPinsOn()
    {
        speed = 0;

        // The pins stay still for 1.25 seconds, then TurnOn restores defaultSpeed.
        Invoke("TurnOn", 1.25f);
    }

    void TurnOn()
    {
        speed = defaultSpeed;
    }

    public void TurnPinsOff()
    {
        speed = 0;
    }

    public void OpenGameObjectDelay()
    {
        Invoke("Open", 0.5f);
    }

    void Open()
    {
        bc.OpenObject(transform.parent.transform.parent.gameObject);
    }

    /// <summary>
    /// Does the same reset as a missed click, but without the speed pause or the restart sound.
    /// </summary>
    public void Restart()
    {
        currentPin = 0;
        posNumber = 0;

        foreach (var pin in pins)
        {
            pin.GetComponent<OnTriggerEnterEvent>().otherObj = null;
            var pos = pin.transform.localPosition;
            pos.y = -2.36f;
            pin.transform.localPosition = pos;
        }

        onRestartHint.Invoke();
    }

    IEnumerator FinishDelay()
    {
        // Colliders on the background, on the grandparent, on each pin and on this object are
        // turned off before onFinish fires.
        bc.gameObject.GetComponent<BoxCollider>().enabled = false;
        Destroy(transform.parent.transform.parent.gameObject.GetComponent<BoxCollider>());
        stop = true;
        foreach (var pin in pins)
        {
            pin.GetComponent<BoxCollider>().enabled = false;
        }
        GetComponent<BoxCollider>().enabled = false;
        onFinish.Invoke();

        yield return new WaitForSeconds(1.5f);

        anim.SetBool("Front",false);

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);

        yield return new WaitForSeconds(0.9f);

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OPENED_TIN);

        kutija.SetActive(true);
        // The grandparent is hidden only after the box is shown.
        transform.parent.transform.parent.gameObject.SetActive(false);


    }

    public void SetSpeed(float amount)
    {
        speed = amount;
        defaultSpeed = amount;
    }
    public void SetOnlySpeed(float amount)
    {
        // defaultSpeed becomes 4 whatever the argument, so later resets return to 4, while the
        // current speed takes the given amount.
        defaultSpeed = 4;
        speed = amount;
    }
}
