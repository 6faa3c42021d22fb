/*
 * Fires UnityEvents when a collider whose GameObject name exactly equals otherName enters or
 * leaves this trigger, for both 3D and 2D physics. Enter callbacks store the object in otherObj
 * and mark its AssetItemMouseController as inside. With onRelese set, onOtherEnter waits for a
 * mouse-button release while otherObj still matches. Exit clears otherObj and done and fires
 * onOtherExit. The stay callbacks, when enabled, repeat enter or exit while done is false, so done
 * records that enter has already fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterEvent : MonoBehaviour
{
    public string otherName;
    public bool onRelese;
    public UnityEvent onOtherEnter;
    public UnityEvent onOtherExit;
    public GameObject otherObj;
    public bool useOnTriggerStay;
    public bool useOnTriggerStayOnly;
    public float disableAfterInvoking;

    /// <summary>
    /// Set once onOtherEnter fires and cleared on exit; it stops the stay callbacks from firing
    /// repeatedly.
    /// </summary>
    private bool done;
    /// <summary>
    /// On the frame the left button is released, fires onOtherEnter if the matching object is still
    /// recorded as inside.
    /// </summary>
    private void Update()
    {
        if (onRelese)
            if (Input.GetMouseButtonUp(0))
        {
                if(otherObj != null && otherObj.name.Equals(otherName))
                {
                    done = true;
                    onOtherEnter.Invoke();
                }
        }
    }
    private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name.Equals(otherName))
            {
                otherObj = other.gameObject;
                if(otherObj.GetComponent<AssetItemMouseController>() != null)
                {
                otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            }
                // Without onRelese the event fires right on entry; with it, only otherObj is
                // recorded and Update fires later.
                if (!onRelese)
                {
                    onOtherEnter.Invoke();
                    done = true;
                }
            }
        }
    private void OnTriggerEnter2D(Collider2D other)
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

    public void TurnOffAndOnPhisics()
    {
        StartCoroutine(WaitToEnterInLevel());
    }

    /// <summary>
    /// Polls every frame until LevelUI is active in the hierarchy, then makes the Rigidbody
    /// non-kinematic so physics moves it.
    /// </summary>
    IEnumerator WaitToEnterInLevel()
    {
        while (!LevelController.instance.LevelUI.activeInHierarchy)
        {
            yield return null;
        }

        GetComponent<Rigidbody>().isKinematic = false;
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
    private void OnTriggerExit2D(Collider2D other)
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
    /// When done is false, any object staying in the trigger fires enter if its name matches (with
    /// onRelese, only records it) and exit if it does not, every physics step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
      
        if (useOnTriggerStay)
        {
            if (!done)
            {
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
    }

    /// <summary>
    /// With useOnTriggerStayOnly, any staying collider overwrites otherObj every physics step,
    /// whatever its name.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (useOnTriggerStayOnly)
        {
            otherObj = other.gameObject;
        }
            if (useOnTriggerStay)
        {
            if (!done)
            {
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
    }

    /// <summary>
    /// The two methods act on different events: one disables an enter listener, the other enables
    /// an exit listener.
    /// </summary>
    public void DeactivateListenerOnCloseOnEnter(int index)
    {
        onOtherEnter.SetPersistentListenerState(index, UnityEventCallState.Off);
    }

    public void ActivateListenerOnCloseOnExit(int index)
    {
        onOtherExit.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }
}
