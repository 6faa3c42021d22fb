/*
 * Lets the player drag a ball with the pointer while keeping it from sinking below one of three
 * floor heights, chosen by its local x. senka is shown only while the ball sits near one of those
 * floors. The static move flag gates dragging: callParentBall clears it on hitting a wall, and
 * Pressed sets it again.
 */
using UnityEngine;

public class Ball7_5 : MonoBehaviour {

    public float localYGround;
    public float localYSteps;
    public float localYSteps2;
    public float localXStep;
    public float localXStep2;

    public GameObject senka;

    /// <summary>
    /// Static, so it is shared by every instance of this class.
    /// </summary>
    public static bool move;

    // Use this for initialization
    void Start () {
        move = true;
    }
	
	// Update is called once per frame
	void Update () {

        // The 0.02 tolerance counts a ball resting on a floor. The ground is checked first, then
        // the step between localXStep2 and localXStep, then the region at or left of localXStep2.
        if (transform.localPosition.y < localYGround +0.02f)
        {
            senka.SetActive(true);
        }
        else if (transform.localPosition.y < localYSteps + 0.02f && transform.localPosition.x <= localXStep && transform.localPosition.x >= localXStep2)
        {
            senka.SetActive(true);
        }
        else if (transform.localPosition.y < localYSteps2 + 0.02f && transform.localPosition.x <= localXStep2)
        {
            senka.SetActive(true);
        }
        else
        {
            senka.SetActive(false);
        }

        // Clamps the world position every frame. For example, a ball dragged to x = 5 ends at x =
        // 2.7.
        float x = this.transform.position.x;
        float y = this.transform.position.y;
        x = Mathf.Clamp(x, -6.3f, 2.7f); //granice ekrana
        y = Mathf.Clamp(y, -3.0f, 2.5f);
        this.transform.position = new Vector3(x, y, transform.position.z);

    }

    public void Pressed()
    {
        // The PointCounter7_5 countdown starts only when no hint is playing.
        if (!HintWithAssets.instance.playHint)
        {
            PointCounter7_5.count = true;
        }
        move = true;
    }

    public void OnMove()
    {
        if (move)
        {
            // Passing the camera-to-ball depth makes ScreenToWorldPoint land on the ball's plane.
            Vector3 screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z); //Racunanje kordinante miša u svetu
            Vector3 worldpos = Camera.main.ScreenToWorldPoint(screenPos);

            transform.position = worldpos;

            // The same three floors are applied in step, second step, ground order. For example, a
            // local y below localYSteps with x inside the step range is lifted to exactly
            // localYSteps.
            if (transform.localPosition.y <= localYSteps && transform.localPosition.x <= localXStep && transform.localPosition.x >= localXStep2)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, localYSteps, transform.localPosition.z);
            }
            else if (transform.localPosition.y <= localYSteps2 && transform.localPosition.x <= localXStep2)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, localYSteps2, transform.localPosition.z);
            }
            else if (transform.localPosition.y <= localYGround)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, localYGround, transform.localPosition.z);
            }
        }
    }
}
