/*
 * Drives a scene item that belongs to an asset-bar slot (asset). It follows the pointer and uses
 * trigger callbacks to detect overlap with its destination. On release it raises
 * onDestinationRelesed or onDestinationRelesed2 when its order matches the static counter shared
 * by all items. Update drags it through Draging while move is set, and draging is cleared by
 * AssetBarItem's scale-up until that animation ends. Crossing AssetBarItem.maxRight hides the
 * item's sprites and masks and marks the slot as not shown; coming back shows them again.
 * DragingDirectOnScene and ListenMouseUp pick the item up straight from pickUpObject and release
 * it when the button goes up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class AssetItemMouseController : MonoBehaviour
{
	public GameObject asset;

	public GameObject destination;

	/// <summary>
	/// A destination release counts only when counter equals this value; a match increments counter
	/// so the next item in order can fire.
	/// </summary>
	public int orderForDestination;

	public int orderForDestination2;

	/// <summary>
	/// When set, an out-of-order release into the destination deactivates the slot.
	/// </summary>
	public bool enableCounter;

	public UnityEvent onDestinationRelesed;

	public UnityEvent onDestinationRelesed2;

	public bool enterInDestination;

	public bool draging;

	/// <summary>
	/// When set, onDestinationRelesed fires without checking or advancing the counter.
	/// </summary>
	public bool skipCounter;

	public GameObject senka;

	public float Zoffset;

	/// <summary>
	/// Static, so the order is counted across all items.
	/// </summary>
	public static int counter;

	/// <summary>
	/// Pointer world position from the previous Move step.
	/// </summary>
	private Vector3 oldPosition;

	/// <summary>
	/// Pointer position where Move first left FieldOfMove; Vector3.zero means no position is
	/// recorded.
	/// </summary>
	private Vector3 boundsPosition;

	private bool move;

	/// <summary>
	/// True while the pointer is right of maxRight, over the bar.
	/// </summary>
	private bool moveInAssets;

	private Vector3 objPosition;

	private bool onDestinationRelesedInvoked;

	public GameObject pickUpObject;

	/// <summary>
	/// Example: with counter at 2, orderForDestination 3 and orderForDestination2 2, the second
	/// event fires and counter becomes 3.
	/// </summary>
	public void Relesed()
	{
		draging = true;
		if (enterInDestination)
		{
			if (skipCounter)
			{
				onDestinationRelesed.Invoke();
			}
			else if (orderForDestination == counter)
			{
				counter++;
				onDestinationRelesed.Invoke();
			}
			else if (orderForDestination2 == counter)
			{
				counter++;
				onDestinationRelesed2.Invoke();
			}
			else if (enableCounter)
			{
				asset.GetComponent<AssetBarItem>().Deactivate();
			}
			enterInDestination = false;
		}
		// Whether or not the destination was reached, the slot is deactivated unless
		// stayOpenAfterDestinationRelese is set; in that case it is only marked as not shown.
		if (!asset.GetComponent<AssetBarItem>().stayOpenAfterDestinationRelese)
		{
			asset.GetComponent<AssetBarItem>().Deactivate();
		}
		else
		{
			asset.GetComponent<AssetBarItem>().showedOnScene = false;
		}
	}

	public void SetEnterInDestination(bool b)
	{
		enterInDestination = b;
	}

	/// <summary>
	/// Uses the same order check as Relesed for a tap on the destination. A mismatch always
	/// deactivates the slot, and plays the error sound only when LevelController.currentLevelID is
	/// 61.
	/// </summary>
	public void ClicOnDestination()
	{
		if (skipCounter)
		{
			onDestinationRelesed.Invoke();
		}
		else if (orderForDestination == counter)
		{
			counter++;
			onDestinationRelesed.Invoke();
		}
		else if (orderForDestination2 == counter)
		{
			counter++;
			onDestinationRelesed2.Invoke();
		}
		else
		{
			if (LevelController.currentLevelID == 61)
			{
				SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
			}
			asset.GetComponent<AssetBarItem>().Deactivate();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject == destination)
		{
			enterInDestination = false;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == destination)
		{
			enterInDestination = true;
		}
	}

	/// <summary>
	/// Each activation turns dragging and the collider back on and hides senka. GetMouseButtonDown
	/// is true only on the frame of the press, so move is set only when the item appears on that
	/// frame and the ray hits it.
	/// </summary>
	private void OnEnable()
	{
		if (senka != null)
		{
			senka.SetActive(value: false);
		}
		draging = true;
		if (GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = true;
		}
		if (Input.GetMouseButtonDown(0))
		{
			if (RaycastFunct2DCamera(Input.mousePosition) == base.gameObject)
			{
				move = true;
			}
			else
			{
				move = false;
			}
		}
	}

	private void Update()
	{
		// Releasing the left button ends the drag that Update runs.
		if (Input.GetMouseButtonUp(0) && move)
		{
			move = false;
		}
		if (move)
		{
			Draging();
		}
	}

	/// <summary>
	/// Returns the first object hit within 30 units along the camera ray through the point, or
	/// null.
	/// </summary>
	private GameObject RaycastFunct2DCamera(Vector3 tach)
	{
		if (Physics.Raycast(Camera.main.ScreenPointToRay(tach + Vector3.forward * 90.71f), out var hitInfo, 30f))
		{
			return hitInfo.transform.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Exactly at maxRight, and also while staying right of it, nothing moves. A crossing hides or
	/// shows the item once, and moveInAssets guards against repeating it.
	/// </summary>
	public void Draging()
	{
		if (!draging)
		{
			return;
		}
		Vector3 position;
		if (Zoffset != 0f)
		{
			position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Zoffset - Camera.main.transform.position.z);
			objPosition = Camera.main.ScreenToWorldPoint(position);
		}
		else
		{
			position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f - Camera.main.transform.position.z);
			objPosition = Camera.main.ScreenToWorldPoint(position);
		}
		if (objPosition.x > AssetBarItem.maxRight && !moveInAssets)
		{
			asset.GetComponent<AssetBarItem>().showedOnScene = false;
			moveInAssets = true;
			ShowWholeSpriteAndMasks(b: false);
		}
		else
		{
			if (!(objPosition.x < AssetBarItem.maxRight))
			{
				return;
			}
			if (moveInAssets)
			{
				asset.GetComponent<AssetBarItem>().showedOnScene = true;
				moveInAssets = false;
				ShowWholeSpriteAndMasks(b: true);
			}
			Vector3 vector = base.transform.parent.InverseTransformPoint(objPosition);
			if (GetComponent<FieldOfMove>() != null)
			{
				if (GetComponent<FieldOfMove>().IsInTheFieldWithException(vector))
				{
					base.transform.position = objPosition;
				}
			}
			else
			{
				base.transform.position = objPosition;
			}
		}
	}

	public void Pressed()
	{
		Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, base.transform.position.z - Camera.main.transform.position.z);
		oldPosition = Camera.main.ScreenToWorldPoint(position);
	}

	/// <summary>
	/// Moves the item by the pointer's change since the last step instead of jumping to the
	/// pointer, and fixes z at 8. Pressed must run first to set oldPosition.
	/// </summary>
	public void Move()
	{
		Vector3 position;
		if (Zoffset != 0f)
		{
			position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Zoffset - Camera.main.transform.position.z);
			objPosition = Camera.main.ScreenToWorldPoint(position);
		}
		else
		{
			position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, base.transform.position.z - Camera.main.transform.position.z);
			objPosition = Camera.main.ScreenToWorldPoint(position);
		}
		if (objPosition.x > AssetBarItem.maxRight && !moveInAssets)
		{
			asset.GetComponent<AssetBarItem>().showedOnScene = false;
			moveInAssets = true;
			ShowWholeSpriteAndMasks(b: false);
		}
		else
		{
			if (!(objPosition.x < AssetBarItem.maxRight))
			{
				return;
			}
			if (moveInAssets)
			{
				asset.GetComponent<AssetBarItem>().showedOnScene = true;
				moveInAssets = false;
				ShowWholeSpriteAndMasks(b: true);
			}
			Vector3 v = base.transform.parent.InverseTransformPoint(objPosition);
			if (GetComponent<FieldOfMove>() != null)
			{
				// This field check uses the item's current local position, not the pointer.
				if (GetComponent<FieldOfMove>().IsInTheFieldWithException(base.transform.localPosition))
				{
					Vector3 vector2 = base.transform.position - (oldPosition - objPosition);
					vector2.z = 8f;
					base.transform.position = vector2;
					oldPosition = objPosition;
					boundsPosition = Vector3.zero;
				}
				else
				{
					// Outside the field, the item jumps to the pointer only when the pointer moves
					// back toward 0 on an axis from where it left the field. For example, if it
					// left at x 3, it follows once the pointer's x is below 3. oldPosition is not
					// updated here.
					if (boundsPosition == Vector3.zero)
					{
						boundsPosition = objPosition;
					}
					if (boundsPosition.x > 0f && boundsPosition.x > objPosition.x)
					{
						base.transform.position = objPosition;
					}
					else if (boundsPosition.x < 0f && boundsPosition.x < objPosition.x)
					{
						base.transform.position = objPosition;
					}
					else if (boundsPosition.y > 0f && boundsPosition.y > objPosition.y)
					{
						base.transform.position = objPosition;
					}
					else if (boundsPosition.y < 0f && boundsPosition.y < objPosition.y)
					{
						base.transform.position = objPosition;
					}
				}
			}
			else
			{
				Vector3 vector2 = base.transform.position - (oldPosition - objPosition);
				vector2.z = 8f;
				base.transform.position = vector2;
				oldPosition = objPosition;
			}
		}
	}

	public void setDraging(bool b)
	{
		draging = b;
	}

	public void setMove(bool b)
	{
		move = b;
	}

	/// <summary>
	/// GetComponentsInChildren includes this object's own components and, by default, skips
	/// inactive children.
	/// </summary>
	public void ShowWholeSpriteAndMasks(bool b)
	{
		GetComponent<SpriteRenderer>().enabled = b;
		SpriteRenderer[] componentsInChildren = base.transform.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRenderer in componentsInChildren)
		{
			spriteRenderer.enabled = b;
		}
		SpriteMask[] componentsInChildren2 = base.transform.GetComponentsInChildren<SpriteMask>();
		foreach (SpriteMask spriteMask in componentsInChildren2)
		{
			spriteMask.enabled = b;
		}
		if (senka != null)
		{
			senka.GetComponent<SpriteRenderer>().enabled = b;
		}
	}

	/// <summary>
	/// The index refers to listeners set in the Inspector; RuntimeOnly calls them only in play
	/// mode.
	/// </summary>
	public void DeactivateOnDestinationReleased(int index)
	{
		onDestinationRelesed.SetPersistentListenerState(index, UnityEventCallState.Off);
	}

	public void ActivateOnDestinationReleased(int index)
	{
		onDestinationRelesed.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
	}

	public void OnDestinationInvoke()
	{
		onDestinationRelesed.Invoke();
	}

	public void ChangeDestination(GameObject obj)
	{
		destination = obj;
	}

	/// <summary>
	/// While the item is inactive, nothing happens until the pointer is 0.5 units from
	/// pickUpObject. After that, pickUpObject is hidden and reparented beside the item, the opened
	/// object is closed, the scale comes from AssetToAssetbar, the item is activated and
	/// ListenMouseUp starts. Later calls move both objects to the pointer.
	/// </summary>
	public void DragingDirectOnScene()
	{
		Debug.Log("AssetItemMouseController DragingDirectOnScene");
		Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, base.transform.position.z - Camera.main.transform.position.z);
		Vector3 vector = Camera.main.ScreenToWorldPoint(position);
		if (!base.gameObject.activeInHierarchy)
		{
			if (Vector3.Distance(pickUpObject.transform.position, vector) < 0.5f)
			{
				return;
			}
			SpriteRenderer[] componentsInChildren = pickUpObject.GetComponentsInChildren<SpriteRenderer>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].enabled = false;
			}
			pickUpObject.transform.parent = base.transform.parent;
			pickUpObject.GetComponent<SpriteRenderer>().enabled = false;
			pickUpObject.GetComponent<Collider>().enabled = false;
			BackgroundController.instance.CloseOpenedObject();
			base.transform.localScale = pickUpObject.GetComponent<AssetToAssetbar>().sceneScale;
			base.gameObject.SetActive(value: true);
			// The listener records whether the destination event fired during this pick-up.
			onDestinationRelesed.AddListener(delegate
			{
				onDestinationRelesedInvoked = true;
			});
			onDestinationRelesedInvoked = false;
			StartCoroutine(ListenMouseUp());
		}
		base.transform.position = vector;
		pickUpObject.transform.position = vector;
	}

	/// <summary>
	/// Waits one frame at a time until the left button is up, then releases. If no destination
	/// event fired, pickUpObject's click event is raised and otherObjectOnScene's sprite is shown
	/// again.
	/// </summary>
	private IEnumerator ListenMouseUp()
	{
		while (Input.GetMouseButton(0))
		{
			yield return null;
		}
		Debug.Log("AssetItemMouseController ListenMouseUp mouse Up");
		Relesed();
		if (!onDestinationRelesedInvoked)
		{
			pickUpObject.GetComponent<ObjectClickEvents>().onClick.Invoke();
			pickUpObject.GetComponent<AssetToAssetbar>().otherObjectOnScene.GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	public void SetCounter(bool b)
	{
		enableCounter = b;
	}

	public void SetOrderForDestination(int index)
	{
		orderForDestination = index;
	}

	/// <summary>
	/// Blocks touch input and the hint button for delay seconds. DelayOnDesti, called by its name,
	/// then restores them and raises onDestinationRelesed.
	/// </summary>
	public void InvokeDelay(float delay)
	{
		TouchController.interactable = false;
		LevelController.instance.useHintBtn.interactable = false;
		Invoke("DelayOnDesti", delay);
	}

	private void DelayOnDesti()
	{
		TouchController.interactable = true;
		LevelController.instance.useHintBtn.interactable = true;
		onDestinationRelesed.Invoke();
	}
}
