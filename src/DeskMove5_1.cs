/*
 * Drag handler for a desk piece. OnMove makes the piece follow the pointer along x within minX and
 * maxX. Pushing the piece past the edge on its own side removes it, and the shared counter turns
 * on the AccelerometerDesk once two pieces are gone.
 */
using UnityEngine;
using UnityEngine.Events;

public class DeskMove5_1 : MonoBehaviour
{
    public UnityEvent onFinished;

    public float minX;
    public float maxX;

    Vector3 targetPos;

    public GameObject sto;

    public bool toLeft;

    /// <summary>
    /// This field is static, so all instances share one count, and each instance's Start resets it
    /// to zero.
    /// </summary>
    static int removed;

    private void Start()
    {
        removed = 0;
        targetPos = transform.position;
        
    }

    void Update()
    {

        

    }

    public void OnMove()
    {
        // Using the object's z distance from the camera as depth makes ScreenToWorldPoint land in
        // the desk's plane.
        targetPos  = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);

        targetPos = Camera.main.ScreenToWorldPoint(targetPos);

        Vector3 pos = new Vector3(targetPos.x, transform.position.y, transform.position.z);

        if (pos.x <= minX)
        {
            if (toLeft)
            {
                removed++;

                if (removed == 2)
                {
                    sto.GetComponent<AccelerometerDesk>().SetAcitve(true);
                }

                onFinished.Invoke();
                // Destroy takes effect at the end of the frame, so the clamped position below is
                // still written during this call.
                Destroy(this.gameObject);
            }

            // Example: with minX -3, a pointer at x -4 on a piece that is not toLeft holds the
            // piece at -3.
            pos = new Vector3(minX, pos.y, pos.z);
        }
        else if (pos.x >= maxX)
        {
            if (!toLeft)
            {
                removed++;

                if (removed == 2)
                {
                    sto.GetComponent<AccelerometerDesk>().SetAcitve(true);
                }

                onFinished.Invoke();
                Destroy(this.gameObject);
            }

            pos = new Vector3(maxX, pos.y, pos.z);
        }
        transform.position = pos;


        
    }
}
