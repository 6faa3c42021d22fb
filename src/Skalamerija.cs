/*
 * Runs a three-bottle sorting minigame. Bottles taken from the asset bar are placed on slot
 * positions and moved between slots by clicking or dragging. Tablet buttons fill them, and each
 * button's index matches a slot. The places array mirrors positions index for index and records
 * which bottle sits in each slot, while an active position object marks an empty slot; every move
 * keeps the two in step. Each bottle collects up to five tablets, and the fifth starts CheckFinal,
 * which compares them with that bottle's target list; three correct bottles open the final stage,
 * where finished bottles are handed in through ClickKutija. The hint flag makes actions advance
 * HintWithAssets steps and keeps colliders off after a drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skalamerija : MonoBehaviour
{

    public GameObject greenBottleObj;
    public GameObject roseBottleObj;
    public GameObject orangeBottleObj;
    /// <summary>
    /// Slot transforms. An active slot object means the slot is empty; it is hidden once a bottle
    /// occupies it.
    /// </summary>
    public Transform[] positions;
    /// <summary>
    /// Bottle standing in each slot, indexed like positions, with null for an empty slot. Drop also
    /// reads it with a tablet index, so tablete, positions and places share one index.
    /// </summary>
    public GameObject[] places;
    /// <summary>
    /// Tablet prefabs, one per slot. Tapping tablet i plays a clone of tablete[i] and adds that
    /// prefab to the bottle at places[i].
    /// </summary>
    public GameObject[] tablete;
    /// <summary>
    /// Tablets dropped into the green bottle, at most five. CheckFinal compares this list with
    /// greenBottleFinal, and the rose and orange pairs below work the same way.
    /// </summary>
    public List<GameObject> greenBottle = new List<GameObject>();
    public List<GameObject> greenBottleFinal = new List<GameObject>();
    public List<GameObject> roseBottle = new List<GameObject>();
    public List<GameObject> roseBottleFinal = new List<GameObject>();
    public List<GameObject> orangeBottle = new List<GameObject>();
    public List<GameObject> orangeBottleFinal = new List<GameObject>();
    /// <summary>
    /// Bottle picked by the first click and waiting for a second target. It is static, so every
    /// instance of this component shares it.
    /// </summary>
    public static GameObject selected;
    /// <summary>
    /// Pointer position in world space from the last Press or Drag. A dragged object moves by the
    /// pointer's change since then.
    /// </summary>
    private Vector3 oldPosition;
    /// <summary>
    /// Where the pressed object stood before dragging; Release puts it back there.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Object last pressed. ReleaseOnBottle only swaps when the trigger event comes from this
    /// object.
    /// </summary>
    private GameObject triggerObj;
    /// <summary>
    /// Scene objects addressed by fixed index throughout the class, so the order of this array must
    /// stay as the code expects.
    /// </summary>
    public GameObject[] items;
    public GameObject[] prefabs;
    /// <summary>
    /// True while a hint runs. It makes each action advance the hint and stops CheckHint from
    /// turning colliders back on.
    /// </summary>
    bool hint;
    /// <summary>
    /// Count of bottles placed from the asset bar. At three, the placing-stage listeners on
    /// items[16] are switched off.
    /// </summary>
    int finalInt;
    /// <summary>
    /// Bottles whose tablets matched their target list; three ends the filling stage.
    /// </summary>
    private int goodBottles;
    /// <summary>
    /// Matches found in the current CheckFinal run.
    /// </summary>
    int good;
    /// <summary>
    /// Copy of a bottle's list taken before CheckFinal nulls matched entries. It restores the list
    /// when the match fails.
    /// </summary>
    private List<GameObject> helpingList;
    /// <summary>
    /// Finished bottles handed in through ClickKutija; three completes the scene.
    /// </summary>
    private int final;
    BoxCollider tempCol;

    /// <summary>
    /// Starts a drag by storing the start position and the pointer's world position at the object's
    /// depth. It then raises the object and its first child in sorting order so they draw above the
    /// rest. Drag needs this call first, because it moves by the change from oldPosition.
    /// </summary>
    public void Press(GameObject obj)
    {
        startPos = obj.transform.position;
        // The z value is the camera-to-object distance, so ScreenToWorldPoint returns a point on
        // the object's plane.
        Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, obj.transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mouse);

        triggerObj = obj;
        obj.GetComponent<SpriteRenderer>().sortingOrder = 25;
        obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 26;

    }

    /// <summary>
    /// Ends a drag by snapping the object back to where Press found it and returning its sorting
    /// orders to 11 and 12, below the 25 and 26 used while dragging.
    /// </summary>
    public void Release(GameObject obj)
    {
        obj.transform.position = startPos;
        obj.GetComponent<SpriteRenderer>().sortingOrder = 11;
        obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 12;
    }

    /// <summary>
    /// Stops the pulse animation on all three bottles; called wherever a selection ends.
    /// </summary>
    void DeactivateAll()
    {
        greenBottleObj.GetComponent<Animator>().SetBool("pulse", false);
        roseBottleObj.GetComponent<Animator>().SetBool("pulse", false);
        orangeBottleObj.GetComponent<Animator>().SetBool("pulse", false);
    }

    /// <summary>
    /// Two-click swap. The first click selects a bottle and starts its pulse; a second click on a
    /// different bottle exchanges their positions and their entries in places. Clicking the
    /// selected bottle again takes the else branch and leaves it selected.
    /// </summary>
    public void Click(GameObject obj)
    {
        if (selected != null && selected != obj)
        {
            Vector3 temp = selected.transform.position;
            selected.transform.position = obj.transform.position;
            obj.transform.position = temp;

            // Finds both bottles in places and swaps their slots. For example, with places [green,
            // null, rose] and green selected, clicking rose gives [rose, null, green]. If either
            // bottle is missing from places, only the transforms are swapped.
            for (int i = 0; i < places.Length; i++)
            {
                if (selected.Equals(places[i]))
                {
                    for (int j = 0; j < places.Length; j++)
                    {
                        if (obj.Equals(places[j]))
                        {
                            places[j] = selected;
                            places[i] = obj;
                            break;
                        }
                    }
                    break;
                }

            }
            selected = null;
            DeactivateAll();
            if (hint)
            {
                // In hint mode each completed move advances the hint by one step and hides
                // items[17].
                HintWithAssets.instance.SetNextStepDone();
                items[17].SetActive(false);
            }
        }
        else
        {
            selected = obj;
            obj.GetComponent<Animator>().SetBool("pulse", true);
            Debug.Log(obj.name + " selected");
        }
    }

    public void Drag(GameObject obj)
    {
        Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, obj.transform.position.z - Camera.main.transform.position.z);
        Vector3 oldTouchPos = Camera.main.ScreenToWorldPoint(mouse);

        Vector3 newPos = obj.transform.position - (oldPosition - oldTouchPos);
        newPos.z = 8f;
        Vector3 localNewPos = obj.transform.parent.InverseTransformPoint(newPos);
        obj.transform.localPosition = localNewPos;
        oldPosition = oldTouchPos;
    }

    /// <summary>
    /// Handles a tap on slot posNumber in one of two modes. With one of the three bottle assets
    /// selected in the asset bar, it places that bottle on the slot; otherwise it moves the
    /// selected bottle there. The first mode returns early, so one tap never does both.
    /// </summary>
    public void ClickOnPosition(int posNumber)
    {
        if (AssetBar.selected != null)
        {
            if (AssetBar.selected.name == "16.3.AB-bocica-narandzasta" || AssetBar.selected.name == "16.3.AB-bocica-roze" || AssetBar.selected.name == "16.3.AB-bocica-zelena")
            {
                // Hiding the slot object marks the slot occupied, which CheckFirstFreePosition
                // relies on.
                positions[posNumber].gameObject.SetActive(false);
                switch (AssetBar.selected.name)
                {
                    case "16.3.AB-bocica-narandzasta":
                        Debug.Log("Orange");
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                        // Asset bar entries 0, 1 and 2 hold the orange, rose and green bottles,
                        // matching hint steps 6, 7 and 8.
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                        places[posNumber] = orangeBottleObj;
                        orangeBottleObj.transform.position = positions[posNumber].position;
                        orangeBottleObj.SetActive(true);
                        HintWithAssets.instance.SetStepDone(6);
                        items[17].SetActive(false);
                        items[18].SetActive(false);
                        finalInt++;
                        break;
                    case "16.3.AB-bocica-roze":
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                        places[posNumber] = roseBottleObj;
                        roseBottleObj.transform.position = positions[posNumber].position;
                        roseBottleObj.SetActive(true);
                        HintWithAssets.instance.SetStepDone(7);
                        items[17].SetActive(false);
                        items[18].SetActive(false);
                        finalInt++;
                        break;
                    case "16.3.AB-bocica-zelena":
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                        places[posNumber] = greenBottleObj;
                        greenBottleObj.transform.position = positions[posNumber].position;
                        greenBottleObj.SetActive(true);
                        HintWithAssets.instance.SetStepDone(8);
                        items[17].SetActive(false);
                        items[18].SetActive(false);
                        finalInt++;
                        break;
                }
                items[17].SetActive(false);
                // Once all three bottles have left the asset bar, the placing stage is over. Its
                // listeners on items[16] are removed and hint mode ends.
                if (finalInt == 3)
                {
                    items[16].GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(8);
                    items[16].GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(10);
                    hint = false;
                }

                transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                return;
            }
        }
        if (selected != null)
        {
            // Finds the bottle's old slot by comparing its position with each slot position, then
            // shows that slot again as empty. A slot is only freed if the bottle still stands
            // where that slot is.
            Vector3 temp = selected.transform.position;
            for (int i = 0; i < positions.Length; i++)
            {
                if (positions[i].position == temp)
                {
                    positions[i].gameObject.SetActive(true);
                    break;
                }
            }

            // The bottle's old entry in places is cleared before it is written at posNumber, so it
            // is not left listed under its old slot.
            for (int j = 0; j < places.Length; j++)
            {
                if (selected.Equals(places[j]))
                {
                    places[j] = null;
                    break;
                }
            }
            if (hint)
            {
                HintWithAssets.instance.SetNextStepDone();
                items[17].SetActive(false);
            }
            places[posNumber] = selected;
            selected.transform.position = positions[posNumber].position;

            positions[posNumber].gameObject.SetActive(false);
            DeactivateAll();
            selected = null;
        }
    }

    /// <summary>
    /// Drops a dragged bottle onto the slot its trigger last touched (otee.otherObj). The bottle
    /// jumps there, its old slot is shown again and cleared in places, and the new slot is hidden
    /// and filled. Nothing happens when the trigger has touched no slot.
    /// </summary>
    public void ReleaseOnPosition(OnTriggerEnterEvenLvl1 otee)
    {
        if (otee.otherObj != null)
        {
            otee.gameObject.transform.position = otee.otherObj.transform.position;
            for (int i = 0; i < places.Length; i++)
            {
                if (places[i] == otee.gameObject)
                {
                    positions[i].gameObject.SetActive(true);
                    places[i] = null;
                    break;
                }
            }
            for (int j = 0; j < positions.Length; j++)
            {
                if (positions[j].gameObject == otee.otherObj)
                {
                    otee.otherObj.SetActive(false);
                    places[j] = otee.gameObject;
                    break;
                }
            }
            if (hint)
            {
                HintWithAssets.instance.SetNextStepDone();
                items[17].SetActive(false);
            }
            // Clearing the contact stops a later release from acting on the same slot.
            otee.otherObj = null;
            DeactivateAll();
            selected = null;
        }
    }

    /// <summary>
    /// Places the real bottle matching one of the three -Move objects on the slot that object
    /// touched. It hides the slot, shows the bottle there, removes its asset from the bar and
    /// counts it in finalInt, like the placing mode of ClickOnPosition.
    /// </summary>
    public void ReleaseEmptyBottle(OnTriggerEnterEvent otee)
    {
        // otherObj is used here without a null check, so this must only run after the trigger has
        // touched a slot.
        otee.otherObj.SetActive(false);
        for (int i = 0; i < positions.Length; i++)
        {
            if (otee.otherObj == positions[i].gameObject)
            {
                if (otee.gameObject.name == "16.3-bocica-narandzasta-Move")
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                    orangeBottleObj.transform.position = positions[i].position;
                    orangeBottleObj.SetActive(true);
                    places[i] = orangeBottleObj;
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    finalInt++;
                    HintWithAssets.instance.SetStepDone(6);
                    items[17].SetActive(false);
                }
                else if (otee.gameObject.name == "16.3-bocica-roze-Move")
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                    roseBottleObj.transform.position = positions[i].position;
                    roseBottleObj.SetActive(true);
                    places[i] = roseBottleObj;
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    finalInt++;
                    HintWithAssets.instance.SetStepDone(7);
                    items[17].SetActive(false);
                }
                else if (otee.gameObject.name == "16.3-bocica-zelena-Move")
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                    greenBottleObj.transform.position = positions[i].position;
                    greenBottleObj.SetActive(true);
                    places[i] = greenBottleObj;
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    finalInt++;
                    HintWithAssets.instance.SetStepDone(8);
                    items[17].SetActive(false);
                }
                items[17].SetActive(false);
            }

        }

        // Same end-of-stage check as in ClickOnPosition.
        if (finalInt == 3)
        {
            items[16].GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(8);
            items[16].GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(10);
            hint = false;
        }
        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

    }

    /// <summary>
    /// Swaps two bottles when the pressed bottle is dropped on another, exchanging positions and
    /// places entries as Click does. The triggerObj check means only the event from the pressed
    /// bottle acts.
    /// </summary>
    public void ReleaseOnBottle(OnTriggerEnterEvent otee)
    {

        if (otee.otherObj != null && otee.gameObject == triggerObj)
        {
            Debug.Log("ReleaseOnBottle");
            Vector3 temp = otee.gameObject.transform.position;
            otee.gameObject.transform.position = otee.otherObj.transform.position;
            otee.otherObj.transform.position = temp;

            for (int i = 0; i < places.Length; i++)
            {
                if (otee.gameObject.Equals(places[i]))
                {
                    for (int j = 0; j < places.Length; j++)
                    {
                        if (otee.otherObj.Equals(places[j]))
                        {
                            places[j] = otee.gameObject;
                            places[i] = otee.otherObj;
                            break;
                        }
                    }
                    break;

                }
            }
            if (hint)
            {
                HintWithAssets.instance.SetNextStepDone();
                items[17].SetActive(false);
            }
            otee.otherObj = null;
            selected = null;
            DeactivateAll();
            // Cleared so a later trigger from this bottle without a new Press is ignored.
            triggerObj = null;
        }

    }

    /// <summary>
    /// Handler for a tablet button. In hint mode it first advances the hint, then it plays the
    /// sound and runs Drop.
    /// </summary>
    public void ClickTablet(int index)
    {
        if (hint)
        {
            HintWithAssets.instance.SetNextStepDone();
           items[17].SetActive(false);
            items[18].SetActive(false);
        }
       
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            Drop(index);
        
    }

    /// <summary>
    /// Plays the falling-tablet animation on a clone that destroys itself after one second. It then
    /// locks the interactive colliders and adds the tablet to the bottle in slot index.
    /// </summary>
    void Drop(int index)
    {
        GameObject g = Instantiate(tablete[index], tablete[index].transform.position, Quaternion.identity, transform);
        g.GetComponent<Animator>().Play("tableta");
        g.GetComponent<ObjectFunctions>().DestorySelfAfter(1f);
        // Colliders stay off while the tablet falls. CheckHint at the end turns them back on
        // unless a hint is running.
        foreach (BoxCollider col in items[15].GetComponentsInChildren<BoxCollider>())
        {
            col.enabled = false;
        }
        foreach (var item in positions)
        {
            item.GetComponent<BoxCollider>().enabled = false;
        }
        foreach (GameObject item in places)
        {
            if (item != null && item.GetComponent<BoxCollider>() != null)
            {
                item.GetComponent<BoxCollider>().enabled = false;
            }
        }
        items[14].GetComponent<BoxCollider>().enabled = false;

        // Tablet i only counts when a bottle stands in slot i, and a bottle that already holds
        // five tablets takes no more; the animation plays either way. The fifth tablet starts
        // CheckFinal for that bottle, with 0 for green, 1 for rose and 2 for orange.
        if (places[index] != null)
        {
            if (places[index] == greenBottleObj && greenBottle.Count < 5)
            {
                greenBottle.Add(tablete[index]);
                if (greenBottle.Count == 5)
                {
                    // Clears the trigger contacts stored on every bottle so no old drop is handled
                    // while the result is checked.
                    ClearOtherObj();
                    StartCoroutine(CheckFinal(0));
                }
            }
            else if (places[index] == roseBottleObj && roseBottle.Count < 5)
            {
                roseBottle.Add(tablete[index]);
                if (roseBottle.Count == 5)
                {
                    ClearOtherObj();
                    StartCoroutine(CheckFinal(1));
                }
            }
            else if (places[index] == orangeBottleObj && orangeBottle.Count < 5)
            {
                orangeBottle.Add(tablete[index]);
                if (orangeBottle.Count == 5)
                {
                    ClearOtherObj();
                    StartCoroutine(CheckFinal(2));
                }
            }
        }

        CheckHint();
    }

    /// <summary>
    /// Re-enables the colliders Drop turned off, but only outside hint mode. During a hint they
    /// stay off, and CheckIfFree or CheckFirstFreePosition enable single colliders instead.
    /// </summary>
    void CheckHint()
    {
        if (!hint)
        {
            items[14].GetComponent<BoxCollider>().enabled = true;
            foreach (BoxCollider col in items[15].GetComponentsInChildren<BoxCollider>())
            {
                col.enabled = true;
            }
            foreach (var item in positions)
            {
                item.GetComponent<BoxCollider>().enabled = true;
            }
            foreach (GameObject item in places)
            {
                if (item != null && item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    public void SetHint(bool b)
    {
        hint = b;
    }

    /// <summary>
    /// Prepares slot x for a hint step. If a bottle there already has an enabled collider, the step
    /// counts as done. Then the selection is cleared, hint mode starts with no delay, and only the
    /// collider of the bottle in slot x, or of the empty slot itself, is enabled.
    /// </summary>
    public void CheckIfFree(int x)
    {
        if (places[x] != null && places[x].GetComponent<BoxCollider>()!=null&& places[x].GetComponent<BoxCollider>().enabled)
        {
            HintWithAssets.instance.SetNextStepDoneNoColliderImpact();
            items[17].SetActive(false);            
        }

        selected = null;
        DeactivateAll();
        SetHint(true);

        HintWithAssets.instance.SetDelay(0f);

        if (places[x] != null)
        {
            if (places[x] != null && places[x].GetComponent<BoxCollider>() != null)
            {
                places[x].GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            positions[x].GetComponent<BoxCollider>().enabled = true;
        }
        ClearOtherObj();
    }

    /// <summary>
    /// Points the hint pointer at the first empty slot, found as the first active slot object, and
    /// makes that slot clickable. With no empty slot the pointer is left unchanged.
    /// </summary>
    public void CheckFirstFreePosition(PointerAnim pa)
    {
        for (int i = 0; i < positions.Length; i++)
        {
            if (positions[i].gameObject.activeSelf)
            {
                pa.SetDestinationTransform(positions[i]);
                positions[i].gameObject.GetComponent<BoxCollider>().enabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// Empties all three bottles with three coroutines that run side by side, each playing its
    /// tablets back out and then clearing its list. Outside a hint, colliders are turned off and
    /// TurnOnColliders restores them one second later.
    /// </summary>
    public void ResetAll()
    {
        if (!HintWithAssets.instance.playHint)
        {
            foreach (BoxCollider col in items[15].GetComponentsInChildren<BoxCollider>())
            {
                col.enabled = false;
            }
            foreach (var item in positions)
            {
                item.GetComponent<BoxCollider>().enabled = false;
            }
            foreach (GameObject item in places)
            {
                if (item != null && item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        StartCoroutine(ResetGreen());
        StartCoroutine(ResetOrange());
        StartCoroutine(ResetRose());

        if (!HintWithAssets.instance.playHint)
        {
            Invoke("TurnOnColliders", 1f);
        }
    }

    /// <summary>
    /// Checks playHint again, since a hint may have started during the one-second wait.
    /// </summary>
    void TurnOnColliders()
    {
        if (!HintWithAssets.instance.playHint)
        {
            foreach (BoxCollider col in items[15].GetComponentsInChildren<BoxCollider>())
                col.enabled = true;

            foreach (var item in positions)
                item.GetComponent<BoxCollider>().enabled = true;
            
            foreach (GameObject item in places)
            {
                if (item != null && item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// For each tablet in orangeBottle, finds the child under the bottle's fourth child that has
    /// the same name as the tablet prefab. It clones that child at the first child's position and
    /// plays its reset animation, waiting 0.1 seconds between tablets. Null entries left by a
    /// successful CheckFinal are skipped. The list is replaced only after the loop, so Drop still
    /// sees the full count until the animations end.
    /// </summary>
    IEnumerator ResetOrange()
    {
        for (int i = 0; i < orangeBottle.Count; i++)
        {
            for (int j = 0; j < orangeBottleObj.transform.GetChild(3).childCount; j++)
            {
                if (orangeBottle[i] != null && orangeBottleObj.transform.GetChild(3).GetChild(j).gameObject.name.Equals(orangeBottle[i].gameObject.name))
                {
                    GameObject g = Instantiate(orangeBottleObj.transform.GetChild(3).GetChild(j).gameObject, orangeBottleObj.transform.GetChild(0).transform.position, Quaternion.identity, orangeBottleObj.transform.GetChild(3).transform);
                    g.GetComponent<Animator>().Play("tabletaReset");
                    g.GetComponent<ObjectFunctions>().DestorySelfAfter(1f);
                    yield return new WaitForSeconds(0.1f);
                    break;
                }
            }
        }
        orangeBottle = new List<GameObject>();
    }

    /// <summary>
    /// Same as ResetOrange, for the green bottle.
    /// </summary>
    IEnumerator ResetGreen()
    {
        for (int i = 0; i < greenBottle.Count; i++)
        {
            for (int j = 0; j < greenBottleObj.transform.GetChild(3).childCount; j++)
            {
                if (greenBottle[i] != null && greenBottleObj.transform.GetChild(3).GetChild(j).gameObject.name.Equals(greenBottle[i].gameObject.name))
                {
                    GameObject g = Instantiate(greenBottleObj.transform.GetChild(3).GetChild(j).gameObject, greenBottleObj.transform.GetChild(0).transform.position, Quaternion.identity, greenBottleObj.transform.GetChild(3).transform);
                    g.GetComponent<Animator>().Play("tabletaReset");
                    g.GetComponent<ObjectFunctions>().DestorySelfAfter(1f);
                    yield return new WaitForSeconds(0.1f);
                    break;
                }
            }
        }
        greenBottle = new List<GameObject>();
    }

    /// <summary>
    /// Same as ResetOrange, for the rose bottle.
    /// </summary>
    IEnumerator ResetRose()
    {
        for (int i = 0; i < roseBottle.Count; i++)
        {
            for (int j = 0; j < roseBottleObj.transform.GetChild(3).childCount; j++)
            {
                if (roseBottle[i] != null && roseBottleObj.transform.GetChild(3).GetChild(j).gameObject.name.Equals(roseBottle[i].gameObject.name))
                {
                    GameObject g = Instantiate(roseBottleObj.transform.GetChild(3).GetChild(j).gameObject, roseBottleObj.transform.GetChild(0).transform.position, Quaternion.identity, roseBottleObj.transform.GetChild(3).transform);
                    g.GetComponent<Animator>().Play("tabletaReset");
                    g.GetComponent<ObjectFunctions>().DestorySelfAfter(1f);
                    yield return new WaitForSeconds(0.1f);
                    break;
                }
            }
        }
        roseBottle = new List<GameObject>();
    }

    /// <summary>
    /// Invoked after a delay to give touch input back.
    /// </summary>
    void BackgroundDelay()
    {
        TouchController.interactable = true;
    }
    /// <summary>
    /// Checks a bottle's five tablets against its target list, regardless of order. Each target
    /// entry removes one equal entry not yet matched from the bottle's list, and good counts the
    /// removals. For example, targets [A, A, B, C, D] against [A, B, A, D, C] match all five, while
    /// [A, A, A, B, C] matches only four. On success the bottle's slot is freed and its asset
    /// swapped. On failure the list is restored from helpingList still holding five tablets, so
    /// Drop adds nothing more until ResetAll.
    /// </summary>
    IEnumerator CheckFinal(int x)
    {
        good = 0;
        switch (x)
        {
            case 0:
                // The copy is taken before matching because the loop nulls matched entries in
                // greenBottle.
                helpingList = new List<GameObject>(greenBottle);

                for (int i = 0; i < greenBottleFinal.Count; i++)
                {
                    for (int j = 0; j < greenBottle.Count; j++)
                    {
                        if (greenBottle[j] != null && greenBottleFinal[i] == greenBottle[j])
                        {
                            greenBottle[j] = null;
                            good++;
                            break;
                        }
                    }
                }
                // good can only reach 5 if greenBottleFinal has at least five entries.
                if (good == 5)
                {
                    TouchController.interactable = false;
                    Debug.Log("Good combo");
                    HintWithAssets.instance.SetStepsDone(5);
                    goodBottles++;
                    for (int i = 0; i < places.Length; i++)
                    {
                        if (places[i] == greenBottleObj)
                        {
                            positions[i].gameObject.SetActive(true);
                            places[i] = null;
                            break;
                        }
                    }
                    // Destroying the collider makes the finished bottle unclickable. Its places
                    // entry was cleared above, so the loops that toggle colliders no longer reach
                    // it.
                    Destroy(greenBottleObj.GetComponent<BoxCollider>());
                    items[16].GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(13);
                items[16].GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(11); 
                 hint = false;
                // The sound, the finished look and the asset bar update wait 0.6 seconds after the
                // check.
                yield return new WaitForSeconds(0.6f);
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);                   
                    greenBottleObj.transform.GetChild(4).gameObject.SetActive(true);
                    CheckHint();
                // Asset 5 is the finished green bottle that ClickKutija later accepts.
                AssetBar.instance.AcitvateAsset(5);
                greenBottleObj.transform.GetChild(2).gameObject.SetActive(true);

                }
                else
                {
                    greenBottle = new List<GameObject>(helpingList);
                    good = 0;
                }
                break;
            case 1:
                helpingList = new List<GameObject>(roseBottle);
                for (int i = 0; i < roseBottleFinal.Count; i++)
                {
                    for (int j = 0; j < roseBottle.Count; j++)
                    {
                        if (roseBottle[j] != null && roseBottleFinal[i] == roseBottle[j])
                        {
                            roseBottle[j] = null;
                            good++;
                            break;
                        }
                    }
                }
                if (good == 5)
                {
                    TouchController.interactable = false;
                    HintWithAssets.instance.SetStepsDone(4);
                    Debug.Log("Good combo");
                    goodBottles++;
                    for (int i = 0; i < places.Length; i++)
                    {
                        if (places[i] == roseBottleObj)
                        {
                            positions[i].gameObject.SetActive(true);
                            places[i] = null;
                            break;
                        }
                    }
                Destroy(roseBottleObj.GetComponent<BoxCollider>());
                items[16].GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(12);
                items[16].GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(10); 
                 hint = false;
                yield return new WaitForSeconds(0.6f);
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);                   
                    roseBottleObj.transform.GetChild(4).gameObject.SetActive(true);
                    CheckHint();
                // The plain rose asset is hidden, and the finished one at index 4 is shown and
                // activated.
                AssetBar.instance.assets[1].SetActive(false);
                AssetBar.instance.assets[4].SetActive(true);
                AssetBar.instance.AcitvateAsset(4);
                        roseBottleObj.transform.GetChild(2).gameObject.SetActive(true);

                }
                else
                {
                    roseBottle = new List<GameObject>(helpingList);
                    good = 0;
                }
                break;
            case 2:
                helpingList = new List<GameObject>(orangeBottle);
                for (int i = 0; i < orangeBottleFinal.Count; i++)
                {
                    for (int j = 0; j < orangeBottle.Count; j++)
                    {
                        if (orangeBottle[j] != null && orangeBottleFinal[i] == orangeBottle[j])
                        {
                            orangeBottle[j] = null;
                            good++;
                            break;
                        }
                    }
                }
                if (good == 5)
                {
                    TouchController.interactable = false;
                    HintWithAssets.instance.SetStepsDone(3);
                    Debug.Log("Good combo");
                    goodBottles++;
                    for (int i = 0; i < places.Length; i++)
                    {
                        if (places[i] == orangeBottleObj)
                        {
                            positions[i].gameObject.SetActive(true);
                            places[i] = null;
                            break;
                        }
                    }
                Destroy(orangeBottleObj.GetComponent<BoxCollider>());
                items[16].GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(11);
                items[16].GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(9); 
                hint = false;
                yield return new WaitForSeconds(0.6f);
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
                    orangeBottleObj.transform.GetChild(4).gameObject.SetActive(true);
                    CheckHint();
                AssetBar.instance.assets[0].SetActive(false);
                AssetBar.instance.assets[3].SetActive(true);
                AssetBar.instance.AcitvateAsset(3);
                        orangeBottleObj.transform.GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    orangeBottle = new List<GameObject>(helpingList);
                    good = 0;
                }
                break;
        }
        // After the third correct bottle, Delay starts the final stage 1.6 seconds later.
        // Otherwise touch returns after 2.3 seconds, also after a failed check, where it was never
        // locked.
        if (goodBottles == 3)
        {
            TouchController.interactable = false;
            Invoke("Delay", 1.6f);
           Destroy( items[16].GetComponent<BoxCollider>());

        }
        else
        {
            Invoke("BackgroundDelay", 2.3f);
        }
        yield return new WaitForSeconds(0.02f);

    }

    /// <summary>
    /// Clears the stored contact on both trigger components of each bottle, so a later release
    /// cannot act on an old contact.
    /// </summary>
    void ClearOtherObj()
    {
        orangeBottleObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
        orangeBottleObj.GetComponent<OnTriggerEnterEvenLvl1>().otherObj = null;
        greenBottleObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
        greenBottleObj.GetComponent<OnTriggerEnterEvenLvl1>().otherObj = null;
        roseBottleObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
        roseBottleObj.GetComponent<OnTriggerEnterEvenLvl1>().otherObj = null;
    }

    /// <summary>
    /// Opens the final stage. It plays the achievement sound, sets Front to false through the
    /// parent's SetAnimationBool, enables the collider of items[13], and gives touch back one
    /// second later through DelayTwo.
    /// </summary>
    void Delay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        items[13].GetComponent<BoxCollider>().enabled = true;
        Invoke("DelayTwo", 1f);
    }

    void DelayTwo()
    {
        Debug.Log(TouchController.interactable);        
            TouchController.interactable = true;
    }

    /// <summary>
    /// Accepts a finished bottle selected in the asset bar. It removes the bottle from the bar,
    /// switches the matching three item objects and counts it in final. Assets 5, 4 and 3 are the
    /// finished green, rose and orange bottles; any other selection is ignored.
    /// </summary>
    public void ClickKutija()
    {
        if (AssetBar.selected != null)
        {
            switch (AssetBar.selected.name)
            {
                case "16.3.AB-bocica-zelenaFinal":
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[5]);
                    items[0].SetActive(true);
                    items[1].SetActive(false);
                    items[2].SetActive(true);
                    HintWithAssets.instance.SetStepDone(40);
                    final++;
                    CheckFinishKutija();
                    break;
                case "16.3.AB-bocica-rozeFinal":
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[4]);
                    items[3].SetActive(true);
                    items[4].SetActive(false);
                    items[5].SetActive(true);
                    HintWithAssets.instance.SetStepDone(39);
                    final++;
                    CheckFinishKutija();
                    break;
                case "16.3.AB-bocica-narandzastaFinal":
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[3]);
                    items[6].SetActive(true);
                    items[7].SetActive(false);
                    items[8].SetActive(true);
                    HintWithAssets.instance.SetStepDone(38);
                    final++;
                    CheckFinishKutija();
                    break;
            }
        }
    }

    /// <summary>
    /// At three handed-in bottles it shows the finished scene objects and destroys the colliders of
    /// items[13] and items[16], so they take no more clicks. Before that, each hand-in only plays a
    /// click sound.
    /// </summary>
    void CheckFinishKutija()
    {
        if (final == 3)
        {
            Debug.Log("Finish");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            items[9].SetActive(false);
            items[10].SetActive(true);
            items[11].SetActive(false);
            items[12].SetActive(true);
            items[17].SetActive(false);
            items[18].SetActive(false);
            Destroy(items[13].GetComponent<BoxCollider>());
            Destroy(items[16].GetComponent<BoxCollider>());
        }
        else
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        }
    }

    /// <summary>
    /// Blocks touch input for 0.3 seconds.
    /// </summary>
    public void CheckCollider()
    {
        TouchController.interactable = false;
        Invoke("BackgroundDelay", .3f);
    }
}
