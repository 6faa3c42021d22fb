/*
 * Lets the player drag one object and fit coloured pieces into a right and a left slot, each
 * holding nothing, one base colour or a mix of two. Equip and EquipLeft take a colour string and
 * store the slot's state in current or currentLeft. They show the matching
 * redDeo/blueDeo/yellowDeo object (or its Drugi twin), take the used item out of AssetBar and
 * light one entry of numbers or numbersLeft. Unequip and UnequipLeft walk the same states back and
 * re-show the item in the bar. AssetBar.assets and the numbers arrays are read by fixed indices
 * that all these methods share, and Press must run before Drag so the drag offset starts from the
 * pointer's real position.
 */
using UnityEngine;

public class NaocareMove : MonoBehaviour
{
    public GameObject naocare;
    public GameObject redDeo;
    public GameObject blueDeo;
    public GameObject yellowDeo;

    public GameObject redDeoDrugi;
    public GameObject blueDeoDrugi;
    public GameObject yellowDeoDrugi;

    public GameObject pointer;

    /// <summary>
    /// Read by ActivateOne at these indices: 0 purple, 1 orange, 2 blue, 3 green, 4 red, 5 yellow.
    /// numbersLeft is read the same way by ActivateOneLeft.
    /// </summary>
    public GameObject[] numbers;
    public GameObject[] numbersLeft;
    /// <summary>
    /// Slot state. An empty string means nothing is fitted; "red", "blue" or "yellow" means one
    /// piece; "purple", "green" or "orange" means two. currentLeft tracks the left slot and current
    /// the right one.
    /// </summary>
    public string currentLeft;
    public string current;

    public Transform hintPos;

    /// <summary>
    /// World-space pointer position from the last Press or Drag; each Drag moves the object by the
    /// change since then.
    /// </summary>
    private Vector3 oldPosition;
    /// <summary>
    /// Set by Clear once it has handled the left blue case at hint step 9. After that, Clear leaves
    /// currentLeft and the left blue piece as they are.
    /// </summary>
    private bool once;

    void Start()
    {
        once = false;
    }

    public void Drag(GameObject obj)
    {
        // Dragging is ignored while a hint is playing.
        if (HintWithAssets.instance.playHint)
            return;
        // The depth is the object's distance from the camera along z, so ScreenToWorldPoint
        // returns a point on the object's own plane.
        Vector3 mouse = new Vector3(Input.mousePosition.x,
                         Input.mousePosition.y, obj.transform.position.z - Camera.main.transform.position.z);
        Vector3 distance = Camera.main.ScreenToWorldPoint(mouse);

        // The object moves by the pointer's delta instead of jumping to it: with oldPosition.x at
        // 1 and the pointer now at 1.5, the object moves 0.5 right. z is then forced to 8 before
        // the point is converted into the parent's local space.
        Vector3 position = obj.transform.position - (oldPosition - distance);
        position.z = 8;
        Vector3 tempLocalPosition = obj.transform.parent.InverseTransformPoint(position);
        obj.transform.localPosition = tempLocalPosition;
        oldPosition = distance;

        // These clamps act on this component's own transform, not on obj, and keep it within x
        // 0.5..5 and y -1.5..3 in world space.
        if (transform.position.x > 5)
        {
            transform.position = new Vector3(5, transform.position.y, transform.position.z);
        }
        if (transform.position.x < 0.5f)
        {
            transform.position = new Vector3(0.5f, transform.position.y, transform.position.z);
        }
        if (transform.position.y > 3)
        {
            transform.position = new Vector3(transform.position.x, 3, transform.position.z);
        }
        if (transform.position.y < -1.5f)
        {
            transform.position = new Vector3(transform.position.x, -1.5f, transform.position.z);
        }
    }

    public void Press(GameObject obj)
    {
        Vector3 mouse = new Vector3(Input.mousePosition.x,
                         Input.mousePosition.y, obj.transform.position.z - Camera.main.transform.position.z);
        // Seeds oldPosition. Without this, the first Drag would move by the difference from
        // whatever value was stored last.
        oldPosition = Camera.main.ScreenToWorldPoint(mouse);
    }

