/*
 * Forwards EventSystem pointer down, up, click and drag callbacks to UnityEvents set in the
 * inspector, but only while the static TouchController.interactable flag is true. The persistent
 * listeners on those events can also be switched Off and back to RuntimeOnly, either all together
 * or one click listener by index. EnableDisableAll combines the two: it silences everything now
 * and turns it back on after a delay.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIObjectClickEvents : MonoBehaviour, IDragHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent onPointerDown;
    public UnityEvent onPointerUp;
    public UnityEvent onPointerClick;
    public UnityEvent onPointerDrag;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnPointerDown(PointerEventData data)
    {
        // When the flag is false the pointer event is dropped, not queued, so releasing the flag
        // later does not replay it.
        if (TouchController.interactable)
        {
            onPointerDown.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (TouchController.interactable)
        {
            onPointerUp.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        if (TouchController.interactable)
        {
            onPointerClick.Invoke();
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (TouchController.interactable)
        {
            onPointerDrag.Invoke();
        }
    }

    public void EnableOnClick(int index)
    {
        // Only the click event's persistent listener at this inspector index changes; the other
        // three events keep their states.
        onPointerClick.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }

    public void TutorialBackgroundClick()
    {
        // Only sets the static flag; nothing in this component clears it again.
        Tutorial.clickOnBackground = true;
    }

    /// <summary>
    /// SetPersistentListenerState touches only listeners wired in the inspector; listeners added
    /// from code with AddListener still fire.
    /// </summary>
    public void DisableAll()
    {
        for (int i = 0; i < onPointerDown.GetPersistentEventCount(); i++)
        {
            onPointerDown.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
        for (int i = 0; i < onPointerUp.GetPersistentEventCount(); i++)
        {
            onPointerUp.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
        for (int i = 0; i < onPointerClick.GetPersistentEventCount(); i++)
        {
            onPointerClick.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
        for (int i = 0; i < onPointerDrag.GetPersistentEventCount(); i++)
        {
            onPointerDrag.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
    }
    /// <summary>
    /// Every persistent listener becomes RuntimeOnly, including ones set Off in the inspector, so
    /// earlier per-listener states are not restored.
    /// </summary>
    public void EnableAll()
    {
        for (int i = 0; i < onPointerDown.GetPersistentEventCount(); i++)
        {
            onPointerDown.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }
        for (int i = 0; i < onPointerUp.GetPersistentEventCount(); i++)
        {
            onPointerUp.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }
        for (int i = 0; i < onPointerClick.GetPersistentEventCount(); i++)
        {
            onPointerClick.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }
        for (int i = 0; i < onPointerDrag.GetPersistentEventCount(); i++)
        {
            onPointerDrag.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
        }
    }
    public void EnableDisableAll(float delay)
    {
        DisableAll();
        // Invoke looks EnableAll up by its name string, so renaming that method breaks this
        // silently; a second call before the delay elapses leaves two pending re-enables.
        Invoke("EnableAll", delay);
    }
}
