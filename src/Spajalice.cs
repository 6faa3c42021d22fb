/*
 * Lets the player rotate two objects by dragging around them, and opens a safe once both end
 * within target angles. Press and OnDrag keep the angle between the object and the pointer
 * constant. Release checks both angles and marks hint steps; when both match, Finish removes the
 * colliders and shows the opened safe after timed delays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Spajalice : MonoBehaviour 
{
	public PointerAnim pointerMove;
	public GameObject sef;
	public GameObject otvorenSef;
	private Vector3 screenPos;
	private float angleOffset;
	public GameObject spajalicaOne;
	public GameObject spajalicaTwo;
	public bool one=false;
	public bool two=false;
	Vector3 vectorOne;
	Vector3 vectorTwo;

	public BoxCollider background;
	void Start () 
	{
		vectorOne = spajalicaOne.transform.eulerAngles;
		vectorTwo = spajalicaTwo.transform.eulerAngles;
	}
	public void Press(GameObject obj)
	{
		screenPos=Camera.main.WorldToScreenPoint(obj.transform.position);
        Vector3 vector = Input.mousePosition - this.screenPos;
        // Offset in degrees between the object's right axis and the pointer direction; for
        // example, a right axis at 90° and a pointer at 30° give 60.
        this.angleOffset = (Mathf.Atan2(obj.transform.right.y, obj.transform.right.x) - Mathf.Atan2(vector.y, vector.x)) * 57.29578f;

	}

	public void OnDrag(GameObject obj)
	{
        Vector3 vector = Input.mousePosition - this.screenPos;
        float num = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
        // Continuing that example, moving the pointer to 45° sets z to 105°, so the object turns
        // with the pointer without snapping to it.
        obj.transform.eulerAngles = new Vector3(0f, 0f, num + this.angleOffset);
	}

	public void Release(GameObject obj)
	{
		Debug.Log(obj.transform.eulerAngles.z);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MOVING_BALL_COMPAS);
		// eulerAngles.z reads within 0 to 360, so the ranges are compared in that form. The flag
		// one depends on spajalicaTwo, and two depends on spajalicaOne.
		if(spajalicaTwo.transform.eulerAngles.z>=114 && spajalicaTwo.transform.eulerAngles.z <=121)
		{
			one=true;
			if(HintWithAssets.instance.playHint && HintWithAssets.currentStep==8)
			{
				
				HintWithAssets.instance.SetStepDone(8);
				pointerMove.gameObject.SetActive(false);
			}
		}
		else
		{
			one=false;
		}
		if(spajalicaOne.transform.eulerAngles.z>=170 && spajalicaOne.transform.eulerAngles.z <=212)
		{
			two=true;
			if(HintWithAssets.instance.playHint && HintWithAssets.currentStep==7)
			{
				HintWithAssets.instance.SetStepDone(7);
				pointerMove.gameObject.SetActive(false);
			}
		}
		else
		{
			two=false;
		}

		if(one && two)
		{
			StartCoroutine(Finish());
		}
	}

	IEnumerator Finish()
	{
		background.enabled=false;
		Debug.Log("Finish");
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		HintWithAssets.instance.SetStepDone(7);
		HintWithAssets.instance.SetStepDone(8);
		sef.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(2);
		Destroy(sef.GetComponent<BoxCollider>());
		foreach(BoxCollider bc in GetComponentsInChildren<BoxCollider>())
		{
			Destroy(bc);
		}
		// The background collider is off for 1.3 s, and the opened safe appears 0.8 s after that.
		yield return new WaitForSeconds(1.3f);
		background.enabled=true;
		transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
		Invoke("Delay",0.8f);
	}

	void Delay()
	{
		otvorenSef.SetActive(true);
         SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OTVARANJE_METALNE_KUTIJE);
	}

	/// <summary>
	/// Restores the angles captured in Start; one and two keep their values until the next Release.
	/// </summary>
	public void Restart()
	{
		spajalicaOne.transform.eulerAngles = vectorOne;
		spajalicaTwo.transform.eulerAngles = vectorTwo;
	}
}
