/*
 * Checks a nine-slot number puzzle. Each otee slot points through otherObj at the tile in it, and
 * each tile's sprite name is read as an integer. The puzzle is solved when three four-slot lines
 * all sum to 20. ThreeLineCheck fires onSwitch and schedules Check; it also sets checking, which
 * stops Update from toggling tile colliders. On success the board is locked and LevelFinishA ends
 * the level. Start caches the home positions of colliders 9–17 so Restart can put them back and
 * rebuild the slot–tile pairing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ThreeLineCalculate : MonoBehaviour
{

    /// <summary>
    /// Fired at the start of every check; DeactivateListener and ActivateListener switch single
    /// persistent listeners by their index in this event's persistent list.
    /// </summary>
    public UnityEvent onSwitch;

    public OnTriggerEnterEvent[] otee;
    public BoxCollider[] colliders;

    public Animator Matematika;
    public GameObject level;
    public GameObject tabla;

    public bool boxcolider;
    /// <summary>
    /// True from ThreeLineCheck until a Check fails; it stays true after a solve, so Update no
    /// longer re-enables any collider.
    /// </summary>
    bool checking;
    /// <summary>
    /// Sums of the three lines from the most recent Check that recomputed them.
    /// </summary>
    public int line1, line2, line3;

    public OnEnableCloud oec;

    /// <summary>
    /// Home local positions of colliders 9–17, filled by Start and read by Restart, so it needs at
    /// least nine entries.
    /// </summary>
    public Vector3[] pos;

    public bool hintPlaying;


    /// <summary>
    /// colliders needs at least 18 entries here, since index 17 is read.
    /// </summary>
    void Start()
    {
        pos[0] = colliders[9].gameObject.transform.localPosition;
        pos[1] = colliders[10].gameObject.transform.localPosition;
        pos[2] = colliders[11].gameObject.transform.localPosition;
        pos[3] = colliders[12].gameObject.transform.localPosition;
        pos[4] = colliders[13].gameObject.transform.localPosition;
        pos[5] = colliders[14].gameObject.transform.localPosition;
        pos[6] = colliders[15].gameObject.transform.localPosition;
        pos[7] = colliders[16].gameObject.transform.localPosition;
        pos[8] = colliders[17].gameObject.transform.localPosition;
    }

    public void HintSet(bool state)
    {
        hintPlaying = state;
    }

    public void DeactivateListener(int index)
    {
        onSwitch.SetPersistentListenerState(index, UnityEventCallState.Off);
    }
    public void ActivateListener(int index)
    {
        onSwitch.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

    /// <summary>
    /// Enables or disables every tile collider each frame. While a check runs, or a hint plays with
    /// boxcolider set, they are left as they are; they are forced off while the Matematika animator
    /// is not showing "Front".
    /// </summary>
    void Update()
    {
        if (boxcolider == true && checking == false && hintPlaying == false)
        {
            foreach (BoxCollider b in colliders)
            {
                b.enabled = true;
            }
        }
        else if (boxcolider == false && checking == false)
        {
            // The board collider is turned back on only while oec.fading is false.
            if (oec.fading == false)
            {
                tabla.GetComponent<BoxCollider>().enabled = true;
            }
            foreach (BoxCollider b in colliders)
            {
                b.enabled = false;
            }
        }

        // Runs after the branches above, so in any frame where Front is false it overrides the
        // enabling they did.
        if (Matematika != null)
        {
            if (!(Matematika.GetBool("Front")))
            {
                foreach (BoxCollider b in colliders)
                {
                    b.enabled = false;
                }
            }
        }
    }

    public void ThreeLineCheck()
    {
        checking = true;
        // Check runs 0.04 s later rather than in this frame, and Invoke finds it by name, so
        // renaming Check breaks this call.
        onSwitch.Invoke();

        Invoke("Check", 0.04f);
    }

    void Check()
    {
        // Sums are recomputed only when there are slots and the board shows Front; otherwise
        // line1–line3 keep their previous values for the test below.
        if (otee.Length != 0 && Matematika.GetBool("Front") == true)
        {
            // Convert.ToInt32 throws if a sprite name is not numeric, and a slot whose otherObj is
            // null throws before that.
            line1 = System.Convert.ToInt32(otee[0].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[1].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[2].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[3].otherObj.GetComponent<SpriteRenderer>().sprite.name);
            // Slots 0, 3 and 6 each belong to two lines: 0 to lines one and two, 3 to lines one
            // and three, 6 to lines two and three.
            line2 = System.Convert.ToInt32(otee[0].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[4].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[5].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[6].otherObj.GetComponent<SpriteRenderer>().sprite.name);
            line3 = System.Convert.ToInt32(otee[3].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[8].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[7].otherObj.GetComponent<SpriteRenderer>().sprite.name) +
            System.Convert.ToInt32(otee[6].otherObj.GetComponent<SpriteRenderer>().sprite.name);
        }

        // Example: tiles worth 2, 5, 6 and 7 in slots 0–3 give line1 = 20; all three sums must
        // equal 20 at the same time.
        if (line1 == 20 && line2 == 20 && line3 == 20)
        {
            // The board and every tile are disabled before the coroutine starts, so none can be
            // hit during the 1.3 s wait; checking is left true.
            tabla.GetComponent<BoxCollider>().enabled = false;
            foreach (BoxCollider b in colliders)
            {
                b.enabled = false;
            }
            StartCoroutine(LevelFinishA());
        }
        else
        { checking = false; }

    }
    /// <summary>
    /// Waits 1.3 s, then finishes the level, turns the level animator's Front off and plays the
    /// achievement sound.
    /// </summary>
    IEnumerator LevelFinishA()
    {
        yield return new WaitForSeconds(1.3f);
        level.GetComponent<Level>().FinishLevel();
        level.GetComponent<Animator>().SetBool("Front", false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        tabla.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Moves colliders 9–17 back to the local positions Start cached, then rebuilds the slot–tile
    /// pairing.
    /// </summary>
    public void Restart()
    {
        colliders[9].gameObject.transform.localPosition = pos[0];
        colliders[10].gameObject.transform.localPosition = pos[1];
        colliders[11].gameObject.transform.localPosition = pos[2];
        colliders[12].gameObject.transform.localPosition = pos[3];
        colliders[13].gameObject.transform.localPosition = pos[4];
        colliders[14].gameObject.transform.localPosition = pos[5];
        colliders[15].gameObject.transform.localPosition = pos[6];
        colliders[16].gameObject.transform.localPosition = pos[7];
        colliders[17].gameObject.transform.localPosition = pos[8];

        // Each pair is set both ways: the slot's OnTriggerEnterEvent points at its tile, and the
        // tile's TriggerEvent points back at the slot. For example, slot 0 gets tile 14 and tile
        // 14 points back at slot 0.
        colliders[0].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[14].gameObject;
        colliders[1].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[15].gameObject;
        colliders[2].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[16].gameObject;
        colliders[3].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[17].gameObject;
        colliders[4].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[12].gameObject;
        colliders[5].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[11].gameObject;
        colliders[6].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[9].gameObject;
        colliders[7].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[10].gameObject;
        colliders[8].GetComponent<OnTriggerEnterEvent>().otherObj = colliders[13].gameObject;
        colliders[9].GetComponent<TriggerEvent>().otherObj = colliders[6].gameObject;
        colliders[10].GetComponent<TriggerEvent>().otherObj = colliders[7].gameObject;
        colliders[11].GetComponent<TriggerEvent>().otherObj = colliders[5].gameObject;
        colliders[12].GetComponent<TriggerEvent>().otherObj = colliders[4].gameObject;
        colliders[13].GetComponent<TriggerEvent>().otherObj = colliders[8].gameObject;
        colliders[14].GetComponent<TriggerEvent>().otherObj = colliders[0].gameObject;
        colliders[15].GetComponent<TriggerEvent>().otherObj = colliders[1].gameObject;
        colliders[16].GetComponent<TriggerEvent>().otherObj = colliders[2].gameObject;
        colliders[17].GetComponent<TriggerEvent>().otherObj = colliders[3].gameObject;

        colliders[6].GetComponent<BoxCollider>().enabled = true;
        colliders[8].GetComponent<BoxCollider>().enabled = true;
    }
}
