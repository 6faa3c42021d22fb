/*
 * Moves the object across a horizontal plane toward where the mouse is clicked or held, turning it
 * to face that spot. Each frame the pointer ray is cut with a plane through the object. The hit
 * becomes the destination, and MoveTowards closes the gap at moveSpeed.
 */
using UnityEngine;

public class moveOnMouseClick : MonoBehaviour
{
    private Transform myTransform;
    private Vector3 destinationPosition;
    private float destinationDistance;
    public float moveSpeed;

    void Start()
    {
        myTransform = transform;
        destinationPosition = myTransform.position;
    }

    void Update()
    {
        destinationDistance = Vector3.Distance(destinationPosition, myTransform.position);

        // Inside 0.5 the speed drops to 0, and above it the speed is 3. At exactly 0.5 the last
        // value stays, and the move below is skipped.
        if (destinationDistance < 0.5)
        {
            moveSpeed = 0f;
        }
        else if (destinationDistance > 0.5)
        {
            moveSpeed = 3f;
        }

        // A hotControl of 0 means no IMGUI control holds the mouse, so clicks on GUI controls do
        // not move the object.
        if (Input.GetMouseButtonDown(0) && GUIUtility.hotControl == 0)
        {
            // The plane passes through the object and faces up, so the target keeps the object's
            // height.
            Plane XZplane = new Plane(Vector3.up, myTransform.position);
            Ray MouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            float distance = 0;

            if (XZplane.Raycast(MouseRay, out distance))
            {

                Vector3 TestPosition = MouseRay.GetPoint(distance);
                destinationPosition = MouseRay.GetPoint(distance);
                // Facing is set right away; the position follows over later frames.
                Quaternion rotation = Quaternion.LookRotation(TestPosition - transform.position);

                myTransform.rotation = rotation;
            }
        }
        else if (Input.GetMouseButton(0) && GUIUtility.hotControl == 0)
        {

            Plane XZplane = new Plane(Vector3.up, myTransform.position);
            Ray MouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            float distance = 0;

            if (XZplane.Raycast(MouseRay, out distance))
            {

                Vector3 TestPosition = MouseRay.GetPoint(distance);
                destinationPosition = MouseRay.GetPoint(distance);

                Quaternion rotation = Quaternion.LookRotation(TestPosition - transform.position);

                myTransform.rotation = rotation;
            }
        }

        if (destinationDistance > 0.5)
        {
            // Example: at 60 fps and a speed of 3, the object covers 0.05 units per frame.
            myTransform.position = Vector3.MoveTowards(myTransform.position, destinationPosition, moveSpeed * Time.deltaTime);
        }
    }
}
