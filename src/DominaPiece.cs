/*
 * Drives one domino piece in a placement puzzle: the piece can be dragged, brought to the front,
 * turned by a quick tap and snapped onto two placeholder slots. Children 1 and 2 hold the pip
 * sprites for the left and right halves. Children 3 and 4 carry OnTriggerEnterEvent sensors whose
 * otherObj names the slot under each half. Press raises the piece and frees its slots, Drag moves
 * it, and Click starts a 90 degree turn that Update animates. Release, or the end of a turn, calls
 * CheckDots to claim both slots and CheckPos to center the piece between them, and claims feed
 * DominaPlaceHolder.CheckDone and DomineController.CheckFinish.
 */
using UnityEngine;

public class DominaPiece : MonoBehaviour
{
    /// <summary>
    /// Pip counts start at 1. Awake shows the child at index left - 1 under child 1, so each value
    /// must lie between 1 and that child's count.
    /// </summary>
    public int left;
    public int right;

    Vector3 oldPos;
    Vector3 currentPos;
    bool canRotate;

    float startZ;
    Vector3 startPos;

    float rotateOffset = 0.13f;

    /// <summary>
    /// Next sorting order to hand out. It is shared by all pieces and reset to 15 by each piece's
    /// Start.
    /// </summary>
    public static int maxOrder;

    public bool bothGood;

    private void Awake()
    {
        transform.GetChild(1).GetChild(left - 1).gameObject.SetActive(true);
        transform.GetChild(2).GetChild(right - 1).gameObject.SetActive(true);
    }

    private void Start()
    {
        // Tells the ZoomAnimation three levels up to gather its sprites again, now that the pips
        // are switched on.
        transform.parent.parent.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
        maxOrder = 15;
        // Start pose saved for ReturnToStartPos.
        startPos = transform.localPosition;
        startZ = transform.eulerAngles.z;
    }

    public void ResetDomine()
    {
        // Every sibling but the last is treated as a piece. The slots sit under the sibling at
        // index 15 and are emptied as well.
        for (int i = 0; i < transform.parent.childCount - 1; i++)
        {
            transform.parent.GetChild(i).GetComponent<DominaPiece>().ReturnToStartPos();
        }

        for (int i = 0; i < transform.parent.GetChild(15).childCount; i++)
        {
            transform.parent.GetChild(15).GetChild(i).GetComponent<DominaPlaceHolder>().ResetDominu();
        }
    }

    public void ReturnToStartPos()
    {
        bothGood = false;
        transform.localPosition = startPos;
        transform.eulerAngles = new Vector3(0, 0, startZ);
        transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj = null;
        transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj = null;
    }

