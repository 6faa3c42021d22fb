/*
 * Defines a rectangle in the parent's local space and tests whether points lie strictly inside it.
 * With sceneSize set, Awake replaces the inspector bounds with the camera's visible area projected
 * onto this object's depth. Exception fields carve holes: a point inside any active exception
 * rectangle counts as outside. Taster writes maxY on these fields from its own position.
 */
using UnityEngine;

public class FieldOfMove : MonoBehaviour
{

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public bool sceneSize;
    public GameObject[] fieldOfException;
    private void Awake()
    {
        if (sceneSize)
        {
			// Viewport point (0.01, 0.01) is near the bottom-left and (0.99, 1) is the top-right,
			// whatever the variable names say. The depth puts both points on this object's Z
			// plane.
			Vector3 maxPos = Camera.main.ViewportToWorldPoint(new Vector3(0.01f, 0.01f, this.transform.position.z - Camera.main.transform.position.z));
			Vector3 minPos = Camera.main.ViewportToWorldPoint(new Vector3(0.99f, 1f, this.transform.position.z - Camera.main.transform.position.z));
			// Converting into the parent's space makes the bounds comparable with the
			// localPosition values used in the checks.
			Vector3 tempmax = this.transform.parent.InverseTransformPoint(maxPos);
			Vector3 tempmin = this.transform.parent.InverseTransformPoint(minPos);
            minX = tempmax.x;
            maxX = tempmin.x;
            minY = tempmax.y;
            maxY = tempmin.y;
        }
    }


    public bool IsInTheField()
    {
        Vector3 temp = this.transform.localPosition;
        // The comparisons are strict, so a point exactly on an edge counts as outside.
        if (temp.x > minX && temp.y > minY && temp.x < maxX && temp.y < maxY)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsInTheField(Vector3 localPosition)
    {
        if (localPosition.x > minX && localPosition.y > minY && localPosition.x < maxX && localPosition.y < maxY)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsInTheFieldWithException(Vector3 localPosition)
    {
        for (int i = 0; i < fieldOfException.Length; i++)
        {
            // Each exception object needs its own FieldOfMove; inactive ones are ignored.
            if (fieldOfException[i].activeInHierarchy && fieldOfException[i].GetComponent<FieldOfMove>().IsInTheField(localPosition))
            {
                return false;
            }
        }
        if (localPosition.x > minX && localPosition.y > minY && localPosition.x < maxX && localPosition.y < maxY)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Nudges each out-of-range axis 0.1 toward the field per call instead of clamping. For
    /// example, x = minX - 0.3 becomes minX - 0.2, so it takes repeated calls to get back inside.
    /// </summary>
    public Vector3 BorderVector(Vector3 localPosition)
    {
        Vector3 retVal = localPosition;
        if (localPosition.x < minX)
        {
            retVal.x = retVal.x + 0.1f;
        }
        if (localPosition.x > maxX)
        {
            retVal.x = retVal.x - 0.1f;
        }
        if (localPosition.y < minY)
        {
            retVal.y = retVal.y + 0.1f;
        }
        if (localPosition.y > maxY)
        {
            retVal.y = retVal.y - 0.1f;
        }
        return retVal;
    }

}
