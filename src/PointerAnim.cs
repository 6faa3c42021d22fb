/*
 * Drives a looping hint pointer. It fades in at a start point, switches to a pressed sprite,
 * slides to a destination, switches back, fades out, then jumps back to the start and repeats.
 * Update runs this as a small state machine over the FadeIn, FadeOut and corutineStarted flags,
 * and the PressedSprite and DestinationDelay coroutines cover the timed pauses between phases.
 * Start and destination can be given as Transforms, as plain vectors wrapped in helper objects, or
 * as tags, optionally after an Invoke delay; the tag forms also re-enable click handlers and
 * colliders on the target objects. Fading acts on child 0's SpriteRenderer when a child exists,
 * otherwise on this object's own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointerAnim : MonoBehaviour
{
	/// <summary>
	/// When set, this Transform is read back into startPosition at the end of each fade-out, so
	/// each loop restarts wherever that object is by then. It must be set before any SetDestination
	/// call, because the speed factor is measured from it.
	/// </summary>
	public Transform startPositionTransform;
	/// <summary>
	/// While this is non-null it is the movement target instead of destinationPosition, and it is
	/// re-read every frame, so a moving target is tracked.
	/// </summary>
	public Transform destinationPositionTransform;
	public Vector3 destinationPosition;
	public Vector3 startPosition;
	/// <summary>
	/// Units moved per frame before scaling by speedMultiply. Start overwrites the inspector value
	/// with 0.13, or with 0.07 when slower is set.
	/// </summary>
	public float speed;
	public Sprite pressedSprite;
	public Sprite relesedSprite;
	public bool slower;
	bool FadeIn = false;
	bool FadeOut = false;
	/// <summary>
	/// Alpha change per frame. Start forces 0.031, so a full fade takes 33 frames: 32 steps reach
	/// 0.992 and the 33rd passes 1.
	/// </summary>
	public float FadeSpeed;
	/// <summary>
	/// When true, the pressed sprite stays on through the fade-out and is swapped back only once
	/// the pointer is fully transparent.
	/// </summary>
	public bool noRelease = false;
	/// <summary>
	/// While true, Update neither moves the pointer nor re-triggers a fade-in; it marks that a
	/// coroutine or SetStartTransform currently owns the pointer.
	/// </summary>
	bool corutineStarted;
	/// <summary>
	/// Once set, this is never cleared here, so child 0 is pushed to sorting order 100 on every
	/// later frame; that requires a child to exist.
	/// </summary>
	bool newOrderForPointer;
	/// <summary>
	/// Distance from start to destination times 0.2, clamped to 0.6..1.4. For example, 5 units
	/// gives 1.0, 2 units gives 0.4 raised to 0.6, and 10 units gives 2.0 cut to 1.4.
	/// </summary>
	float speedMultiply;

	bool once;

	Transform current;
	Transform destination;
	/// <summary>
	/// Helper objects created on first use by SetStartVector and SetDestinationVector and reused
	/// afterwards, so plain vectors can go through the Transform-based code.
	/// </summary>
	GameObject halperObj;
	GameObject halperObj1;
	bool resetOnDestination;
	string currentString;

	/// <summary>
	/// Start runs after the first OnEnable, so its sorting order, speed and fade settings apply
	/// from the first activation on; later re-activations run only OnEnable.
	/// </summary>
	void Start()
	{
		
		if(transform.childCount!=0)
        {
			Color pom = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
			pom.a = 0.0f;
			transform.GetChild(0).GetComponent<SpriteRenderer>().color = pom;
			transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 23;
		}
		else
        {
			Color pom = GetComponent<SpriteRenderer>().color;
			pom.a = 0.0f;
			GetComponent<SpriteRenderer>().color = pom;
			GetComponent<SpriteRenderer>().sortingOrder = 23;
		}
		FadeSpeed = 0.031f;
		// Placing the pointer exactly at startPosition lets the first Update see it at rest and
		// begin a fade-in.
		transform.position = startPosition;
		FadeIn = false;
		FadeOut = false;
		StopAllCoroutines();
		GetComponentInChildren<SpriteRenderer>().sprite = relesedSprite;

		if (!slower)
		{
			speed = 0.13f;
		}
		if(slower)
        {
			speed = 0.07f;
        }
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each activation restarts the loop from a hidden pointer at startPosition and cancels any
	/// coroutine that was mid-phase. Clearing corutineStarted lets the first Update begin a
	/// fade-in.
	/// </summary>
	void OnEnable()
	{
		if (transform.childCount != 0)
		{
			Color pom = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
			pom.a = 0.0f;
			transform.GetChild(0).GetComponent<SpriteRenderer>().color = pom;
			transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 23;
		}
		else
		{
			Color pom = GetComponent<SpriteRenderer>().color;
			pom.a = 0.0f;
			GetComponent<SpriteRenderer>().color = pom;
			GetComponent<SpriteRenderer>().sortingOrder = 21;
		}
		transform.position = startPosition;
		StopAllCoroutines();
		corutineStarted = false;
		GetComponentInChildren<SpriteRenderer>().sprite = relesedSprite;

		if (startPositionTransform != null && destinationPositionTransform != null)
		{
			// Recomputed only when both Transforms exist; vector-based setups get their factor
			// from SetDestinationVector.
			speedMultiply = Mathf.Clamp(Vector3.Distance(startPositionTransform.position, destinationPositionTransform.position) * 0.2f,0.6f,1.4f);
		}
	}

	public void SetOrderHundred()
    {
		newOrderForPointer = true;
    }

	void Update()
	{
		if (newOrderForPointer)
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 100;
		}

		// Phase 1: the pointer is at the start with the released sprite and no coroutine running,
		// so it should fade in. The sprite check stops this from firing again once PressedSprite
		// has pressed it while it is still at the start.
		if (transform.position == startPosition && GetComponentInChildren<SpriteRenderer>().sprite != pressedSprite && !corutineStarted)
		{
			FadeIn = true;
		}
		else if (!corutineStarted)
		{
			// Phase 3: after PressedSprite finishes, the pointer steps toward the target by a
			// fixed amount per frame, not scaled by frame time. MoveTowards lands exactly on the
			// target, which lets the equality check below succeed.
			if (destinationPositionTransform != null)
			{
				transform.position = Vector3.MoveTowards(transform.position, destinationPositionTransform.position, speed * speedMultiply);
			}
			else
			{
				transform.position = Vector3.MoveTowards(transform.position, destinationPosition, speed * speedMultiply);
			}

			// DestinationDelay sets corutineStarted before its first wait and never clears it, so
			// this arrival check and the movement stop until the fade-out finishes.
			if (transform.position == destinationPosition || (destinationPositionTransform != null && transform.position == destinationPositionTransform.position))
			{
				StartCoroutine(DestinationDelay());
			}
		}

		// Phase 2: alpha rises each frame. At full opacity, PressedSprite takes over; it blocks
		// movement for 0.2 s and presses the sprite after 0.05 s.
		if (FadeIn)
		{
			if (transform.childCount != 0)
			{
				Color pom = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
				pom.a += FadeSpeed;
				transform.GetChild(0).GetComponent<SpriteRenderer>().color = pom;
				if (pom.a >= 1.0f)
				{
					FadeIn = false;
					StartCoroutine(PressedSprite());
				}
			}
			else
			{
				Color pom = GetComponent<SpriteRenderer>().color;
				pom.a += FadeSpeed;
				GetComponent<SpriteRenderer>().color = pom;
				if (pom.a >= 1.0f)
				{
					FadeIn = false;
					StartCoroutine(PressedSprite());
				}
			}
		}

		// Phase 4: alpha falls each frame. When the pointer is transparent it goes back to the
		// start, refreshed from startPositionTransform if set, and corutineStarted is cleared so
		// the next Update begins a new loop at Phase 1.
		if (FadeOut)
		{
			if (transform.childCount != 0)
			{
				Color pom = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
				pom.a -= FadeSpeed;
				transform.GetChild(0).GetComponent<SpriteRenderer>().color = pom;
				if (pom.a <= 0.0f)
				{
					FadeOut = false;
					if (noRelease)
					{
						GetComponentInChildren<SpriteRenderer>().sprite = relesedSprite;
					}
					if (startPositionTransform != null)
					{
						startPosition = startPositionTransform.position;
					}
					transform.position = startPosition;
					corutineStarted = false;
					return;
				}
			}
			else
			{
				Color pom = GetComponent<SpriteRenderer>().color;
				pom.a -= FadeSpeed;
				GetComponent<SpriteRenderer>().color = pom;
				if (pom.a <= 0.0f)
				{
					FadeOut = false;
					if (noRelease)
					{
						GetComponentInChildren<SpriteRenderer>().sprite = relesedSprite;
					}
					if (startPositionTransform != null)
					{
						startPosition = startPositionTransform.position;
					}
					transform.position = startPosition;
					corutineStarted = false;
				}
			}
		}
	}

	/// <summary>
	/// Restarts the loop at a new start: it cancels pending coroutines, hides the pointer and sets
	/// FadeIn directly. Setting corutineStarted to true keeps Update from moving the pointer until
	/// PressedSprite clears it. If the object is inactive, the OnEnable run by
	/// SetDestinationTransform clears it instead.
	/// </summary>
	public void SetStartTransform(Transform position)
	{
		if (HintWihtAssetLIST.instance != null && !once)
		{
			once = true;
		}
		StopAllCoroutines();
		GetComponentInChildren<SpriteRenderer>().sprite = relesedSprite;

		if (transform.childCount != 0)
		{
			Color pom = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
			pom.a = 0.0f;
			transform.GetChild(0).GetComponent<SpriteRenderer>().color = pom;
		}
		else
		{
			Color pom = GetComponent<SpriteRenderer>().color;
			pom.a = 0.0f;
			GetComponent<SpriteRenderer>().color = pom;
		}
		FadeIn = true;
		FadeOut = false;
		corutineStarted = true;

		if (transform.childCount != 0)
		{
			// Child 0 is switched off and back on around the jump, so its components get OnDisable
			// and OnEnable while the pointer relocates.
			transform.GetChild(0).gameObject.SetActive(false);
		}
		startPositionTransform = position;
		transform.position = position.position;
		startPosition = position.position;
		if (transform.childCount != 0)
		{
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Requires startPositionTransform to be set, since the speed factor reads it. Activating the
	/// object runs OnEnable only if it was inactive, which resets the loop to startPosition; if it
	/// was already active, the running loop simply heads for the new target.
	/// </summary>
	public void SetDestinationTransform(Transform position)
	{
		destinationPositionTransform = position;
		destinationPosition = position.position;
		speedMultiply = Mathf.Clamp(Vector3.Distance(startPositionTransform.position, destinationPositionTransform.position) * 0.2f, 0.6f, 1.4f);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// current holds the argument until the Invoke fires. A second call within the 1.2 s replaces
	/// it, so both pending calls then use the newest Transform.
	/// </summary>
	public void SetStartTransformDelay(Transform position)
	{
		current = position;
		// Invoke calls by method name, so renaming ApplyStartTransform or ApplyDestinationTransform breaks these silently.
		Invoke("ApplyStartTransform", 1.2f);
	}

	public void SetDestinationDelay(Transform position)
	{
		destination = position;
		Invoke("ApplyDestinationTransform", 1.2f);
	}

	/// <summary>
	/// Same as SetDestinationDelay but fires after 0.03 s; it shares the destination field, so a
	/// later call of either method overrides the other's target.
	/// </summary>
	public void SetDestinationDelayKosarka(Transform position)
	{
		destination = position;
		Invoke("ApplyDestinationTransform", 0.03f);
	}

	void ApplyStartTransform()
	{
		SetStartTransform(current);
	}

	void ApplyDestinationTransform()
	{
		SetDestinationTransform(destination);
	}

	/// <summary>
	/// Wraps a plain position in a reusable helper object placed under the pointer's parent, so
	/// startPositionTransform stays valid for the speed factor and the fade-out reset. Unlike
	/// SetStartTransform, it does not restart the fade.
	/// </summary>
	public void SetStartVector(Vector3 position)
	{
		if (HintWihtAssetLIST.instance != null && !once)
		{
			once = true;
		}
		if (halperObj == null)
		{
			halperObj = new GameObject();
			halperObj.transform.parent = transform.parent;
		}
		transform.position = position;
		startPosition = position;
		halperObj.transform.position = startPosition;
		startPositionTransform = halperObj.transform;
	}

	/// <summary>
	/// Must follow a start setter, because the speed factor reads startPositionTransform.
	/// </summary>
	public void SetDestinationVector(Vector3 position)
	{
		if (halperObj1 == null)
		{
			halperObj1 = new GameObject();
			halperObj1.transform.parent = transform.parent;
		}
		destinationPosition = position;
		halperObj1.transform.position = destinationPosition;
		destinationPositionTransform = halperObj1.transform;
		speedMultiply = Mathf.Clamp(Vector3.Distance(startPositionTransform.position, destinationPositionTransform.position) * 0.2f, 0.6f, 1.4f);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Takes the start from the object GameObject.FindWithTag returns for the tag, and that object
	/// must exist. Its click handlers and every Collider on it are re-enabled first, so the hinted
	/// object can be tapped.
	/// </summary>
	public void SetStartTransform(string positionObjTag)
	{
		if (VitrazCounter.instance != null)
		{
			VitrazCounter.instance.CheckAllForPiece();
		}
		if (HintWihtAssetLIST.instance != null && !once)
		{
			once = true;
		}

		Transform obj = GameObject.FindWithTag(positionObjTag).transform;
		if (obj.GetComponent<UIObjectClickEvents>() != null)
		{
			obj.GetComponent<UIObjectClickEvents>().enabled = true;
			foreach (Collider kolajder in obj.GetComponents<Collider>())
			{
				kolajder.enabled = true;
			}
		}
		if (obj.GetComponent<ObjectClickEvents>() != null)
		{
			obj.GetComponent<ObjectClickEvents>().enabled = true;
			foreach (Collider kolajder in obj.GetComponents<Collider>())
			{
				kolajder.enabled = true;
			}
		}

		SetStartTransform(obj);

		if (obj.gameObject.name.Contains("vitraz"))
		{
			obj.gameObject.GetComponent<BoxCollider>().enabled = true;
			obj.gameObject.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
		}

		// A Boca start picks its own destination from the name of its second child: Zelena goes to
		// tag zelena, Narandzasta to narandzasta, and any other name to ljubicasta.
		if (obj.GetComponent<Boca>() != null)
		{
			string boja = obj.GetChild(1).name;
			if (boja.Equals("Zelena"))
			{
				SetDestinationTransform("zelena");
				return;
			}
			if (boja.Equals("Narandzasta"))
			{
				SetDestinationTransform("narandzasta");
				return;
			}
			SetDestinationTransform("ljubicasta");
		}
	}

	/// <summary>
	/// Arms a one-shot flag: the next tag-based destination that carries a BocaController becomes
	/// the selected bottle and has its colour reset, and then the flag clears.
	/// </summary>
	public void ResetOnDestination(bool b)
	{
		resetOnDestination = b;
	}

	public void SetDestinationTransform(string positionObjTag)
	{
		if (HintWihtAssetLIST.instance != null && !once)
		{
			once = true;
		}

		GameObject obj = GameObject.FindWithTag(positionObjTag);
		if (obj != null && positionObjTag.Equals("VitrazPlace"))
		{
			obj.GetComponent<BoxCollider>().enabled = true;
		}

		// An Empty tag with no matching object triggers a reset. The first of zelena, ljubicasta
		// and narandzasta whose first child is active in the hierarchy is chosen. Every pair whose
		// second child has the matching name is reset and its first-colour sprite cleared, and
		// then the tag is searched again. obj has to be found by then, as the code below
		// dereferences it.
		if (obj == null && positionObjTag.Equals("Empty"))
		{
			GameObject zelena = GameObject.FindWithTag("zelena");
			GameObject ljubicasta = GameObject.FindWithTag("ljubicasta");
			GameObject narandzasta = GameObject.FindWithTag("narandzasta");

			if (zelena != null && zelena.transform.GetChild(0).gameObject.activeInHierarchy)
			{
				foreach (GameObject par in GameObject.FindGameObjectsWithTag("pair"))
				{
					if (par.transform.GetChild(1).name.Equals("Zelena"))
					{
						par.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
						par.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
					}
				}
				obj = GameObject.FindWithTag(positionObjTag);
			}
			else if (ljubicasta != null && ljubicasta.transform.GetChild(0).gameObject.activeInHierarchy)
			{
				foreach (GameObject par in GameObject.FindGameObjectsWithTag("pair"))
				{
					if (par.transform.GetChild(1).name.Equals("Ljubicasta"))
					{
						par.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
						par.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
					}
				}
				obj = GameObject.FindWithTag(positionObjTag);
			}
			else if (narandzasta != null && narandzasta.transform.GetChild(0).gameObject.activeInHierarchy)
			{
				foreach (GameObject par in GameObject.FindGameObjectsWithTag("pair"))
				{
					if (par.transform.GetChild(1).name.Equals("Narandzasta"))
					{
						par.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
						par.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
					}
				}
				obj = GameObject.FindWithTag(positionObjTag);
			}
		}

		Transform cilj = obj.transform;
		if (cilj.GetComponent<ObjectClickEvents>() != null)
		{
			cilj.GetComponent<ObjectClickEvents>().enabled = true;
			foreach (Collider kolajder in cilj.GetComponents<Collider>())
			{
				kolajder.enabled = true;
			}
		}

		BocaController kontroler = cilj.GetComponent<BocaController>();
		// Only the first destination with a BocaController after ResetOnDestination(true) consumes
		// the flag; destinations without one leave it armed.
		if (resetOnDestination && kontroler != null)
		{
			BocaController.selectedBocica = cilj.gameObject;
			kontroler.ResetColor();
			resetOnDestination = false;
		}

		SetDestinationTransform(cilj);
	}

	/// <summary>
	/// Holds corutineStarted for 0.2 s in total: the pressed sprite appears after 0.05 s, and
	/// movement may begin 0.15 s later.
	/// </summary>
	IEnumerator PressedSprite()
	{
		corutineStarted = true;
		yield return new WaitForSeconds(0.05f);
		GetComponentInChildren<SpriteRenderer>().sprite = pressedSprite;
		yield return new WaitForSeconds(0.15f);
		corutineStarted = false;
	}

	/// <summary>
	/// Pauses 0.15 s at the target, then starts the fade-out. corutineStarted stays true and is
	/// cleared only when the fade-out completes.
	/// </summary>
	IEnumerator DestinationDelay()
	{
		corutineStarted = true;
		yield return new WaitForSeconds(0.15f);
		FadeOut = true;
		if (!noRelease)
		{
			GetComponentInChildren<SpriteRenderer>().sprite = relesedSprite;
		}
	}

	/// <summary>
	/// Runs the tag-based start 0.02 s later through DelayTest. That is the same as
	/// SetStartTransform(string) but without the VitrazCounter call or the vitraz collider step.
	/// </summary>
	public void SetStartTransformDelay(string positionObjTag)
	{
		currentString = positionObjTag;
		Invoke("DelayTest", 0.02f);
	}

	void DelayTest()
	{
		if (HintWihtAssetLIST.instance != null && !once)
		{
			once = true;
		}

		Transform obj = GameObject.FindWithTag(currentString).transform;
		if (obj.GetComponent<UIObjectClickEvents>() != null)
		{
			obj.GetComponent<UIObjectClickEvents>().enabled = true;
			foreach (Collider kolajder in obj.GetComponents<Collider>())
			{
				kolajder.enabled = true;
			}
		}
		if (obj.GetComponent<ObjectClickEvents>() != null)
		{
			obj.GetComponent<ObjectClickEvents>().enabled = true;
			foreach (Collider kolajder in obj.GetComponents<Collider>())
			{
				kolajder.enabled = true;
			}
		}

		SetStartTransform(obj);

		if (obj.GetComponent<Boca>() != null)
		{
			string boja = obj.GetChild(1).name;
			if (boja.Equals("Zelena"))
			{
				SetDestinationTransform("zelena");
				return;
			}
			if (boja.Equals("Narandzasta"))
			{
				SetDestinationTransform("narandzasta");
				return;
			}
			SetDestinationTransform("ljubicasta");
		}
	}

	public void ChangeSprite()
	{
	}
}
