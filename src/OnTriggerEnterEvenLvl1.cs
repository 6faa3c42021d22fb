/*
 * Watches for a collider whose GameObject name equals otherName and raises onOtherEnter and
 * onOtherExit for it. In release mode the entering object is only remembered, and the enter event
 * waits until the left mouse button is released while that object is still inside. The done flag
 * records that enter has fired and is cleared on exit, which gates the optional stay handling.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterEvenLvl1 : MonoBehaviour {

    public string otherName;
    public bool onRelese;
    public UnityEvent onOtherEnter;
    public UnityEvent onOtherExit;
    public GameObject otherObj;
    public bool useOnTriggerStay;

    private bool done;
	// Update is called once per frame
	void Update () {
	    // Fires on every left-button release while the matching object stays inside, because
	    // nothing here clears otherObj.
	    if(onRelese && Input.GetMouseButtonUp(0) && otherObj != null && otherObj.name.Equals(otherName))
        {
            done = true;
            onOtherEnter.Invoke();
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals(otherName))
        {
            otherObj = other.gameObject;
            // Tells a dragged item that has AssetItemMouseControllerLvl1 that it is over its
            // destination; the exit handler sets this back to false.
            if (otherObj.GetComponent<AssetItemMouseControllerLvl1>() != null)
                otherObj.GetComponent<AssetItemMouseControllerLvl1>().enterInDestination = true;
            if (!onRelese)
            {
                onOtherEnter.Invoke();
                done = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Equals(otherName))
        {
            otherObj = other.gameObject;
            otherObj.GetComponent<AssetItemMouseControllerLvl1>().enterInDestination = true;
            if (!onRelese)
            {
                onOtherEnter.Invoke();
                done = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Equals(otherName))
        {
            // Clearing otherObj means a later release no longer fires enter.
            otherObj = null;
            if (other.GetComponent<AssetItemMouseControllerLvl1>() != null)
                other.GetComponent<AssetItemMouseControllerLvl1>().enterInDestination = false;
            done = false;
            onOtherExit.Invoke();
        }
    }

    /// <summary>
    /// With stay enabled this runs every physics step until done is set, so enter (outside release
    /// mode) or exit may be invoked repeatedly.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(useOnTriggerStay && !done)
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
