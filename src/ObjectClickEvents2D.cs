/*
 * Raises press, release, click and drag UnityEvents from Unity's mouse callbacks on this object's
 * collider, each only while TouchController.interactable is true. A release counts as a click only
 * when a 2D ray from the main camera through the pointer hits this same object, so releasing
 * elsewhere fires onRelesedEvent without onClick. EnableAll and DisableAll turn all persistent
 * listeners of the four events on or off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ObjectClickEvents2D : MonoBehaviour
{

	public UnityEvent onPressedEvent;
	public UnityEvent onRelesedEvent;

	public UnityEvent onClick;
	public UnityEvent onDrag;

	void OnMouseDown()
	{
		if(TouchController.interactable)
			onPressedEvent.Invoke ();
	}

	void OnMouseUp()
	{
		if(TouchController.interactable)
		{
			onRelesedEvent.Invoke();
			if(RaycastHit2DCheck())
				onClick.Invoke();
		}
	}

	void OnMouseDrag(){
		if(TouchController.interactable)
		{
			onDrag.Invoke();

		}
	}

	bool RaycastHit2DCheck ()
	{
		RaycastHit2D ray = Physics2D.GetRayIntersection (Camera.main.ScreenPointToRay(Input.mousePosition));
		// GetRayIntersection returns only the first collider along the ray, so another 2D collider
		// in front of this object blocks the click.
		if(ray)
			if (ray.collider.gameObject == this.gameObject) 
			{
				return true;
			}
		return false;
	}

	public void EnableAll()
	{
		for(int i  =0 ; i < onPressedEvent.GetPersistentEventCount() ; ++i)
		{
			onPressedEvent.SetPersistentListenerState(i,UnityEventCallState.RuntimeOnly);
		}
		for(int i = 0; i < onRelesedEvent.GetPersistentEventCount(); ++i)
		{
			onRelesedEvent.SetPersistentListenerState(i,UnityEventCallState.RuntimeOnly);
		}
		for(int i = 0; i < onClick.GetPersistentEventCount(); ++i)
		{
			onClick.SetPersistentListenerState(i,UnityEventCallState.RuntimeOnly);
		}
		for(int i  =0 ; i < onDrag.GetPersistentEventCount() ; ++i)
		{
			onDrag.SetPersistentListenerState(i,UnityEventCallState.RuntimeOnly);
		}
	}

	public void DisableAll()
	{
		for(int i  =0 ; i < onPressedEvent.GetPersistentEventCount() ; ++i)
		{
			onPressedEvent.SetPersistentListenerState(i,UnityEventCallState.Off);
		}
		for(int i = 0; i < onRelesedEvent.GetPersistentEventCount(); ++i)
		{
			onRelesedEvent.SetPersistentListenerState(i,UnityEventCallState.Off);
		}
		for(int i = 0; i < onClick.GetPersistentEventCount(); ++i)
		{
			onClick.SetPersistentListenerState(i,UnityEventCallState.Off);
		}
		for(int i  =0 ; i < onDrag.GetPersistentEventCount() ; ++i)
		{
			onDrag.SetPersistentListenerState(i,UnityEventCallState.Off);
		}
	}


}
