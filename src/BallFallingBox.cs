/*
 * Moves the object down by speed world units every frame, so its rate depends on frame rate. Awake
 * overrides the inspector value with 0.08, which gives 4.8 units per second at 60 frames per
 * second.
 */
using UnityEngine;

public class BallFallingBox : MonoBehaviour {

    public float minX;
    public float maxX;
    public float spaceing;
    public float speed;

    Vector3 oldPosition;

    private void Awake()
    {
        speed = 0.08f;
    }

    // Update is called once per frame
    void Update () {
        transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
    }
}
