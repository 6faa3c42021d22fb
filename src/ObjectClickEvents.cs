/*
 * Holds press, release, click and drag UnityEvents for an object but raises only onDrag itself,
 * from OnMouseDrag, and only when TouchController is not zooming and is interactable; onClick
 * fires through InvokeOnClick. The other methods turn persistent listeners on or off, one by index
 * or all at once. RuntimeOnly means the listener runs during play and Off mutes it. The Delay
 * variants schedule EnableAll or DisableAll with Invoke.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectClickEvents : MonoBehaviour {

	public UnityEvent onPressedEvent;
	public UnityEvent onRelesedEvent;

	public UnityEvent onClick;
	public UnityEvent onDrag;

	void OnMouseDrag(){
		if(!TouchController.isZooming && TouchController.interactable)
		{
			onDrag.Invoke();
		}
	}

	/// <summary>
	/// The index counts the persistent listeners set up in the Inspector; listeners added at
	/// runtime with AddListener are not affected.
	/// </summary>
	public void ActivateListenerOnClick(int index)
	{
		onClick.SetPersistentListenerState(index,UnityEventCallState.RuntimeOnly);
	}

	public void DeactivateListenerOnClick(int index)
	{
		onClick.SetPersistentListenerState(index,UnityEventCallState.Off);
	}



	public void DectivateListenerOnRelese(int index)
	{
		onRelesedEvent.SetPersistentListenerState(index,UnityEventCallState.Off);
	}

	/// <summary>
	/// Changes only onDrag; press, release and click listeners keep their state.
	/// </summary>
	public void DisableDrag()
	{
		for(int i = 0; i < onDrag.GetPersistentEventCount(); ++i)
		{
			onDrag.SetPersistentListenerState(i,UnityEventCallState.Off);
		}
	}

	public void EnableDrag()
	{
		for(int i = 0; i < onDrag.GetPersistentEventCount(); ++i)
		{
			onDrag.SetPersistentListenerState(i,UnityEventCallState.RuntimeOnly);
		}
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
		
	/// <summary>
	/// Invoke finds the method by its string name after delay seconds, so renaming EnableAll stops
	/// this from working.
	/// </summary>
	public void EnableAllDelay(float delay)
	{
		Invoke ("EnableAll", delay);
	}

	public void DisableAllDelay(float delay)
	{
		Invoke ("DisableAll", delay);
	}

	/// <summary>
	/// Lets other events or scripts raise onClick, since this class has no mouse handler that fires
	/// it.
	/// </summary>
	public void InvokeOnClick()
	{
		onClick.Invoke ();
	}
}