    void SetOrderFront()
    {
        // Old order, kept to find which pieces were drawn above this one.
        int temp = GetComponent<SpriteRenderer>().sortingOrder;
        if (GetComponent<SpriteRenderer>().sortingOrder == maxOrder)
        {
            return;
        }
        // The body takes maxOrder and the pips take one more, so the pips draw over their own
        // body.
        GetComponent<SpriteRenderer>().sortingOrder = maxOrder;
        SpriteRenderer[] ren = transform.GetChild(1).GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < ren.Length; i++)
        {
            ren[i].sortingOrder = maxOrder + 1;
        }
        ren = transform.GetChild(2).GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < ren.Length; i++)
        {
            ren[i].sortingOrder = maxOrder + 1;
        }

        // At the cap the piece still goes to 43. Then every sibling above its old order, this one
        // included, drops by 2, and maxOrder stays 43. Example: pressing a piece at 21 while the
        // top piece is at 41 moves it to 43, shifts 23..41 down to 21..39, and leaves it on top at
        // 41, so orders never pass 44.
        if (maxOrder >= 43)
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i).GetComponent<SpriteRenderer>() != null)
                {
                    if (transform.parent.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder > temp)
                    {
                        transform.parent.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder--;
                        transform.parent.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder--;

                        ren = transform.parent.GetChild(i).GetChild(1).GetComponentsInChildren<SpriteRenderer>();
                        for (int j = 0; j < ren.Length; j++)
                        {
                            ren[j].sortingOrder--;
                            ren[j].sortingOrder--;
                        }
                        ren = transform.parent.GetChild(i).GetChild(2).GetComponentsInChildren<SpriteRenderer>();
                        for (int j = 0; j < ren.Length; j++)
                        {
                            ren[j].sortingOrder--;
                            ren[j].sortingOrder--;
                        }
                    }
                }
            }
            return;
        }
        // Below the cap each raise uses a new pair of orders: the first press gets 15 and 16, the
        // next 17 and 18.
        maxOrder += 2;
    }

    public void Press()
    {
        SetOrderFront();
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                    transform.position.z - Camera.main.transform.position.z);
        // World grab point on the piece's plane; Drag adds only the pointer deltas from it.
        oldPos = Camera.main.ScreenToWorldPoint(mousePos);
        currentPos = transform.position;
        // Frees the slots this piece held but keeps the sensors' references, so releasing in place
        // can claim the same slots again.
        ResetDots(false);
        // Stops an earlier clickTimer so the new 0.25 s window starts fresh.
        CancelInvoke();
        canRotate = true;
        // A tap counts as a turn only if Click comes within 0.25 s and the piece has moved no more
        // than 0.13 from currentPos on either axis.
        Invoke("clickTimer", 0.25f);
    }

    public void Drag()
    {
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                    transform.position.z - Camera.main.transform.position.z);
        Vector3 temp = Camera.main.ScreenToWorldPoint(mousePos);
        Vector3 offset = temp - oldPos;
        offset.z = 0;
        transform.position += offset;
        oldPos = temp;

        // Leaving the 0.13 square around the press position turns the gesture into a drag.
        if (transform.position.x > currentPos.x + rotateOffset ||
            transform.position.x < currentPos.x - rotateOffset ||
            transform.position.y > currentPos.y + rotateOffset ||
            transform.position.y < currentPos.y - rotateOffset)
        {
            if (canRotate)
            {
                canRotate = false;
            }
        }
    }

    void clickTimer()
    {
        Debug.Log("Timer gone!");
        canRotate = false;
    }

    public void Click()
    {
        // Ignored while a turn is still running.
        if (!rotate)
        {
            if (canRotate)
            {
                // The target is 90 degrees past the current angle, so a piece at 270 aims at 360,
                // which Update handles in its own branch.
                currentAngle = transform.localEulerAngles.z + 90;
                // Drops both slot claims and the sensors' references, since the halves will lie
                // elsewhere after the turn.
                ResetDots(true);
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                }
                transform.parent.parent.GetComponent<DomineController>().pointer.SetActive(false);
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
                rotate = true;
            }
        }
    }
    /// <summary>
    /// True while Update animates the turn toward currentAngle.
    /// </summary>
    bool rotate;
    float currentAngle;

    /// <summary>
    /// Player release: claims slots and may finish the puzzle. ReleaseOther does the same without
    /// the finish check and is what DomineController uses when it re-checks every piece.
    /// </summary>
    public void Release()
    {
        CheckDots(true);
        CheckPos();
    }

    public void ReleaseOther()
    {
        CheckDots(false);
        CheckPos();
    }

    void CheckPos()
    {
        // Centers the piece only when both sensors see a slot and CheckDots has just claimed them.
        if (transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj != null &&
            transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj != null && bothGood)
        {
            GameObject firstObj = transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.gameObject;
            GameObject secondObj = transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.gameObject;

            Vector3 temp = transform.position;

            // Moves to the midpoint of the two slots and keeps z. Slots at (1, 0) and (2, 0) put
            // the piece at (1.5, 0).
            temp.x = firstObj.transform.position.x + ((secondObj.transform.position.x - firstObj.transform.position.x) / 2f);
            temp.y = firstObj.transform.position.y + ((secondObj.transform.position.y - firstObj.transform.position.y) / 2f);

            transform.position = temp;
        }
    }

    public void CheckDots(bool b)
    {
        bothGood = false;
        // Both halves must be over slots that hold no piece at all. A slot still held by this same
        // piece also fails the test and leaves bothGood false.
        if (transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj != null &&
            transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj != null && transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<
            DominaPlaceHolder>().domina == null && transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<
            DominaPlaceHolder>().domina == null)
        {
            // Each slot records the pip count of the half lying over it and then re-checks itself.
            transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().currentNumber = left;
            transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina = this.gameObject;
            transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().CheckDone();

            transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().currentNumber = right;
            transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina = this.gameObject;
            transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().CheckDone();

            if (HintWithAssets.instance.playHint)
            {
                HintWithAssets.instance.SetNextStepDone();
            }

            // The linked slots are re-checked because their match test compares against the
            // numbers just written.
            for (int i = 0; i < transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().connectedDots.Length; i++)
            {
                transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().connectedDots[i].GetComponent<DominaPlaceHolder>().CheckDone();
            }

            for (int i = 0; i < transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().connectedDots.Length; i++)
            {
                transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().connectedDots[i].GetComponent<DominaPlaceHolder>().CheckDone();
            }
        }
        else
        {
            // A failed claim returns here, so no sound plays and no finish check runs.
            bothGood = false;
            return;
        }
        bothGood = true;

        Debug.Log("TEST");
        // A drag release plays the drop sound; after a tap the sound plays only while a hint runs.
        if (!canRotate)
        {
            Debug.Log("TEST");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        }
        else if (HintWithAssets.instance.playHint)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_RELEASE);
        }

        if (b)
        {
            transform.parent.parent.GetComponent<DomineController>().CheckFinish();
        }
    }

    public void ResetDots(bool v)
    {
        // A slot is cleared only if it holds this piece, so another piece's claim is never undone.
        // When v is true, the sensor's reference is also dropped.
        if (transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            if (transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina == gameObject)
            {
                transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().currentNumber = -1;
                transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina = null;
            }
            if (v)
            {
                transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj = null;
            }
        }
        if (transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            if (transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina == gameObject)
            {
                transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().currentNumber = -1;
                transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina = null;
            }
            if (v)
            {
                transform.GetChild(4).GetComponent<OnTriggerEnterEvent>().otherObj = null;
            }
        }
    }

    void Update()
    {
        if (rotate)
        {
            // Turns 19 degrees per frame, so a quarter turn from 0 reads 19, 38, 57, 76, 95 and is
            // then snapped back to 90.
            transform.Rotate(Vector3.forward * 19f);
            // localEulerAngles stays within 0..360, so a turn toward 360 wraps to a small angle
            // and never meets this test, and the next branch catches it. From 270 the angle reads
            // 346, then 365 wraps to 5, which snaps to 0.
            if (transform.localEulerAngles.z >= currentAngle - 1f)
            {
                transform.eulerAngles = new Vector3(0, 0, currentAngle);
                if (GetComponent<BoxCollider>() != null)
                {
                    // The collider is turned back on once the turn settles, and then the slots are
                    // claimed for the new angle.
                    GetComponent<BoxCollider>().enabled = true;
                }
                CheckDots(true);
                rotate = false;
            }
            else if (transform.localEulerAngles.z > 0f && transform.localEulerAngles.z < 50f && currentAngle == 360)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                if (GetComponent<BoxCollider>() != null)
                {
                    GetComponent<BoxCollider>().enabled = true;
                }
                CheckDots(true);
                rotate = false;
            }
        }

        // Clamps the piece to x -6.3..4.6 and y -2.7..2 each frame, whether or not it is being
        // dragged.
        if (transform.position.y > 2f)
        {
            Vector3 temp = transform.position;
            temp.y = 2;
            transform.position = temp;
        }

        if (transform.position.y < -2.7f)
        {
            Vector3 temp = transform.position;
            temp.y = -2.7f;
            transform.position = temp;
        }

        if (transform.position.x > 4.6f)
        {
            Vector3 temp = transform.position;
            temp.x = 4.6f;
            transform.position = temp;
        }

        if (transform.position.x < -6.3f)
        {
            Vector3 temp = transform.position;
            temp.x = -6.3f;
            transform.position = temp;
        }
    }
}
