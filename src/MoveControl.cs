/*
 * Pushes the rigidbody in the XY plane from the Horizontal and Vertical axes while its rotation
 * and Z movement stay frozen.
 */
using UnityEngine;

public class MoveControl : MonoBehaviour
{
    public float speed = 1f;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
    }

    private void FixedUpdate()
    {
        float moveX = Input.GetAxis("Horizontal") * speed;
        float moveY = Input.GetAxis("Vertical") * speed;
        Vector3 movement = new Vector3(moveX, moveY, 0);
        Physics.gravity = new Vector3(0f, 0f, -1f);
        // Speed is applied twice, so axis 1 with speed 2 gives force 4.
        rb.AddForce(movement * speed);
    }
}
