/*
 * Drags one scene item that belongs to an asset bar entry and checks its drops against an ordered
 * sequence. The static counter is shared by every instance and is reset by the asset bar's Start.
 * A drop or click fires the first or second UnityEvent only when that event's order number equals
 * the counter, and then advances the counter. Trigger enter and exit with the destination object
 * set the flag that Relesed reads. While the pointer is past the bar's maxRight edge, the item's
 * sprites are hidden and the item counts as back in the bar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class AssetItemMouseControllerLvl1 : MonoBehaviour 
{

	public GameObject asset;
	public GameObject destination;
	public int orderForDestination;
	public int orderForDestination2;
	public bool enableCounter;
	public UnityEvent onDestinationRelesed;
	public UnityEvent onDestinationRelesed2;
	public bool enterInDestination;
	public bool draging;
	public GameObject senka;
	/// <summary>
	/// Each accepted drop or click adds one, so the next accepted order number is one higher.
	/// </summary>
	public static int counter;
	 
	private Vector3 oldPosition;
	private Vector3 boundsPosition;
    private bool move;
	private bool moveInAssets;

	/// <summary>
	/// Example: with counter 2 and orderForDestination 2, counter becomes 3 and
	/// onDestinationRelesed fires. If neither order matches, the item is deactivated only when
	/// enableCounter is set. Afterwards the item is deactivated unless it is meant to stay open, in
	/// which case it is only marked as no longer shown on the scene.
	/// </summary>
	public void Relesed()
	{
		draging = true;
		if(enterInDestination)
		{
			if(orderForDestination == counter)
			{
				counter++;
				onDestinationRelesed.Invoke();
			}
			else if(orderForDestination2 == counter)
			{
				counter++;
				onDestinationRelesed2.Invoke();
			}
			else if(enableCounter)
			{
				asset.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
			}
			enterInDestination = false;
		}
		if(!asset.GetComponent<AssetBarItemMuzickoLvl1>().stayOpenAfterDestinationRelese)
		{
			asset.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
		}
		else
		{
			asset.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene = false;
		}
	}

	public void SetEnterInDestination(bool b)
	{
		enterInDestination = b;
	}

	/// <summary>
	/// Same ordering check as Relesed without needing the trigger overlap, but a mismatch always
	/// deactivates the item.
	/// </summary>
	public void ClicOnDestination()
	{
		if(orderForDestination == counter)
		{
			counter++;
			onDestinationRelesed.Invoke();
		}
		else if(orderForDestination2 == counter)
		{
			counter++;
			onDestinationRelesed2.Invoke();
		}
		else
		{
			asset.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject == destination)
		{
			enterInDestination = false;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == destination)
		{
			enterInDestination = true;
		}
	}

	/// <summary>
	/// move is set only when the mouse button goes down in the same frame the object is enabled. In
	/// that case, following starts only if the ray hits this object. Otherwise move keeps its
	/// earlier value.
	/// </summary>
	private void OnEnable()
	{
		if(senka != null)
		{
			senka.SetActive(false);
		}
		draging = true;
		GetComponent<Collider>().enabled = true;
		if(Input.GetMouseButtonDown(0))
		{
        	GameObject obj = RaycastFunct2DCamera(Input.mousePosition);
			if(obj == gameObject)
			{
        	   move = true;
			}
			else{
				move = false;
			}

		}
	}
	private void Update()
	{
		// Releasing the button stops follow-the-pointer dragging until the next enable.
		if(Input.GetMouseButtonUp(0))
		{
			if(move)
			{
				move = false;
			}
		}
		if(move)
		{
			Draging();
		}
	}

	/// <summary>
	/// Casts from the main camera through the screen point, after Vector3.forward * 90.71f is added
	/// to it, over at most 30 units. Returns the hit object, or null on a miss.
	/// </summary>
	GameObject RaycastFunct2DCamera(Vector3 tach)
    {   


        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(tach + Vector3.forward * 90.71f), out hit, 30 ))
        {
            GameObject ray = hit.transform.gameObject;
            return ray;
        }
        return null;
	}

	public void Draging()
	{
		if(draging)
		{
			// Using the camera-to-object z distance makes ScreenToWorldPoint return a point on the
			// item's own depth plane.
			Vector3 reference = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
			Vector3 vec = Camera.main.ScreenToWorldPoint(reference);
			// moveInAssets makes the hide happen once per crossing. While the pointer stays past
			// maxRight, the position is not updated.
			if(vec.x > AssetBarItemMuzickoLvl1.maxRight && moveInAssets == false)
			{
				asset.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene = false;
				moveInAssets = true;
				ShowWholeSpriteAndMasks(false);

			}
			else if(vec.x < AssetBarItemMuzickoLvl1.maxRight)
			{
				if(moveInAssets)
				{
					{
						asset.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene = true;
						moveInAssets = false;
						ShowWholeSpriteAndMasks(true);
					}
				}
				// The pointer point is converted to parent space for the FieldOfMove check. If it
				// is outside the field, the item stays where it is.
				Vector3 localPos = transform.parent.InverseTransformPoint(vec);
                if (GetComponent<FieldOfMove>() != null)
                {
					if(GetComponent<FieldOfMove>().IsInTheFieldWithException(localPos))
                    {
                    	transform.position = vec;
                    }
                }
				else
				{
					transform.position = vec;
				}

			}
		}
	}

	
	/// <summary>
	/// Must run before Move, since Move uses this stored pointer position to compute each step.
	/// </summary>
	public void Pressed()
	{
		 Vector3 reference = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
		 oldPosition = Camera.main.ScreenToWorldPoint(reference);
	}

	public void Move()
	{
	        Vector3 reference = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
			Vector3 vec = Camera.main.ScreenToWorldPoint(reference);
			if(vec.x > AssetBarItemMuzickoLvl1.maxRight && moveInAssets == false)
			{
				asset.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene = false;
				moveInAssets = true;
				ShowWholeSpriteAndMasks(false);
			}
			else if(vec.x < AssetBarItemMuzickoLvl1.maxRight)
			{
				if(moveInAssets)
				{
					asset.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene = true;
					moveInAssets = false;
					ShowWholeSpriteAndMasks(true);
				}
				Vector3 localPos = transform.parent.InverseTransformPoint(vec);
                if (GetComponent<FieldOfMove>() != null)
                {
                    // Tests the item's current local position rather than the new one. A step that
                    // leaves the field is still applied, and the next call takes the out-of-field
                    // branch.
                    if(GetComponent<FieldOfMove>().IsInTheFieldWithException(transform.localPosition))
                    {
                    	// Relative drag: with oldPosition x 1 and pointer x 1.5, the item moves
                    	// +0.5 in x, and z is forced to 8.
                    	Vector3 newposition3 = transform.position - (oldPosition - vec);
						newposition3.z = 8;
                    	transform.position = newposition3;
						oldPosition = vec;
						boundsPosition = Vector3.zero;
                    }
					else
					{
						// Vector3.zero means unset. The first out-of-field pointer point is kept,
						// and the item snaps to the pointer only when the pointer moves back
						// toward the origin from that point. For example, with a kept x of 3, a
						// pointer at x 2.5 snaps.
						if(boundsPosition == Vector3.zero)
						{
							boundsPosition = vec;
						}
						if(boundsPosition.x > 0 && boundsPosition.x > vec.x)
						{
							transform.position = vec;
						}
						else if(boundsPosition.x < 0 && boundsPosition.x < vec.x)
						{
							transform.position = vec;
						}
						else if(boundsPosition.y > 0 && boundsPosition.y > vec.y)
						{
							transform.position = vec;
						}
						else if(boundsPosition.y < 0 && boundsPosition.y < vec.y)
						{
							transform.position = vec;
						}
					}
                }
				else
				{
					Vector3 newposition3 = transform.position - (oldPosition - vec);
             		newposition3.z = 8;
                    transform.position = newposition3;
					oldPosition = vec;
				}
			}
	}

	public void setDraging(bool b)
	{
		draging = b;
	}

	/// <summary>
	/// Toggles this renderer, all child renderers and masks, and the optional senka renderer
	/// together.
	/// </summary>
	public void ShowWholeSpriteAndMasks(bool b)
	{
		GetComponent<SpriteRenderer>().enabled = b;
		foreach(SpriteRenderer obj in transform.GetComponentsInChildren<SpriteRenderer>())
		{
			obj.enabled = b;
		}
		foreach(SpriteMask obj in transform.GetComponentsInChildren<SpriteMask>())
		{
			obj.enabled = b;
		}
		if(senka != null)
		{
			senka.GetComponent<SpriteRenderer>().enabled = b;
		}
	}
	 
}
