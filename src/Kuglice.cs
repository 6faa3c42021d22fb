/*
 * Runs a mini-game in which KuglicaPiece objects stay locked until the table is cleared with the
 * right asset; after that, their click listeners turn on. The places array maps slots to the
 * pieces currently in them. Once at least two are in, CheckFinish checks every placed piece. On
 * success it tears down the colliders, marks the hint step and, after timed delays, shows the
 * opened box. ResetAll puts every piece back and rebuilds places from kugliceHint.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Kuglice : MonoBehaviour 
{
	public Sprite cisto;
	public GameObject triggers;
    public GameObject kuglicaTwo;
    public GameObject kuglicaFive;
    public GameObject kutijaOtvorena;

    public GameObject[] places;
    public GameObject[] positions;
    public GameObject[] kugliceHint;
	public BoxCollider kutijaZatvorena;

	public GameObject brojke;

	public PointerAnim pa;
	public BoxCollider background;

	bool once =false;

	/// <summary>
	/// Public count of inserted pieces, changed outside this class; CheckFinishOnKuglicaInsert and
	/// ClearTable act on it only once it reaches 2.
	/// </summary>
	public int kugliceIn=0;

	[HideInInspector]public bool cleared=false;

	void Start () 
	{
		SetKuglice(false);
	}

	public void CheckFinishOnKuglicaInsert()
	{
		if(kugliceIn>=2)
		{
			StartCoroutine(CheckFinish());
		}
		
	}

	/// <summary>
	/// Swaps the first child's sprite to cisto and unlocks the pieces. If two or more are already
	/// in, brojke is shown and the zoom's fade-out sprites are fetched again.
	/// </summary>
	public void ClearTable() 
	{
		transform.GetChild(0).GetComponent<SpriteRenderer>().sprite=cisto;
		SetKuglice(true);
		triggers.SetActive(true);
		cleared =true;
		if(kugliceIn>=2)
		{
			brojke.SetActive(true);
			transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
		}
	}

	public void CheckClearTable()
	{
		Debug.Log("CheckClearTable");
		// Only the asset named "13.1.AB-antiros" clears the table; afterwards its item's
		// onDestinationRelesed event is invoked.
		if(AssetBar.selected!=null && AssetBar.selected.name.Equals("13.1.AB-antiros"))
		{
			ClearTable();
			AssetBar.selected.GetComponent<AssetBarItem>().item.GetComponent<AssetItemMouseController>().onDestinationRelesed.Invoke();
		}
	}

	/// <summary>
	/// Toggles only the first persistent listener (index 0) of each place's press and release
	/// events between RuntimeOnly and Off. Each non-null place therefore needs an ObjectClickEvents
	/// with at least one such listener.
	/// </summary>
	public void SetKuglice(bool b)
	{
		foreach(GameObject go2 in places)
		{
			if(go2!=null)
			{
				if(b)
				{
					go2.GetComponent<ObjectClickEvents>().onPressedEvent.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
					go2.GetComponent<ObjectClickEvents>().onRelesedEvent.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
				}
				else
				{
					go2.GetComponent<ObjectClickEvents>().onPressedEvent.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
					go2.GetComponent<ObjectClickEvents>().onRelesedEvent.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
				}
				
			}
			
		}
		if(b)
		{
			kuglicaTwo.GetComponent<ObjectClickEvents>().EnableAll();
			kuglicaFive.GetComponent<ObjectClickEvents>().EnableAll();
		}
		else
		{
			kuglicaTwo.GetComponent<ObjectClickEvents>().DisableAll();
			kuglicaFive.GetComponent<ObjectClickEvents>().DisableAll();
		}
		

	}

	public IEnumerator CheckFinish()
	{
		// One empty slot is tolerated, and a second null aborts. Each placed object passes only if
		// its name parses to its own positionID; for example, an object named "3" needs positionID
		// 3, and a name that does not parse yields 0.
		once=false;
		for(int a=0; a<places.Length; a++)
		{


			if(places[a]!=null)
			{
				int id=0;
				int.TryParse(places[a].name, out id);
				if(id!=places[a].GetComponent<KuglicaPiece>().positionID)
				{
					Debug.Log("Greska");
					yield break;
				}
			}
			else
			{
				if(once)
				{
					Debug.Log("Kuglica missing");
					yield break;
				}
				else
				{
					once = true;
				}
			}

			
		}

		if(KuglicaPiece.selected!=null && KuglicaPiece.selected.GetComponent<KuglicaPiece>()!=null)
		{
			KuglicaPiece.selected.GetComponent<KuglicaPiece>().Deselect();
		}

		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		Debug.Log("Finish");
		background.enabled =false;
		SetKuglice(false);
		foreach(BoxCollider bc in GetComponentsInChildren<BoxCollider>())
		{
			Destroy(bc);
		}
		kutijaZatvorena.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(10);
		HintWithAssets.instance.SetStepsDone(5);
		// kutijaZatvorena is a BoxCollider, so this removes only that collider, after its
		// MiniGameContrloller listener was switched off above.
		Destroy(kutijaZatvorena);
		// The opened box appears about 2.4 s after success: 1.4 s here plus the 1 s Invoke of
		// Finish.
		yield return new WaitForSeconds(1.4f);
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        Invoke("Finish",1f);
	}

	private void Finish()
	{
		background.enabled =true;
		kutijaOtvorena.SetActive(true);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OTVARANJE_METALNE_KUTIJE);
	}

	/// <summary>
	/// Aims the pointer at the first active position and enables its collider; with none active,
	/// nothing changes.
	/// </summary>
	public void CheckFirstFree()
	{
		for(int a=0; a<positions.Length; a++)
		{
			if(positions[a].activeSelf)
			{
				pa.SetDestinationTransform(positions[a].transform);
				positions[a].GetComponent<BoxCollider>().enabled=true;
				break;
			}
			
		}
		
	}

	public void ResetAll()
	{
		Debug.Log("Reset All");
		for(int a=0; a<positions.Length; a++)
		{
			positions[a].SetActive(true);
			BoxCollider slotCollider = positions[a].GetComponent<BoxCollider>();
			if(slotCollider!=null)
			{
				slotCollider.enabled=true;
			}
		}
		if(KuglicaPiece.selected!=null)
		{
			KuglicaPiece.selected.GetComponent<KuglicaPiece>().Deselect();
		}
		for(int a=0; a<places.Length; a++)
		{
			if(places[a]!=null && places[a].GetComponent<KuglicaPiece>()!=null)
			{
				places[a].GetComponent<KuglicaPiece>().RestartPosition();
			}
		}
		for(int a=0; a<places.Length; a++)
		{
			places[a]=null;
		}

		// resetID is 1-based: a piece with resetID 3 goes back into places[2], so each value must
		// lie between 1 and places.Length. Slots that no hint piece claims stay null.
		for(int a=0; a<kugliceHint.Length; a++)
		{
			places[kugliceHint[a].GetComponent<KuglicaPiece>().resetID-1]=kugliceHint[a];
		}

		
	}
}
