/*
 * Spins a prize wheel animation and pays out where it stops. SpinTheWheel restarts the animation
 * at full speed. Stop starts a slowdown, during which trigger contacts tagged pair record the last
 * field touched. Once the Animator speed reaches zero, Update disables both buttons, starts the
 * free-spin Timer, pays the reward for the recorded field and, after delay seconds, raises
 * onSpiningEnd.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpinWheel : MonoBehaviour {

    public UnityEvent onSpiningEnd;
    public Button startBtn;
    public Button stopBtn;
    public GameObject Timer;

    private bool stopSpining;
    public float delay;

    private GameObject lastField;

    // Update is called once per frame
    void Update () {
        if (stopSpining)
        {
            // Speed drops by 0.01 per frame, so from speed 1 the wheel stops after about 100
            // frames, which takes less time at higher frame rates.
            GetComponent<Animator>().speed -= 0.01f; 
            if (GetComponent<Animator>().speed <= 0)
            {
                startBtn.enabled = false;
                stopBtn.enabled = false;
                Timer.GetComponent<Timer>().StartCounting();
                GetComponent<Animator>().speed = 0;
                stopSpining = false;

                // lastField is set only by triggers that fire while slowing down; if none has
                // fired, no reward is given.
                TakeReward(lastField != null ? lastField.name : string.Empty);

                StartCoroutine(TurnOff());
            }
        }
    }

    /// <summary>
    /// Matches exact object names: polje pays 40, (1) pays 50, (2) pays 60, (3) pays 50 and (4)
    /// pays 500; (5) to (7), other names and the empty string pay nothing.
    /// </summary>
    public static void TakeReward(string objName)
    {
        switch (objName)
        {
            case "polje":
                PlayerPrefsController.instance.CoinsPlus(40);
                break;
            case "polje (1)":
                PlayerPrefsController.instance.CoinsPlus(50);
                break;

            case "polje (2)":
                PlayerPrefsController.instance.CoinsPlus(60);
                break;
            case "polje (3)":
                PlayerPrefsController.instance.CoinsPlus(50);
                break;
            case "polje (4)":
                PlayerPrefsController.instance.CoinsPlus(500);
                break;
            case "polje (5)":
                break;
            case "polje (6)":
                break;
            case "polje (7)":
                break;
            default:
                break;
        }       
    }
    IEnumerator TurnOff()
    {
        yield return new WaitForSeconds(delay);
        onSpiningEnd.Invoke();
    }

    public void SpinTheWheel()
    {
        GetComponent<Animator>().Play("spinWheel");
        GetComponent<Animator>().speed = 1;
    }

    public void Stop()
    {
        // Cleared so that a field recorded during an earlier spin cannot be paid again.
        lastField = null;
        stopSpining = true;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (stopSpining)
        {
            if (col.tag == "pair")
            {
                lastField = col.gameObject;
            }
        }
    }
}
