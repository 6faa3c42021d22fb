/*
 * Moves one ball of a board puzzle between numbered points and keeps a shared goal counter in
 * step. A press or click makes this ball the static selected one. A point object then calls
 * SetCurrentFree, sets currentPoint and calls MoveToNextPoint, which starts a slide run in Update
 * and raises or lowers the counter. Red balls score on points 2 and 4, the others on 6 and 8.
 * Restart puts four balls, their links and the points' taken flags back to one fixed layout.
 */
using UnityEngine;
using UnityEngine.Events;

public class BilogyLvl3_ballMove1 : MonoBehaviour
{
    public bool red;
    public newCounter cou;
    public UnityEngine.Events.UnityEvent onMove;
    public GameObject[] balls;
    public GameObject[] points;
    bool restart;
    Vector3 finishPosition;

    /// <summary>
    /// Shared by every ball: the one ball that point and direction objects act on, or null when
    /// none is chosen.
    /// </summary>
    public static BilogyLvl3_ballMove1 selected;
    /// <summary>
    /// IDs of the points this ball may move to. Point scripts overwrite elements 0 and 1 after each
    /// move, so it needs at least two.
    /// </summary>
    public int[] possibleMoves;
    /// <summary>
    /// One-based ID of the point the ball sits on, since SetCurrentFree reads points[currentPoint -
    /// 1].
    /// </summary>
    public int currentPoint;

    private int nextPoint;
    private int previousPoint;

    //Lerp
    private bool isLerping;
    private Vector3 startLerpPos;
    private Vector3 endLerpPos;

    /// <summary>
    /// Lerp progress from 0 to 1, reset after each move.
    /// </summary>
    private float distance;

    /// <summary>
    /// Set by SetCurrentFree when the ball leaves one of its goal points, so the next non-goal
    /// arrival takes one off the counter.
    /// </summary>
    bool canDecrise;

    /// <summary>
    /// Despite its name, it enables nothing: it stops any pulse and clears the shared selection.
    /// </summary>
    public void ActivateColliders()
    {
        pulsballs.instance.StopPulsing();
        selected = null;
    }

