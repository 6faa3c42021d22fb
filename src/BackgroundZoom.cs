/*
 * Every frame, moves this object opposite to lupa's offset position, scaled by pomeraj, while
 * keeping its own z.
 */
using UnityEngine;

public class BackgroundZoom : MonoBehaviour
{
    public GameObject lupa;
    public float socivoAddX;
    public float socivoAddY;
    public float pomeraj;
    void Update()
    {
        // Example: lupa at x 1, socivoAddX 0.5 and pomeraj 2 give x = (1 + 0.5) × -2 = -3.
        float newPositionX = (lupa.transform.position.x + socivoAddX) * -pomeraj;
        float newPositionY = (lupa.transform.position.y + socivoAddY) * -pomeraj;
        transform.position = new Vector3(newPositionX, newPositionY, transform.position.z);


    }
}
