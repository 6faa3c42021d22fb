/*
 * Raises onOtherEnter when an object named otherName reaches this trigger. It fires at once, or
 * with onRelese on a left mouse release while the object is inside. It raises onOtherExit when the
 * object leaves and marks the object's AssetItemMouseController as in or out of its destination.
 * Enter is handled for both 3D and 2D, while exit and stay use 3D callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEventTwo : MonoBehaviour 
{
    public string otherName;
    public bool onRelese=false;

    public UnityEvent onOtherEnter;
    public UnityEvent onOtherExit;

    private bool done = false;
    public GameObject otherObj;

    public bool useOnTriggerStay = false;

    private void Update()
    {
       // With onRelese set, every mouse-up while the object is inside fires onOtherEnter again,
       // not only the first.
       if (onRelese && Input.GetMouseButtonUp(0) && otherObj != null && otherObj.name.Equals(otherName))
       {
            done = true;
            onOtherEnter.Invoke();
       } 
    }

    //3D
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals(otherName))
        {
            otherObj = other.gameObject;

            if (otherObj.GetComponent<AssetItemMouseController>() != null)
            {
                otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            }

            if (!onRelese)
            {
                onOtherEnter.Invoke();
                done = true;
            }
        }
    }

    //2D
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Equals(otherName))
        {
            otherObj = other.gameObject;

            if (other.GetComponent<AssetItemMouseController>() != null)
            {
                other.GetComponent<AssetItemMouseController>().enterInDestination = true;
            }

            if (!onRelese)
            {
                onOtherEnter.Invoke();
                done = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Equals(otherName))
        {
            otherObj = null;

            if (other.GetComponent<AssetItemMouseController>() != null)
            {
                other.GetComponent<AssetItemMouseController>().enterInDestination = false;
            }

            done = false;

            onOtherExit.Invoke();
        }
    }

    /// <summary>
    /// Runs only when useOnTriggerStay is set and no enter has been recorded. done is not set here,
    /// so without onRelese, onOtherEnter fires every physics step until an enter or a release sets
    /// it. Any other overlapping object fires onOtherExit on each step.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (useOnTriggerStay && !done)
        {
            if (other.gameObject.name.Equals(otherName))
            {
                otherObj = other.gameObject;
                if (!onRelese) onOtherEnter.Invoke();
            }
            else
            {
                onOtherExit.Invoke();
            }
        }
    }
}
