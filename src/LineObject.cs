/*
 * Slides an object left or right in steps of pomeraj, easing toward the target each frame, and
 * wraps around at the ends.
 */
using UnityEngine;

public class LineObject : MonoBehaviour { 
    public static float pomeraj;
    public static float speed;

    Vector3 newPosition;
    bool move;
    // Use this for initialization
    void Start () {
        newPosition = transform.localPosition;

        // These static values are reset by every instance's Start.
        pomeraj = 2;
        speed = 0.1f;
       
        }
	
	// Update is called once per frame
	void Update () {
        
       if (move)
        {
            // Moves 10% of the remaining distance each frame; Unity's approximate Vector3 equality
            // ends the motion.
            transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, speed);
            if(transform.localPosition == newPosition)
            {
                move = false;
            }
        }


    }

    public void ToLeft() {

        newPosition.x -= pomeraj;

        // With steps of 2 from 0 the targets are -2, -4, then -6 snaps straight to 2 with no
        // easing; ToRight likewise snaps from 4 to -4.
        if (newPosition.x <= -6 )
        {
            transform.localPosition = new Vector3(2, transform.localPosition.y, transform.localPosition.z);
            newPosition.x = 2;
        }
        else
        {
            move = true;
        }

    }

    public void ToRight() {

        newPosition.x += pomeraj;

        if (newPosition.x == 4)
        {
            transform.localPosition = new Vector3(-4, transform.localPosition.y, transform.localPosition.z);
            newPosition.x = -4;
        }
        else
        {
            move = true;
        }

    }
}