    public void DeactivateColliders()
    {
        foreach (GameObject p in points)
        {
            p.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Turns the persistent onMove listener at index on for play mode; the index must exist among
    /// the event's persistent listeners.
    /// </summary>
    public void ActivateOnMoveListener(int index)
    {
        onMove.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

    public void DeactivateOnMoveListener(int index)
    {
        onMove.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Static fields are not reset with the scene, so the shared selection and the pulsing ball
        // are cleared when this ball starts.
        selected = null;
        pulsballs.pulsingBall = null;
        isLerping = false;
    }

    public void Click()
    {
        // Selects this ball and asks pulsballs to start pulsing it after its 0.1 s delay.
        selected = this;
        pulsballs.instance.Clicked(gameObject);
    }

    public void Pressed()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        selected = this;
        // Lets a BiologyLvl3Direction hover move this ball once. Any pulse stops while the ball is
        // held.
        BiologyLvl3Direction.enable = true;
        pulsballs.instance.StopPulsing();
    }

    public void Relese()
    {
        selected = null;
        pulsballs.instance.StopPulsing();
        BiologyLvl3Direction.enable = false;
    }

    /// <summary>
    /// Expects currentPoint to already hold the destination. Example: a red ball leaving goal 4 for
    /// point 3 has canDecrise set, so it takes one off, while arriving at 2 adds one instead.
    /// </summary>
    public void MoveToNextPoint(Vector3 pointPosition)
    {
        startLerpPos = transform.position;
        endLerpPos = pointPosition;
        isLerping = true;

        if (red)
        {
            if (currentPoint == 2 || currentPoint == 4)
            {
                cou.IncriseCounter();
            }
            else if (canDecrise)
            {
                cou.DecriseCounter();
                canDecrise = false;
            }
        }
        else if (!red)
        {
            if (currentPoint == 6 || currentPoint == 8)
            {
                cou.IncriseCounter();
            }
            else if (canDecrise)
            {
                cou.DecriseCounter();
                canDecrise = false;
            }
        }

        onMove.Invoke();
    }

    /// <summary>
    /// Must run before currentPoint changes, because it judges the point being left. The flag is
    /// set only when that point is one of this ball's goals.
    /// </summary>
    public void SetCurrentFree()
    {
        if (red)
        {
            if (currentPoint == 2 || currentPoint == 4)
            {
                canDecrise = true;
            }
            else canDecrise = false;
        }
        if (!red)
        {
            if (currentPoint == 6 || currentPoint == 8)
            {
                canDecrise = true;
            }
            else canDecrise = false;
        }

        // Frees the point being left so another ball may take it.
        points[currentPoint - 1].GetComponent<BiologyLvl3_Point>().taken = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isLerping)
        {
            // The step is fixed per frame, so a full slide takes 15 frames (0.07 × 15 = 1.05)
            // whatever the frame rate.
            distance += 0.07f;
            this.transform.position = Vector3.Lerp(startLerpPos, endLerpPos, distance);
            // The x test can end a slide early: a move with no change in x snaps on its first
            // frame. The final assignment removes any leftover gap.
            if (this.transform.position.x == endLerpPos.x || distance >= 1)
            {
                distance = 0;
                this.transform.position = endLerpPos;
                isLerping = false;
            }
        }
    }

    public void Restart()
    {
        if (!restart)
        {
            selected = null;
            restart = false;
            isLerping = false;
            BiologyLvl3Direction.enable = false;
            // Fixed start layout: balls 0 to 3 sit on points 6, 8, 4 and 2, which are marked taken
            // while the odd points are free.
            balls[0].transform.localPosition = new Vector3(-1.419f, -1.259f, 0);
            balls[1].transform.localPosition = new Vector3(1.392f, -1.258f, 0);
            balls[2].transform.localPosition = new Vector3(-1.414f, 1.13f, 0);
            balls[3].transform.localPosition = new Vector3(1.396f, 1.132f, 0);
            points[0].GetComponent<BiologyLvl3_Point>().taken = false;
            points[1].GetComponent<BiologyLvl3_Point>().taken = true;
            points[2].GetComponent<BiologyLvl3_Point>().taken = false;
            points[3].GetComponent<BiologyLvl3_Point>().taken = true;
            points[4].GetComponent<BiologyLvl3_Point>().taken = false;
            points[5].GetComponent<BiologyLvl3_Point>().taken = true;
            points[6].GetComponent<BiologyLvl3_Point>().taken = false;
            points[7].GetComponent<BiologyLvl3_Point>().taken = true;
            pulsballs.instance.StopPulsing();
            // Clears the trigger record on the four starting points.
            points[1].GetComponent<OnTriggerEnterEvent>().otherObj = null;
            points[3].GetComponent<OnTriggerEnterEvent>().otherObj = null;
            points[5].GetComponent<OnTriggerEnterEvent>().otherObj = null;
            points[7].GetComponent<OnTriggerEnterEvent>().otherObj = null;
            // Each ball's two links and its point are reset to match the layout above.
            balls[0].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[0] = 1;
            balls[0].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[1] = 3;
            balls[0].GetComponent<BilogyLvl3_ballMove1>().currentPoint = 6;
            balls[1].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[0] = 3;
            balls[1].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[1] = 5;
            balls[1].GetComponent<BilogyLvl3_ballMove1>().currentPoint = 8;
            balls[2].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[0] = 1;
            balls[2].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[1] = 7;
            balls[2].GetComponent<BilogyLvl3_ballMove1>().currentPoint = 4;
            balls[3].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[0] = 5;
            balls[3].GetComponent<BilogyLvl3_ballMove1>().possibleMoves[1] = 7;
            balls[3].GetComponent<BilogyLvl3_ballMove1>().currentPoint = 2;
        }
    }
}
