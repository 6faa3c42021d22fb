/*
 * Each frame, places this object at the target's position plus disposition, keeping its own
 * current value on each axis whose dontFallow flag is set; nothing moves while fallowObject is
 * null. For example, target (1,2,0), disposition (0,1,0) and dontFallowZ with own z 5 give
 * (1,3,5).
 */
using UnityEngine;

public class FallowObject : MonoBehaviour {

    public GameObject fallowObject;

    public Vector3 disposition;

    public bool dontFallowX;
    public bool dontFallowY;
    public bool dontFallowZ;

    // Update is called once per frame
    void Update()
    {
        if (fallowObject != null)
        {
            Vector3 newPos = fallowObject.transform.position + disposition;
            if (dontFallowX)
            {
                newPos.x = transform.position.x;
            }
            if (dontFallowY)
            {
                newPos.y = transform.position.y;
            }
            if (dontFallowZ)
            {
                newPos.z = transform.position.z;
            }
            transform.position = newPos;
        }
    }
}