    /// <summary>
    /// Fits piece s into the right slot. From empty, s becomes current. From a single colour, the
    /// second piece makes the mix: "red" with s "blue" gives "purple", shows blueDeo, lights
    /// numbers[0] and removes assets[2] from the bar. Any s other than the listed partner takes the
    /// else branch, so "red" plus anything but "blue" gives "orange". A mixed slot ignores further
    /// pieces.
    /// </summary>
    public void Equip(string s)
    {
        if (current == "purple" || current == "green" || current == "orange")
        {
            return;
        }

        if (current != "")
        {
            switch (current)
            {
                case "red":
                    if (s == "blue")
                    {
                        current = "purple";
                        blueDeo.SetActive(true);
                        // Each change calls GetNewSpritesForFadeOut on the ZoomAnimation three
                        // parents up, after the new piece object is activated.
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOne(0);
                        // The bar item removed is always the one for the piece just added:
                        // assets[0] for yellow, assets[1] for red, assets[2] for blue.
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    }
                    else
                    {
                        current = "orange";
                        yellowDeo.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOne(1);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    }
                    break;
                case "blue":
                    if (s == "red")
                    {
                        current = "purple";
                        redDeo.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOne(0);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    }
                    else
                    {
                        current = "green";
                        yellowDeo.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOne(3);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    }
                    break;
                case "yellow":
                    if (s == "red")
                    {
                        current = "orange";
                        redDeo.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOne(1);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    }
                    else
                    {
                        current = "green";
                        blueDeo.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOne(3);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // s is stored before the switch. An s outside the three colours stays in current with
            // no piece shown, yet the pointer is still hidden and the sound still plays.
            current = s;
            switch (s)
            {
                case "red":
                    redDeo.SetActive(true);
                    transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    current = "red";
                    ActivateOne(4);
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    break;
                case "blue":
                    blueDeo.SetActive(true);
                    transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    current = "blue";
                    ActivateOne(2);
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    break;
                case "yellow":
                    yellowDeo.SetActive(true);
                    transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    current = "yellow";
                    ActivateOne(5);
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    break;
            }
        }
        // Reached on every path except the early return for a mixed slot, so the pointer hides
        // once the first piece is fitted.
        pointer.SetActive(false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
    }

    /// <summary>
    /// Runs the same state machine as Equip on the left slot, using the Drugi objects and
    /// numbersLeft, and adds hint bookkeeping.
    /// </summary>
    public void EquipLeft(string s)
    {
        if (currentLeft == "purple" || currentLeft == "green" || currentLeft == "orange")
        {
            return;
        }

        if (currentLeft != "")
        {
            switch (currentLeft)
            {
                case "red":
                    if (s == "blue")
                    {
                        currentLeft = "purple";
                        // Forming purple marks hint steps 9 and 10 if they are not done yet. It
                        // marks step 11 only when no hint is playing, then calls
                        // DeactivateListenerOnClose(9) on naocare's MiniGameContrloller. The same
                        // happens in the blue-then-red branch below.
                        if (!HintWithAssets.instance.stepsDone[9])
                            HintWithAssets.instance.SetStepDone(9);
                        if (!HintWithAssets.instance.stepsDone[10])
                            HintWithAssets.instance.SetStepDone(10);
                        if (!HintWithAssets.instance.stepsDone[11] && !HintWithAssets.instance.playHint)
                            HintWithAssets.instance.SetStepDone(11);
                        naocare.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(9);
                        blueDeoDrugi.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOneLeft(0);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    }
                    else
                    {
                        currentLeft = "orange";
                        yellowDeoDrugi.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOneLeft(1);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    }
                    break;
                case "blue":
                    if (s == "red")
                    {
                        currentLeft = "purple";
                        if (!HintWithAssets.instance.stepsDone[9])
                            HintWithAssets.instance.SetStepDone(9);
                        if (!HintWithAssets.instance.stepsDone[10])
                            HintWithAssets.instance.SetStepDone(10);
                        if (!HintWithAssets.instance.stepsDone[11] && !HintWithAssets.instance.playHint)
                            HintWithAssets.instance.SetStepDone(11);
                        naocare.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(9);
                        redDeoDrugi.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOneLeft(0);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    }
                    else
                    {
                        currentLeft = "green";
                        yellowDeoDrugi.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOneLeft(3);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    }
                    break;
                case "yellow":
                    if (s == "red")
                    {
                        currentLeft = "orange";
                        redDeoDrugi.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOneLeft(1);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    }
                    else
                    {
                        currentLeft = "green";
                        blueDeoDrugi.SetActive(true);
                        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                        ActivateOneLeft(3);
                        AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            currentLeft = s;
            switch (s)
            {
                case "red":
                    // While a hint is playing, a single red piece completes step 9 and a single
                    // blue one completes step 10. A single yellow piece marks no step.
                    if (HintWithAssets.instance.playHint)
                        HintWithAssets.instance.SetStepDone(9);
                    redDeoDrugi.SetActive(true);
                    transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    currentLeft = "red";
                    ActivateOneLeft(4);
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
                    break;
                case "blue":
                    if (HintWithAssets.instance.playHint)
                        HintWithAssets.instance.SetStepDone(10);
                    blueDeoDrugi.SetActive(true);
                    transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    currentLeft = "blue";
                    ActivateOneLeft(2);
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
                    break;
                case "yellow":
                    yellowDeoDrugi.SetActive(true);
                    transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    currentLeft = "yellow";
                    ActivateOneLeft(5);
                    AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
                    break;
            }
        }
        pointer.SetActive(false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
    }

    /// <summary>
    /// Takes piece s out of the right slot, reversing Equip. A mix drops back to the colour that
    /// stays: "purple" with s "blue" leaves "red", lights numbers[4], hides blueDeo and re-shows
    /// the blue bar item by enabling child 0 of assets[2]. A single colour empties the slot
    /// whatever s is. An empty slot only plays the sound.
    /// </summary>
    public void Unequip(string s)
    {

        switch (current)
        {
            case "purple":
                if (s == "blue")
                {
                    ActivateOne(4);
                    blueDeo.SetActive(false);
                    AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                    current = "red";
                }
                else
                {
                    ActivateOne(2);
                    redDeo.SetActive(false);
                    AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
                    current = "blue";
                }
                break;
            case "orange":
                // For orange, s "yellow" leaves red and any other s leaves yellow. For green, s
                // "blue" leaves yellow and any other s leaves blue.
                if (s == "yellow")
                {
                    ActivateOne(4);
                    yellowDeo.SetActive(false);
                    AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
                    current = "red";
                }
                else
                {
                    ActivateOne(5);
                    redDeo.SetActive(false);
                    AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
                    current = "yellow";
                }
                break;
            case "green":
                if (s == "blue")
                {
                    ActivateOne(5);
                    blueDeo.SetActive(false);
                    AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                    current = "yellow";
                }
                else
                {
                    ActivateOne(2);
                    yellowDeo.SetActive(false);
                    AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
                    current = "blue";
                }
                break;
            case "red":
                current = "";
                // 44 matches no index unless numbers has more than 44 entries, so for the empty
                // slot every number is switched off.
                ActivateOne(44);
                redDeo.SetActive(false);
                AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
                break;
            case "blue":
                current = "";
                ActivateOne(44);
                blueDeo.SetActive(false);
                AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                break;
            case "yellow":
                current = "";
                ActivateOne(44);
                yellowDeo.SetActive(false);
                AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
                break;
        }
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
    }


    /// <summary>
    /// Left-slot mirror of Unequip, using the Drugi objects and numbersLeft. Its orange case tests
    /// for "red" instead of "yellow", which gives the same result for a red or yellow s.
    /// </summary>
    public void UnequipLeft(string s)
    {

        switch (currentLeft)
        {
            case "purple":
                if (s == "blue")
                {
                    ActivateOneLeft(4);
                    blueDeoDrugi.SetActive(false);
                    AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                    currentLeft = "red";
                }
                else
                {
                    ActivateOneLeft(2);
                    redDeoDrugi.SetActive(false);
                    AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
                    currentLeft = "blue";
                }
                break;
            case "orange":
                Debug.Log("BLUER?");
                if (s == "red")
                {
                    ActivateOneLeft(5);
                    redDeoDrugi.SetActive(false);
                    AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
                    currentLeft = "yellow";
                }
                else
                {
                    ActivateOneLeft(4);
                    yellowDeoDrugi.SetActive(false);
                    AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
                    currentLeft = "red";
                }
                break;
            case "green":
                if (s == "blue")
                {
                    ActivateOneLeft(5);
                    blueDeoDrugi.SetActive(false);
                    AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                    currentLeft = "yellow";
                }
                else
                {
                    ActivateOneLeft(2);
                    yellowDeoDrugi.SetActive(false);
                    AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
                    currentLeft = "blue";
                }
                break;
            case "red":
                currentLeft = "";
                ActivateOneLeft(44);
                redDeoDrugi.SetActive(false);
                AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
                Debug.Log("RED");
                break;
            case "blue":
                currentLeft = "";
                ActivateOneLeft(44);
                blueDeoDrugi.SetActive(false);
                AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                break;
            case "yellow":
                Debug.Log("YELLER");
                currentLeft = "";
                ActivateOneLeft(44);
                yellowDeoDrugi.SetActive(false);
                AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
                break;
        }
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
    }

    /// <summary>
    /// Shows numbers[a] and hides every other entry; an a outside the array hides them all.
    /// </summary>
    private void ActivateOne(int a)
    {
        for(int i = 0; i < numbers.Length; i++)
        {
            if(i == a)
            {
                numbers[i].SetActive(true);
            }
            else
            {
                numbers[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as ActivateOne, applied to numbersLeft.
    /// </summary>
    private void ActivateOneLeft(int a)
    {
        for (int i = 0; i < numbersLeft.Length; i++)
        {
            if (i == a)
            {
                numbersLeft[i].SetActive(true);
            }
            else
            {
                numbersLeft[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sends a click made while an AssetBar item is selected down the same path as a drop. Each of
    /// the three known item names invokes onOtherEnter on items 0, 1 or 2 of
    /// AssetBarClickDestination. Any other name, or no selection, does nothing.
    /// </summary>
    public void CheckClick()
    {
        if (AssetBar.selected != null)
        {
            switch (AssetBar.selected.name)
            {
                case "16.7-staklic-zuti":
                    GetComponent<AssetBarClickDestination>().items[0].GetComponent<OnTriggerEnterEvent>().onOtherEnter.Invoke();
                    break;
                case "16.7-staklic-crveni":
                    GetComponent<AssetBarClickDestination>().items[1].GetComponent<OnTriggerEnterEvent>().onOtherEnter.Invoke();
                    break;
                case "16.7-staklic-plavi":
                    GetComponent<AssetBarClickDestination>().items[2].GetComponent<OnTriggerEnterEvent>().onOtherEnter.Invoke();
                    break;
            }
        }
    }

    public void NaocareHint()
    {
        Debug.Log("NAOCARE");
        // Copies hintPos's local position into this transform's local position.
        transform.localPosition = hintPos.localPosition;
    }

    /// <summary>
    /// Empties the right slot without going through Unequip. The left yellow piece is always hidden
    /// and the yellow bar item (assets[0]) is re-shown, and the left slot is then handled according
    /// to the hint step.
    /// </summary>
    public void Clear()
    {
        yellowDeoDrugi.SetActive(false);
        yellowDeo.SetActive(false);
        blueDeo.SetActive(false);
        redDeo.SetActive(false);
        AssetBar.instance.assets[0].transform.GetChild(0).gameObject.SetActive(true);
        current = "";
        // At hint step 9 with the left slot red, step 9 is marked and the blue item and left blue
        // piece are reset; currentLeft keeps "red". With the left slot blue and once still unset,
        // step 10 is marked, the red item is reset and once is set.
        if(HintWithAssets.currentStep == 9 && currentLeft == "red")
        {
            HintWithAssets.instance.SetStepDone(9);
            AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
            blueDeoDrugi.SetActive(false);
        }
        else if (HintWithAssets.currentStep == 9 && currentLeft == "blue" && !once)
        {
            HintWithAssets.instance.SetStepDone(10);
            AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
            redDeoDrugi.SetActive(false);
            once = true;
        }
        else
        {
            // In every other case the red item and left red piece are reset. The left blue piece
            // is reset and currentLeft emptied only while once is unset.
            AssetBar.instance.assets[1].transform.GetChild(0).gameObject.SetActive(true);
            redDeoDrugi.SetActive(false);
            if (!once)
            {
                currentLeft = "";
                AssetBar.instance.assets[2].transform.GetChild(0).gameObject.SetActive(true);
                blueDeoDrugi.SetActive(false);
            }
        }
    }
}
