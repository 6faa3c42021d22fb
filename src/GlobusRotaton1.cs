/*
 * Turns this object about its z axis while the pointer drags; Pressed stores the start point and
 * Rotation runs on each drag update. Both convert the pointer to a world point at the object's
 * depth. Rotation takes the larger of the x and y moves since the last call, scales it by speed,
 * and takes the sign from the move direction and from the side of the world origin the pointer is
 * on. As a result, dragging along a circle around the origin keeps turning the object the same
 * way.
 */
using UnityEngine;

public class GlobusRotaton1 : MonoBehaviour
{
    public float speed;
    float mouseX;
    float mouseY;
    Vector3 oldPosition;

    bool startMoveUP_LEFT, startMoveDOWN_LEFT, startMoveUP_RIGHT, startMoveDOWN_RIGHT;
    bool rotate;

    public void Pressed()
    {
        // Using the distance between object and camera as depth maps the pointer onto the object's
        // plane, so moves are measured in world units.
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mousePos);

    
    }

    public void Rotation()
    {
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 newPosition = Camera.main.ScreenToWorldPoint(mousePos);

        float mx = Mathf.Abs(oldPosition.x - newPosition.x);
        float my = Mathf.Abs(oldPosition.y - newPosition.y);

        // When the x and y moves are equal, neither branch runs and the object does not turn.
        if (mx > my) // Right / Left move
        {
            if (oldPosition.x < newPosition.x)
            {
                if (newPosition.y > 0) // Right bottom
                {
                    // With speed 20, a 0.5-unit move to the right above the origin lowers z by 10
                    // degrees.
                    mx *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - mx);
                }
                else // Right upper
                {
                    mx *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + mx);
                }
            }
            else
            {
                if (newPosition.y > 0) // Left upper
                {
                    mx *= speed;

                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + mx);
                }
                else // Left bottom
                {
                    mx *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - mx);
                }
            }
        }
        else if(mx < my) // Top / Bottom move
        {
            if (oldPosition.y < newPosition.y) 
            {
                if (newPosition.x > 0) // Top Right
                {
                    my *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + my);
                }
                else // Top left
                {
                    my *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - my);
                }
            }
            else
            {
                if (newPosition.x > 0) // Bottom right
                {
                    my *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - my);
                }
                else // Bottom left
                {
                    my *= speed;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + my);
                }
            }
        }

        // Each move is measured from the previous call, so every update adds only the new
        // movement.
        oldPosition = newPosition;
    }
}
