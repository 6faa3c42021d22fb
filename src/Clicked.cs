/*
 * Counts clicks that follow a fixed left/right button pattern and finishes the parent Level when
 * the pattern is done. The counter is static, so both buttons share it.
 */
using UnityEngine;

public class Clicked : MonoBehaviour {

    private static int counter = 0;

    /// <summary>
    /// The checks run one after another without else, but each step needs a different counter value
    /// or button, so one click advances at most one step. The accepted order is Left, Right, Right,
    /// Right, Left, Right, Left, Left, Right. A wrong button leaves the counter unchanged.
    /// </summary>
    public void ClickGame() {
        if (counter == 0 && gameObject.name == "ButtonLeft") {
            counter++;
        }
        if (counter >= 1 && counter <= 3 && gameObject.name == "ButtonRight")
        {
            counter++;
        }
        if (counter == 4 && gameObject.name == "ButtonLeft") {
            counter++;
        }
        if (counter == 5 && gameObject.name == "ButtonRight")
        {
            counter++;
        } 
        if (counter >= 6 && counter < 8 && gameObject.name == "ButtonLeft") {
            counter++;
        }
        if (counter == 8 && gameObject.name == "ButtonRight")
        {
            counter++;
        }

        // Nothing here resets the counter, so once it reaches 9, every later click on either
        // button calls FinishLevel again.
        if (counter == 9) {
            gameObject.transform.parent.GetComponent<Level>().FinishLevel();
        }
    }

}
