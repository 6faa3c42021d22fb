/*
 * Drives a brush that colors sprite fields and tracks progress on a hint system. SelectColor
 * stores a color index and sets the brush tip sprite. ClickOnField then moves the brush to the
 * pointer and tints the field through FillColorSprite, which calls CheckCorrection to compare
 * every field with its target color and mark hint steps done or not done. Once all fields match,
 * the level finishes and further input is shut off. Update slides the brush toward originalPos or
 * hidePos after Show or Hide, and Pressed must come before Draging so drags start from the press
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Cetkica : MonoBehaviour {
	public UnityEvent onChangeColor;
	public UnityEvent onFieldFilled;
	public GameObject Leptir;
	PolygonCollider2D[] col;
	public MiniGameContrloller bojanka;

	public Vector3 originalPos;

	public SpriteRenderer vrh;
	public Sprite[] vrhovi;
	public Color[] bojeVrhova;
	/// <summary>
	/// Parallel per-field arrays: for field i, poljaZaBojenje[i] is tinted, ispravneBojeZaPolja[i]
	/// is its target, stepIDzaPolja[i] is its fill step and stepZaOdabirBoja[i] is its color-pick
	/// step.
	/// </summary>
	public SpriteRenderer[] poljaZaBojenje;
	public Color[] ispravneBojeZaPolja;
	public int[] stepIDzaPolja;
	public int[] stepZaOdabirBoja;

	/// <summary>
	/// -1 means no color chosen yet; FillColorSprite does nothing until SelectColor sets an index.
	/// </summary>
	int selektovanaBoja;
	float clickRange;

	bool cetkicaSelected;

	Vector3 hidePos;
	Vector3 startPosition;
	bool show, hide;

	bool rotateRight;
	Vector3 oldPosition;
	/// <summary>
	/// True for 0.1 s after a fill, which blocks a second fill in that window.
	/// </summary>
	bool fillEnabled;

	public UnityEvent onFinished;
	bool finished;

	void Start(){
		clickRange = 0.5f;
		// The starting position becomes the place Hide returns to.
		hidePos = transform.position;
		selektovanaBoja = -1;
		cetkicaSelected = true;
	}

	void Update (){
		// MoveTowards clamps at the target, so exact equality is reached, e.g. 5 units/s at 60 fps
		// is about 0.083 per frame.
		if (show && !hide) {
			transform.position = Vector3.MoveTowards (transform.position, originalPos, Time.deltaTime * 5f);
			if (transform.position == originalPos) {
				show = false;
			}
		} else if (hide && !show) {
			transform.position = Vector3.MoveTowards (transform.position, hidePos, Time.deltaTime * 5f);
			if (transform.position == hidePos) {
				hide = false;
			}
		}
	}

	public void Pressed(){
		// Using the z distance from the camera makes ScreenToWorldPoint land on the brush's own
		// plane.
		Vector3 screenPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
		oldPosition = Camera.main.ScreenToWorldPoint (screenPos);
		startPosition = oldPosition;
	}

	public void ClickOnPalleteColor(int color){
		if (cetkicaSelected) {
			SelectColor (color);
		}
	}

	public void ClickOnField(GameObject field){
		// Clicks whose ray hits the brush itself are ignored.
		if (TouchController.instance.Ray () != gameObject) {
			if (!finished) {
				SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.COMBINE_ITEMS);
				onFieldFilled.Invoke ();

				Vector3 screenPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
				Vector3 currentMousePosInWorld = Camera.main.ScreenToWorldPoint (screenPos);
				// Places the brush 1 unit right of and 2 units below the pointer.
				transform.position = currentMousePosInWorld + new Vector3 (1f, -2f, 0f);

				FillColorSprite (field.GetComponent<SpriteRenderer> ());
			}
		}
	}

	public void Draging(){
		Vector3 screenPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
		Vector3 currentMousePosInWorld = Camera.main.ScreenToWorldPoint (screenPos);
		// The frame delta, with z zeroed, keeps the brush's depth, and oldPosition advances so
		// each call adds only the new movement.
		Vector3 relativeSpot = currentMousePosInWorld - oldPosition;
		relativeSpot.z = 0f;
		transform.position = transform.position + relativeSpot;
		oldPosition = currentMousePosInWorld;
	}

	public void SelectColor(int id){
		// The sound and onChangeColor still fire after finishing; only the selection is blocked.
		SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.COLOR_PICK);
		onChangeColor.Invoke ();
		if (!finished) {
			selektovanaBoja = id;
			vrh.sprite = vrhovi [id];
			// Maps ids 0 to 5 to hint steps, e.g. id 2 marks step 18. Other ids mark no step.
			switch (id) {
			case 0:
				HintWithAssets.instance.SetStepDone (11);
				break;
			case 1:
				HintWithAssets.instance.SetStepDone (6);
				break;
			case 2:
				HintWithAssets.instance.SetStepDone (18);
				break;
			case 3:
				HintWithAssets.instance.SetStepDone (14);
				break;
			case 4:
				HintWithAssets.instance.SetStepDone (1);
				break;
			case 5:
				HintWithAssets.instance.SetStepDone (21);
				break;
			}
			// For each field whose target differs from the new color, its color-pick step is
			// undone if that step was done and the field is not yet filled correctly.
			for (int i = 0; i < ispravneBojeZaPolja.Length; ++i) {
				if (ispravneBojeZaPolja [i] != bojeVrhova [id]) {
					if (HintWithAssets.instance.stepsDone [stepZaOdabirBoja [i]] && !HintWithAssets.instance.stepsDone [stepIDzaPolja [i]]) {
						HintWithAssets.instance.SetStepNotDone (stepZaOdabirBoja [i]);
					}
				}
			}
		}
	}

	public void FillColorSprite(SpriteRenderer s){
		if (selektovanaBoja != -1 && !fillEnabled && !finished) {
			SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.COMBINE_ITEMS);
			s.color = bojeVrhova [selektovanaBoja];
			fillEnabled = true;
			// Runs after the tint, so the new color is counted.
			CheckCorrection ();
			StartCoroutine (DisableFillFor ());
		}
	}

	IEnumerator DisableFillFor(){
		yield return new WaitForSeconds (0.1f);
		fillEnabled = false;
	}

	void CheckCorrection(){
		// Starts true and any mismatch clears it, so an empty poljaZaBojenje finishes on the first
		// fill.
		finished = true;
		for (int i = 0; i < poljaZaBojenje.Length; ++i) {
			if (poljaZaBojenje [i].color != ispravneBojeZaPolja [i]) {
				HintWithAssets.instance.SetStepNotDone (stepIDzaPolja [i]);
				finished = false;
			} else {
				if (HintWithAssets.instance.stepsDone [stepIDzaPolja [i]] == false) {
					HintWithAssets.instance.SetStepDone (stepIDzaPolja [i]);
				}
			}
		}
		if (finished) {
			finished = true;
			// Requires a 3D Collider on the brush and a Level on its parent.
			GetComponent<Collider> ().enabled = false;
			onFinished.Invoke ();
			bojanka.CloseAfter (2f);
			// Invoke uses the method name as a string, so renaming delaySound breaks this call
			// without a compile error.
			Invoke ("delaySound", 2f);
			transform.parent.GetComponent<Level> ().FinishLevel ();
			Destroy (bojanka.gameObject.GetComponent<BoxCollider> ());
			 col = Leptir.GetComponentsInChildren<PolygonCollider2D>();
			foreach(PolygonCollider2D c in col){
				c.enabled = false;
			}
		}
	}

	void delaySound(){
		SoundsController.soundsController.PlaySound (SoundsController.SOUND_IDS.ACHIEVEMENT);
	}

	public void Show(){
		show = true;
		hide = false;
	}

	public void Hide(){
		show = false;
		hide = true;
	}
}
