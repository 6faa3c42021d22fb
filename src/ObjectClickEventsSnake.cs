/*
 * Raises press, release, click and drag events, and while a press is held it raises onOver and
 * onExit as the pointer moves over and leaves this collider. A release counts as a click when a 3D
 * raycast from clickCamera, up to 30 units long, hits this object, and each release also fires
 * onExit.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectClickEventsSnake : MonoBehaviour {

		public UnityEvent onPressedEvent;
		public UnityEvent onRelesedEvent;

		public UnityEvent onClick;
		public UnityEvent onDrag;

	public UnityEvent onOver;
	/// <summary>
	/// When true, onOver fires once per hover until exit or release; when false, it fires every
	/// frame the pressed pointer stays over the object.
	/// </summary>
	public bool onOverLoop;
	private bool overInvoked;

	public UnityEvent onExit;

	private bool pressed;

	public Camera clickCamera;

				
		void OnMouseUp(){
			onRelesedEvent.Invoke ();
			if (RelesedObject () == this.gameObject) {
				Clicked ();
			}
			pressed = false;
			overInvoked = false;
			onExit.Invoke ();
		}

		void OnMouseDown(){
			onPressedEvent.Invoke ();
			pressed = true;
		}

		void OnMouseDrag(){
			onDrag.Invoke();
		}

		public void Clicked(){
			onClick.Invoke ();
		}

		public GameObject RelesedObject(){

			RaycastHit hit;

			// The screen point gets a fixed z offset before the ray is made, and the cast stops at
			// 30 units.
			if(Physics.Raycast(   clickCamera.ScreenPointToRay ( Input.mousePosition + (Vector3.forward * 90.71f)) ,out hit,30))
			{
				return hit.transform.gameObject;
			}

			return null;
		}


	  void OnMouseOver(){
		if (pressed) {
			if (!overInvoked) {		
				onOver.Invoke ();
				if (onOverLoop)
					overInvoked = true;
			}
		}
	}

	void OnMouseExit(){
		if (pressed) {
			onExit.Invoke ();		
			overInvoked = false;
		}		
	}


}
