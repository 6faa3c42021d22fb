/*
 * A player-dragged box that moves only horizontally. StartBalls, run on press, records the
 * pointer's world position and starts the spawner if it is not running. OnMove shifts the box by
 * the pointer's movement, pins y at -2.37 and clamps x to the range -2.47 to 2.723. ResetPosition,
 * called by BallFalling on a mistake, returns the box to its start and sets ended, which blocks
 * dragging until spawning starts again.
 */
using UnityEngine;

public class BoxController : MonoBehaviour {

    public GameObject zvezdica;

    public float speed;

    public GameObject ballSpowner;

    public float minX;

    public float maxX;

    Vector3 targetPos;

    Vector3 startPos;

    Vector3 oldPosition;

    bool ended;

    bool once;

    public GameObject[] ballsInside;

    // Use this for initialization
    void Start () {
        ended = false;
        targetPos = transform.position;
        startPos = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void SetStepDoneOne()
    {
        // Reports hint step 0 at most once per box instance.
        if (!once)
        {
            HintWithAssets.instance.SetStepDone(0);
            once = true;
        }
    }

    public void StartBalls()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODEN_BOX);
        Vector3 screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z); //Racunanje kordinante miša u svetu
        // Recording the press point makes the first OnMove delta start from here, not from an
        // older drag.
        oldPosition = Camera.main.ScreenToWorldPoint(screenPos);
        // ended is cleared only when spawning starts. A mistake clears startBalls through the
        // spawner's Restart, so the next press re-enables dragging.
        if (!BallsSpown.startBalls)
        {
            ended = false;
            BallsSpown.startBalls = true;
            ballSpowner.GetComponent<BallsSpown>().StartBallsSpowning();
        }
    }

    public void OnMove()
    {
        if (!ended)
        {
            Vector3 screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z); //Racunanje kordinante miša u svetu
            Vector3 worldpos = Camera.main.ScreenToWorldPoint(screenPos);
            Vector3 change = worldpos - oldPosition;
            // Zeroing z keeps the box's depth unchanged.
            change.z = 0;
            transform.position = transform.position + change;
            oldPosition = worldpos;
            // Both branches set y to -2.37, so the box never leaves that height.
            if (transform.position.y < -2.37f)
            {
                transform.position = new Vector3(transform.position.x, -2.37f, transform.position.z);
            }
            else if (transform.position.y > -2.37f)
            {
                transform.position = new Vector3(transform.position.x, -2.37f, transform.position.z);
            }

            // For example, a drag to x = 3.0 stops at 2.723.
            if (transform.position.x < -2.47f)
            {
                transform.position = new Vector3(-2.47f, transform.position.y, transform.position.z);
            }
            else if (transform.position.x > 2.723f)
            {
                transform.position = new Vector3(2.723f, transform.position.y, transform.position.z);
            }
        }
    }

    public void ResetPosition()
    {
        ended = true;
        transform.position = startPos;
    }

    /// <summary>
    /// num must be a valid index into ballsInside.
    /// </summary>
    public void ShowBallInside(int num)
    {
        ballsInside[num].SetActive(true);
    }

    public void RemoveBallsInside()
    {
        foreach (var b in ballsInside)
        {
            b.SetActive(false);
        }
    }
}
