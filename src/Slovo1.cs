/*
 * Runs the drag-and-sort round for letter pieces. The public Pressed, Move and Relesed handle a
 * drag, Clicked handles a tap selection, and trigger callbacks record which box the piece is over.
 * On release the box is judged through ToKutija and KutijaClick: a match sends the piece into its
 * box and raises the Counter, and a mismatch sends every finished piece home. Update alone drives
 * motion and scale through flags set by these calls. The static selected piece and finished list
 * are shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A draggable piece that returns to its start when released unless dropped on the box whose id
/// matches its kutija; a wrong box sends every finished piece back and resets the
/// counter.
/// </summary>
public class Slovo1 : MonoBehaviour
{

    /// <summary>
    /// Where a correct drop sends this piece first; after it arrives, the piece moves on to
    /// finishPosition.
    /// </summary>
    public Transform boxPosition;
    /// <summary>
    /// Id of the box this piece belongs in, compared with the id OnTriggerEnter derives from the
    /// box name; two box names give the same id.
    /// </summary>
    public int kutija;

    /// <summary>
    /// Final resting point in the parent's local space, converted with TransformPoint once the
    /// piece reaches boxPosition, so the piece needs a parent.
    /// </summary>
    public Vector3 finishPosition;
    /// <summary>
    /// Must carry a Counter component; it is raised on a correct drop and reset on a wrong one.
    /// </summary>
    public GameObject counter;

    Vector3 startPosition;
    Vector3 scaleUpSize;
    Vector3 normalScaleSize;

    bool scaleUp;
    bool scaleDown;
    bool scaleUpDown;

    /// <summary>
    /// Lerp factor for the scale animation, grown by deltaTime each frame and reset to 0 when a
    /// scale phase ends.
    /// </summary>
    float speed;

    /// <summary>
    /// Half-width of the square around startPosition inside which Clicked accepts a tap.
    /// </summary>
    float clickRange;
    /// <summary>
    /// Shared by all pieces: the one piece pulsing from a tap or being judged after a drop; null
    /// when there is none.
    /// </summary>
    public static GameObject selected;

    /// <summary>
    /// Pieces already sorted correctly. A wrong drop sends each one back and empties the list.
    /// Every instance's Start assigns a new list, so all pieces use whichever list was created
    /// last.
    /// </summary>
    public static List<GameObject> finished;
    private bool lerpToPosition;
    /// <summary>
    /// Shared target of both the eased move (lerpToPosition) and the steady move (MoveToPosition).
    /// </summary>
    Vector3 lerpPosition;

    /// <summary>
    /// False while a piece is being judged or sits in its box; Move and the return-to-start in
    /// Relesed are skipped then.
    /// </summary>
    bool moveEnabled;
    /// <summary>
    /// Box id the piece currently overlaps, or -1 when it is over no box.
    /// </summary>
    int toKutija;


    /// <summary>
    /// Set for a correct drop: moves the piece at a fixed step toward boxPosition and then toward
    /// finishPosition.
    /// </summary>
    bool MoveToPosition;

    // Use this for initialization
    void Start()
    {
        toKutija = -1;
        moveEnabled = true;
        clickRange = 0.5f;
        startPosition = transform.position;
        finished = new List<GameObject>();
        selected = null;


        speed = 0;
        scaleUpSize = new Vector3(1.2f, 1.2f, 1f);
        normalScaleSize = transform.localScale;


    }

    // Update is called once per frame
    void Update()
    {
        // Each phase lerps from the current scale with a factor that grows every frame, so the
        // target is reached at the latest once speed reaches 1 (about a second of frame time).
        // Unity's approximate Vector3 equality then ends the phase. With scaleUpDown set, the two
        // phases hand over to each other, giving a continuous pulse.
        if (scaleUp)
        {
            speed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(this.transform.localScale, scaleUpSize, speed);
            if (transform.localScale == scaleUpSize)
            {
                speed = 0;
                scaleUp = false;
                if (scaleUpDown)
                {
                    scaleDown = true;
                }
            }
        }
        else if (scaleDown)
        {
            speed += Time.deltaTime;
            transform.localScale = Vector3.Lerp(this.transform.localScale, normalScaleSize, speed);
            if (transform.localScale == normalScaleSize)
            {
                speed = 0;
                scaleDown = false;
                if (scaleUpDown)
                {
                    scaleUp = true;
                }
            }
        }

        // Eases 13% of the remaining distance per frame and relies on approximate Vector3 equality
        // to stop. Example: 1 unit away leaves 0.87, then about 0.76, and so on.
        if (lerpToPosition)
        {
            transform.position = Vector3.Lerp(transform.position, lerpPosition, 0.13f);
            if (transform.position == lerpPosition)
            {
                // On reaching a point other than the start, a piece that also has a Slovo
                // component is masked and retargeted to finishPosition. The check below then stays
                // false and easing continues toward the new point.
                if (gameObject.GetComponent<SpriteRenderer>() != null && lerpPosition != startPosition)
                {
                    if (gameObject.GetComponent<Slovo>() != null)
                    {
                        gameObject.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                        gameObject.GetComponent<Slovo1>().lerpPosition = transform.parent.TransformPoint(gameObject.GetComponent<Slovo1>().finishPosition);
                    }
                }

                if (transform.position == lerpPosition)
                {
                    lerpToPosition = false;
                }

            }
        }

        // Fixed step of 0.003 units per frame, so the speed depends on frame rate. On arrival the
        // piece, its first child, its second child and that child's first child are shown only
        // inside the sprite mask, and the target moves on to finishPosition. The move ends only
        // once that point is reached too.
        if (MoveToPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, lerpPosition, 0.003f);
            if (transform.position == lerpPosition)
            {
                if (gameObject != null)
                {


                    // The piece's own SpriteRenderer is read without a null check, so every piece
                    // that can be sorted must have one.
                    gameObject.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                    if (gameObject.transform.childCount != 0)
                    {
                        if (gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                        {
                            gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                        }
                        if (gameObject.transform.childCount > 1)
                        {
                            if (gameObject.transform.GetChild(1).transform.childCount != 0)
                            {
                                if (gameObject.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                                {
                                    gameObject.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                                }
                            }
                            if (gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
                            {
                                gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                            }
                        }
                    }
                    gameObject.GetComponent<Slovo1>().lerpPosition = transform.parent.TransformPoint(gameObject.GetComponent<Slovo1>().finishPosition);
                }

                if (transform.position == lerpPosition)
                {
                    MoveToPosition = false;
                }

            }
        }

    }


    /// <summary>
    /// Starting a drag clears any tap-selected piece first, then plays a single scale-up and stops
    /// any move so the piece can follow the pointer.
    /// </summary>
    public void Pressed()
    {
        DeactivateSelected();

        scaleUpDown = false;
        scaleUp = true;

        scaleDown = false;
        lerpToPosition = false;
        MoveToPosition = false;

    }

    /// <summary>
    /// Shrinks back and, if still movable, heads home. When the piece is over a box, the drop is
    /// judged afterwards. Because lerpToPosition is already set and shares lerpPosition, a correct
    /// judgement turns that easing toward boxPosition as well.
    /// </summary>
    public void Relesed()
    {

        scaleDown = true;
        scaleUp = false;

        if (moveEnabled)
        {
            lerpPosition = startPosition;
            lerpToPosition = true;
        }

        if (toKutija != -1)
        {
            ToKutija(toKutija);
        }

    }

    public void Clicked()
    {

        // Counts as a tap only while the piece is strictly inside clickRange of its start on both
        // axes. Example: start (2, 1) with clickRange 0.5 accepts (2.3, 1.4) but not (2.6, 1).
        if (this.transform.position.x > startPosition.x - clickRange && this.transform.position.x < startPosition.x + clickRange)
        {
            if (this.transform.position.y > startPosition.y - clickRange && this.transform.position.y < startPosition.y + clickRange)
            {
                scaleUpDown = true;
                scaleUp = true;
                selected = this.gameObject;
            }
        }

    }

    public void Move()
    {
        if (moveEnabled)
        {
            // The screen point's z is the piece's depth from the camera, so the piece keeps its
            // current z when the camera faces along the z axis.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 objPos = Camera.main.ScreenToWorldPoint(mousePos);

            transform.position = objPos;
        }
    }

    /// <summary>
    /// Ends the selected piece's pulse, scales it down and makes it movable again; does nothing
    /// when no piece is selected.
    /// </summary>
    public void DeactivateSelected()
    {
        if (selected != null)
        {
            selected.GetComponent<Slovo1>().moveEnabled = true;
            selected.GetComponent<Slovo1>().scaleUpDown = false;
            selected.GetComponent<Slovo1>().scaleUp = false;
            selected.GetComponent<Slovo1>().scaleDown = true;
            selected = null;
        }
    }



    private void OnTriggerEnter(Collider other)
    {

        // Two names share id 1. Any other collider leaves the current id unchanged, so the last
        // recognised box entered wins.
        if (other.gameObject.name.Equals("kutijaEgipat"))
            toKutija = 3;
        else if (other.gameObject.name.Equals("kutijaGrcka"))
            toKutija = 1;
        else if (other.gameObject.name.Equals("kutijaRim"))
            toKutija = 2;
        else if (other.gameObject.name.Equals("Kutija"))
            toKutija = 1;
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving any recognised box clears the id, even if the piece still overlaps another box.
        if (other.gameObject.name.Equals("kutijaEgipat") || other.gameObject.name.Equals("kutijaGrcka") || other.gameObject.name.Equals("kutijaRim") || other.gameObject.name.Equals("Kutija"))
        {
            toKutija = -1;
        }
    }

    /// <summary>
    /// Makes this piece the selected one and locks it before judging, so KutijaClick acts on it.
    /// </summary>
    public void ToKutija(int id)
    {
        selected = this.gameObject;

        moveEnabled = false;

        KutijaClick(id);
    }

    public void KutijaClick(int id)
    {

        // With no selected piece nothing is judged.
        if (selected != null)
        {
            if (selected.GetComponent<Slovo1>().kutija == id)
            {
                // Correct: the collider is turned off so the piece gets no more trigger events, it
                // starts its steady move to boxPosition, it joins finished, and the counter goes
                // up.
                selected.GetComponent<Collider>().enabled = false;
                selected.GetComponent<Slovo1>().lerpPosition = selected.GetComponent<Slovo1>().boxPosition.transform.position;
                selected.GetComponent<Slovo1>().MoveToPosition = true;
                finished.Add(selected);
                counter.GetComponent<Counter>().IncriseCounter();
            }
            else
            {
                // Wrong: every finished piece is made movable again, eased back to its start and
                // unmasked on the same child layout as in Update. The judged piece was never
                // added, so it simply eases home from Relesed.
                foreach (GameObject item in finished)
                {
                    item.GetComponent<Collider>().enabled = true;
                    item.GetComponent<Slovo1>().moveEnabled = true;
                    item.GetComponent<Slovo1>().lerpPosition = item.GetComponent<Slovo1>().startPosition;
                    item.GetComponent<Slovo1>().lerpToPosition = true;
                    item.GetComponent<Slovo1>().MoveToPosition = false;
                    item.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                    if (item.transform.childCount != 0)
                    {
                        if (item.transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                        {
                            item.transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                        }
                        if (item.transform.childCount > 1)
                        {
                            if (item.transform.GetChild(1).transform.childCount != 0)
                            {
                                if (item.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>() != null)
                                {
                                    item.transform.GetChild(1).transform.GetChild(0).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                                }
                            }
                            if (item.transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
                            {
                                item.transform.GetChild(1).GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                            }
                        }
                    }
                }
                // Clearing after the loop keeps the list unchanged while it is being enumerated.
                finished.Clear();
                counter.GetComponent<Counter>().ResetCounter();
            }
            // Both outcomes end by dropping the selection, which re-enables movement on the judged
            // piece.
            DeactivateSelected();
        }
    }

}
