/*
 * Runs one slot of an on-screen asset bar and the scene object (item) that the slot can put into
 * the world. Pressed records where the pointer went down. Select handles taps, which either select
 * a slot or combine it with the slot already in AssetBar.selected. DragOnScene splits a drag into
 * two cases: left of maxRight it pulls the item onto the scene, and right of it it slides the slot
 * up or down in the bar. Relesed ends the gesture by merging, handing the item to its
 * AssetItemMouseController, or sending it back to the bar. The static AssetBar.selected and
 * maxRight are shared by every slot, and maxRight is also read by AssetItemMouseController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AssetBarItem : MonoBehaviour
{
	/// <summary>
	/// Raised after a merge, either at once or through FinishMerge.
	/// </summary>
	public UnityEvent MergeAssets;

	public GameObject item;

	public GameObject backgroundColor;

	public bool showedOnScene;

	public bool returnToAssetsOnRelese;

	public bool stayOpenAfterDestinationRelese;

	public bool sameTimeWithMinigame;

	public bool showOnAssetbar;

	public bool MergeWithoutChange;

	/// <summary>
	/// When entry i matches, the merge code passes entry i + 1 to AssetBar as the third argument.
	/// The trigger callbacks store the matched index in enterToOtherAssetIndex.
	/// </summary>
	public GameObject[] connectWithOtherAsset;

	public static float pomerajULevo;

	/// <summary>
	/// World x that separates the scene (left) from the bar (right). It is shared by all slots, so
	/// whichever Start or DragOnScene ran last decides its value.
	/// </summary>
	public static float maxRight;

	/// <summary>
	/// How far the pointer must move up or down from pressedPosition before a drag right of
	/// maxRight slides the slot. Start sets it to 0.3.
	/// </summary>
	public static float pomerajGoreDole;

	/// <summary>
	/// When not zero, this replaces the default distance of 8 from the camera used to turn the
	/// pointer into a world position.
	/// </summary>
	public float Zoffset;

	private bool draging;

	private bool dragingInAssets;

	private bool dragOut;

	/// <summary>
	/// -1 when no linked slot is overlapped; otherwise the index of the overlapped entry in
	/// connectWithOtherAsset.
	/// </summary>
	private int enterToOtherAssetIndex;

	private bool enterToDestination;

	private Vector3 pressedPosition;

	public Vector3 sceneScale;

	public Vector3 startOutScale;

	private Vector3 scaleMovePosition;

	/// <summary>
	/// Progress of the scale-up in Update. It grows by 0.005 on each frame where the item may move,
	/// and the animation ends at 0.2.
	/// </summary>
	private float scale;

	public bool scaleUp;

	/// <summary>
	/// Set by Relesed and Deactivate to halt the Update animation. Only SetForDraging clears it
	/// again.
	/// </summary>
	private bool stop;

	private int layerOrder;

	private Color on;

	private Color off;

	private Vector3 startPos;

	private Vector3 objPosition;

	/// <summary>
	/// The item's sprite sorting order saved in Pressed and put back in Relesed.
	/// </summary>
	private int sortingOrderItem;

	private float offset;

	private void Awake()
	{
		GetComponent<FadeInImage>().FadeIn();
	}

	private void Start()
	{
		// Saved for ReturnToStartPosition.
		startPos = base.transform.position;
		Vector3 position = new Vector3(0f, 0f, 0f);
		// Creates the highlight from LevelController's prefab as a sibling under the same parent
		// and centres it. Selection is shown by switching its Image colour between on and off.
		GameObject gameObject = (GameObject)Object.Instantiate(LevelController.instance.SelectStatePrefab, position, base.transform.rotation, base.transform.parent);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		backgroundColor = gameObject;
		scaleMovePosition = base.transform.position;
		Color color = backgroundColor.GetComponent<Image>().color;
		// on is the prefab colour with alpha 0.6; off is the prefab colour unchanged.
		on = new Color(color.r, color.g, color.b, 0.6f);
		off = color;
		backgroundColor.GetComponent<Image>().color = off;
		pomerajGoreDole = 0.3f;
		pomerajULevo = 0.1f;
		enterToOtherAssetIndex = -1;
		// Without showOnAssetbar the boundary sits at 90% of the screen width; with it, at the
		// right edge. Both are measured 8 units from the camera.
		if (!showOnAssetbar)
		{
			maxRight = Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width * 0.9f, (float)Screen.height, 8f)).x;
		}
		else
		{
			maxRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 8f)).x;
		}
		// A zero orderForDestination2 becomes -1, so it cannot match the shared counter while the
		// counter is 0.
		if (item != null && item.GetComponent<AssetItemMouseController>() != null && item.GetComponent<AssetItemMouseController>().orderForDestination2 == 0)
		{
			item.GetComponent<AssetItemMouseController>().orderForDestination2 = -1;
		}
	}

	public void SetMoveBool(bool b)
	{
		item.GetComponent<AssetItemMouseController>().setMove(b);
	}

	/// <summary>
	/// Runs the pick-up animation started by SetForDraging. Vector3.Lerp clamps its factor, so with
	/// scale * 8 the item reaches full sceneScale at scale 0.125, which takes 25 steps of 0.005.
	/// The animation still runs until scale reaches 0.2, which is 40 steps.
	/// </summary>
	private void Update()
	{
		if (!scaleUp || stop)
		{
			return;
		}
		if (scale < 0.2f)
		{
			showedOnScene = true;
			// Stops the item's own controller from dragging while this animation moves it.
			item.GetComponent<AssetItemMouseController>().setDraging(false);
			Vector3 worldPoint;
			if (Zoffset != 0f)
			{
				worldPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Zoffset - Camera.main.transform.position.z);
				objPosition = Camera.main.ScreenToWorldPoint(worldPoint);
			}
			else
			{
				worldPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f - Camera.main.transform.position.z);
				objPosition = Camera.main.ScreenToWorldPoint(worldPoint);
			}
			Vector3 position = item.transform.parent.InverseTransformPoint(objPosition);
			// If FieldOfMove rejects the point, neither scale nor the target changes, so the
			// animation pauses while the pointer is outside the field.
			if (item.GetComponent<FieldOfMove>() != null && item.GetComponent<FieldOfMove>().IsInTheFieldWithException(position))
			{
				scaleMovePosition = objPosition;
				item.transform.localScale = Vector3.Lerp(startOutScale, sceneScale, scale * 8f);
				scale += 0.005f;
			}
			else if (item.GetComponent<FieldOfMove>() == null)
			{
				scaleMovePosition = objPosition;
				item.transform.localScale = Vector3.Lerp(startOutScale, sceneScale, scale * 8f);
				scale += 0.005f;
			}
			// Moves the item a fraction (scale) of the remaining distance, so it eases toward the
			// pointer.
			item.transform.position = Vector3.Lerp(item.transform.position, scaleMovePosition, scale);
		}
		else if (!stop)
		{
			// Snaps the item to sceneScale, ends the animation and passes dragging to
			// AssetItemMouseController.
			scale = 0f;
			item.transform.localScale = sceneScale;
			scaleUp = false;
			Debug.Log("Drag");
			item.GetComponent<AssetItemMouseController>().setDraging(true);
		}
	}

	public void TurnOffBackgroundColor()
	{
		backgroundColor.GetComponent<Image>().color = off;
	}

	/// <summary>
	/// Lifts the item's sprite to sorting order 8 until Relesed, turns off zoom and closes an open
	/// mini-game unless sameTimeWithMinigame is set.
	/// </summary>
	public void Pressed()
	{
		if (MergeWithoutChange)
		{
			enterToOtherAssetIndex = -1;
		}
		if (item.GetComponent<SpriteRenderer>() != null)
		{
			sortingOrderItem = item.GetComponent<SpriteRenderer>().sortingOrder;
			item.GetComponent<SpriteRenderer>().sortingOrder = 8;
		}
		TouchController.zoomEnabled = false;
		if (BackgroundController.instance.opened != null && !sameTimeWithMinigame)
		{
			BackgroundController.instance.CloseOpenedMiniGame();
		}
		Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f - Camera.main.transform.position.z);
		Vector3 vector = (pressedPosition = Camera.main.ScreenToWorldPoint(position));
	}

	public void Select()
	{
		// Taps are ignored while the slot is being slid in the bar.
		if (!dragingInAssets)
		{
			if (AssetBar.selected == base.gameObject)
			{
				showedOnScene = false;
				if (item != null)
				{
					item.SetActive(value: false);
				}
				ResetPosition();
				backgroundColor.GetComponent<Image>().color = off;
				AssetBar.selected = null;
				TouchController.zoomEnabled = true;
				return;
			}
			// If another slot is selected and shown on the scene, it is deactivated. If it is not
			// shown, it is combined with this slot when it is listed in connectWithOtherAsset, and
			// deactivated otherwise. In both non-merge cases this slot is then selected.
			if (AssetBar.selected != null)
			{
				if (AssetBar.selected.GetComponent<AssetBarItem>().showedOnScene)
				{
					AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
				}
				else
				{
					for (int i = 0; i < connectWithOtherAsset.Length; i++)
					{
						if (!(connectWithOtherAsset[i] == AssetBar.selected))
						{
							continue;
						}
						SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
						if (MergeWithoutChange)
						{
							AssetBar.MergeWithoutChange(connectWithOtherAsset[i].transform.gameObject, connectWithOtherAsset[i + 1]);
						}
						else
						{
							AssetBar.MergeAssets(base.transform.gameObject, connectWithOtherAsset[i].transform.gameObject, connectWithOtherAsset[i + 1]);
						}
						// Returns without selecting this slot.
						MergeAssets.Invoke();
						return;
					}
					AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
				}
			}
			else if (BackgroundController.instance.opened != null && !sameTimeWithMinigame)
			{
				BackgroundController.instance.CloseOpenedObject();
				return;
			}
			AssetBar.selected = base.gameObject;
			backgroundColor.GetComponent<Image>().color = on;
		}
	}

	/// <summary>
	/// The checks run in this order: a pending merge with an overlapped slot comes first. Otherwise
	/// an item inside its destination is released there. Otherwise a shown item with
	/// returnToAssetsOnRelese goes back to the bar. In the last two cases the slot then snaps back
	/// and all drag state is cleared.
	/// </summary>
	public void Relesed()
	{
		if (item.GetComponent<SpriteRenderer>() != null)
		{
			item.GetComponent<SpriteRenderer>().sortingOrder = sortingOrderItem;
		}
		TouchController.zoomEnabled = true;
		if (connectWithOtherAsset.Length != 0 && enterToOtherAssetIndex != -1)
		{
			Debug.Log("spaja se sa drugim assetom");
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
			if (MergeWithoutChange)
			{
				AssetBar.MergeWithoutChange(base.transform.gameObject, connectWithOtherAsset[enterToOtherAssetIndex + 1]);
				// Clears the index on both slots so a later release does not merge again.
				connectWithOtherAsset[enterToOtherAssetIndex].GetComponent<AssetBarItem>().enterToOtherAssetIndex = -1;
				enterToOtherAssetIndex = -1;
				MergeAssets.Invoke();
				return;
			}
			AssetBar.MergeAssets(connectWithOtherAsset[enterToOtherAssetIndex].transform.gameObject, base.transform.gameObject, connectWithOtherAsset[enterToOtherAssetIndex + 1]);
			enterToOtherAssetIndex = -1;
			// The event and Deactivate run 0.02 s later, through a method looked up by its name.
			// Renaming FinishMerge breaks this.
			Invoke("FinishMerge", 0.02f);
			return;
		}
		else if (item != null && item.GetComponent<AssetItemMouseController>().enterInDestination)
		{
			item.GetComponent<AssetItemMouseController>().Relesed();
		}
		else if (returnToAssetsOnRelese && showedOnScene)
		{
			// Called by its name after 0.02 s.
			Invoke("Deactivate", 0.02f);
		}
		ResetPosition();
		if (item != null)
		{
			item.GetComponent<AssetItemMouseController>().setDraging(true);
		}
		// An item left on the scene keeps full scale and has its x clamped to 80% of maxRight. For
		// example, with maxRight 5, an item at x 4.5 moves to x 4.
		if (!returnToAssetsOnRelese && item != null)
		{
			Debug.Log("!returnToAssetsOnRelese && item != null");
			item.transform.localScale = sceneScale;
			if (item.transform.position.x > maxRight * 0.8f)
			{
				item.transform.position = new Vector3(maxRight * 0.8f, item.transform.position.y, item.transform.position.z);
			}
		}
		draging = false;
		dragingInAssets = false;
		dragOut = false;
		stop = true;
		scale = 0f;
		scaleUp = false;
	}

	/// <summary>
	/// The event is raised before Deactivate clears AssetBar.selected and hides the item.
	/// </summary>
	private void FinishMerge()
	{
		Debug.Log("Merge invoke");
		MergeAssets.Invoke();
		Deactivate();
	}

	/// <summary>
	/// Leaving any linked slot clears the pending merge target, whichever slot is currently
	/// recorded.
	/// </summary>
	private void OnTriggerExit(Collider other)
	{
		for (int i = 0; i < connectWithOtherAsset.Length; i++)
		{
			if (connectWithOtherAsset[i] == other.gameObject)
			{
				enterToOtherAssetIndex = -1;
				break;
			}
		}
	}

	/// <summary>
	/// Records the overlapped linked slot again on each physics step. With MergeWithoutChange,
	/// staying in a collider that is not a linked slot sets the index back to -1.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		for (int i = 0; i < connectWithOtherAsset.Length; i++)
		{
			if (connectWithOtherAsset[i] == other.gameObject)
			{
				enterToOtherAssetIndex = i;
				break;
			}
			if (MergeWithoutChange)
			{
				enterToOtherAssetIndex = -1;
			}
		}
	}

	/// <summary>
	/// Records the first matching entry.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		for (int i = 0; i < connectWithOtherAsset.Length; i++)
		{
			if (connectWithOtherAsset[i] == other.gameObject)
			{
				enterToOtherAssetIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// Puts the item at the pointer, 8 units from the camera and at full sceneScale. It then shows
	/// the item and highlights the slot, and does nothing if the item is already shown.
	/// </summary>
	public void SetActiveOnScene()
	{
		if (!showedOnScene)
		{
			Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f - Camera.main.transform.position.z);
			Vector3 vector = Camera.main.ScreenToWorldPoint(position);
			if (item != null)
			{
				item.transform.localScale = sceneScale;
				item.transform.position = vector;
				item.SetActive(value: true);
			}
			showedOnScene = true;
			backgroundColor.GetComponent<Image>().color = on;
		}
	}

	/// <summary>
	/// Recomputes maxRight at 90% of the viewport width. The drag depth is Zoffset when it is set
	/// and the pointer's x at depth 8 is below 5.3; otherwise it is 8.
	/// </summary>
	public void DragOnScene()
	{
		maxRight = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0f, 8f - Camera.main.transform.position.z)).x;
		Vector3 position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f - Camera.main.transform.position.z);
		Vector3 vector = Camera.main.ScreenToWorldPoint(position);
		if (Zoffset != 0f && vector.x < 5.3f)
		{
			offset = Zoffset;
			Debug.Log(vector.x);
		}
		else
		{
			offset = 8f;
		}
		position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, offset - Camera.main.transform.position.z);
		vector = Camera.main.ScreenToWorldPoint(position);
		// Left of maxRight the item follows the pointer, inside FieldOfMove if there is one, but
		// not while the scale-up animation is moving it. The first such frame calls SetForDraging.
		// dragOut then keeps the slot from sliding for the rest of the gesture.
		if (vector.x < maxRight)
		{
			dragOut = true;
			if (item.GetComponent<FieldOfMove>() != null)
			{
				Vector3 position2 = item.transform.parent.InverseTransformPoint(vector);
				if (item.GetComponent<FieldOfMove>().IsInTheFieldWithException(position2) && !scaleUp)
				{
					item.transform.position = vector;
				}
			}
			else if (!scaleUp)
			{
				item.transform.position = vector;
			}
			if (!draging)
			{
				SetForDraging();
			}
		}
		else
		{
			// For example, after a press at y 1.0, the slot slides only once the pointer is above
			// y 1.3 or below y 0.7.
			if (!(vector.x > maxRight) || (!(pressedPosition.y + pomerajGoreDole < vector.y) && !(pressedPosition.y - pomerajGoreDole > vector.y)))
			{
				return;
			}
			position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 8f);
			vector = Camera.main.ScreenToWorldPoint(position);
			if (!dragingInAssets)
			{
				SetForDragingInAsset();
			}
			// Only the slot's y follows the pointer; x and z stay fixed.
			if (!dragOut)
			{
				base.transform.position = new Vector3(base.transform.position.x, vector.y, base.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Deselects any selected slot and puts this one back in place. The item then starts at the
	/// slot's position and the Update scale-up begins.
	/// </summary>
	public void SetForDraging()
	{
		if (AssetBar.selected != null)
		{
			AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
		}
		ResetPosition();
		item.transform.position = base.transform.position;
		scale = 0f;
		scaleUp = true;
		stop = false;
		showedOnScene = true;
		draging = true;
		dragingInAssets = false;
		AssetBar.selected = base.gameObject;
		item.SetActive(value: true);
		item.GetComponent<AssetItemMouseController>().ShowWholeSpriteAndMasks(b: true);
		backgroundColor.GetComponent<Image>().color = on;
	}

	/// <summary>
	/// Switches to sliding this slot within the bar: the item is hidden and this slot becomes the
	/// selection.
	/// </summary>
	public void SetForDragingInAsset()
	{
		if (AssetBar.selected != null)
		{
			AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
		}
		ResetPosition();
		backgroundColor.GetComponent<Image>().color = on;
		showedOnScene = false;
		draging = false;
		dragingInAssets = true;
		item.SetActive(value: false);
		AssetBar.selected = base.gameObject;
	}

	/// <summary>
	/// Clears AssetBar.selected whatever it holds, even when another slot is selected, then stops
	/// the animation, clears the drag flags, removes the highlight and hides the item.
	/// </summary>
	public void Deactivate()
	{
		AssetBar.selected = null;
		stop = true;
		scaleUp = false;
		draging = false;
		dragingInAssets = false;
		showedOnScene = false;
		backgroundColor.GetComponent<Image>().color = off;
		if (item != null)
		{
			item.SetActive(value: false);
		}
	}

	/// <summary>
	/// Moves the slot to the origin of its parent, unlike ReturnToStartPosition, which uses the
	/// world position saved in Start.
	/// </summary>
	public void ResetPosition()
	{
		base.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Clears the selection and the item reference; the item object itself is left as it is.
	/// </summary>
	public void DeactivateItem()
	{
		AssetBar.selected = null;
		item = null;
	}

	public void SetItem(GameObject obj)
	{
		item = obj;
	}

	public void SetItemPosition(Vector3 position)
	{
		item.transform.localPosition = position;
	}

	public void SetStayOpenAfterDestinationRelese(bool b)
	{
		stayOpenAfterDestinationRelese = b;
	}

	/// <summary>
	/// The two ends of the Update scale-up.
	/// </summary>
	public void SetSceneAndStartScale(Vector3 scene, Vector3 startOut)
	{
		sceneScale = scene;
		startOutScale = startOut;
	}

	public void DisableInteraction()
	{
		// Unity runs the destruction at the end of the current frame.
		Object.Destroy(GetComponent<UIObjectClickEvents>());
	}

	public void ReturnToStartPosition()
	{
		base.transform.position = startPos;
	}
}
