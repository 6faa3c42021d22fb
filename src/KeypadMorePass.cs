/*
 * Runs a keypad that builds a code in a TextMesh one button at a time and checks it against
 * passCode after every third entry. A match waits `delay`, plays a sound and fires onCorrect while
 * ForceClose locks the buttons and swings the keypad back. A miss waits, plays the wrong-code
 * sound and wipes the field. ToFront must run before typing, because Start leaves all buttons off.
 * While HintWithAssets.instance.playHint is set, the buttons are not re-enabled and the wrong-code
 * wait drops to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class KeypadMorePass : MonoBehaviour
{
	public HintWithAssets hintScript;
	public UnityEvent onCorrect;
	public string[] passCode;
	public TextMesh codeTxtField;   //prikaz unetog slova
	private int numbersInResult;   //maksimalan broj slova
	private int numbersEntered; //broj trenutno unetih slova u polje koje je ispod
	/// <summary>
	/// Starts at 1.3 seconds. The first wrong code handled during a hint sets it to 0, and it stays
	/// 0, so later correct codes and closes also happen without a wait.
	/// </summary>
	private float delay;


	private void Start()
	{
		delay = 1.3f;
		DisableButtons();
		numbersEntered = 0;
		numbersInResult = 3;
	}

	public void addTxt(string s)
	{
		// With numbersInResult at 3, the third call runs checkResult. The counter then restarts at
		// 0, but the checked text stays visible until Delete runs after the delay.
		numbersEntered++;
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);
		codeTxtField.text += s;
		if (numbersEntered >= numbersInResult)
		{
			checkResult();
			numbersEntered = 0;
		}
	}

	public void ToFront()
	{
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
		// The keypad's own collider stays off while it is in front; Close turns it back on.
		GetComponent<Collider>().enabled = false;
		EnableButtons();
		GetComponent<Animator>().SetBool("Front", true);
	}

	public void EnableButtons()
	{
		if (HintWithAssets.instance.playHint){
			return;
		}
		Debug.Log("PALIM DUGMICE");
		// The buttons are every BoxCollider under the first child, so the keypad needs at least
		// one child.
		foreach (var b in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
			b.enabled = true;


	}

	public void DisableButtons()
	{
		foreach (var b in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
			b.enabled = false;
	}

	/// <summary>
	/// Outside hint mode, only the collider that is the same object as c stays enabled.
	/// </summary>
	public void ClearAndDisableBtnsExcept(Collider c)
	{
		Clear();
		if (HintWithAssets.instance.playHint) return;
		foreach (var b in transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>())
			b.enabled = c == b;
	}

	public void checkResult()
	{
		// The whole field must equal one entry exactly, and the first match wins. An empty
		// passCode always takes the wrong-code path.
		foreach (var s in passCode)
		{
			if (codeTxtField.text.Equals(s))
			{
				StartCoroutine(onCorrectDelay());
				ForceClose();
				return;
			}

		}
		StartCoroutine(DeleteWithDelay());
		return;
	}

	private IEnumerator DeleteWithDelay()
	{
		if (!HintWithAssets.instance.playHint){
			GetComponent<Collider>().enabled = false;
			DisableButtons();
		}
		if (HintWithAssets.instance.playHint){
			delay = 0f;
		}
		// Touch is disabled in both modes, but it is re-enabled only outside hint mode.
		BackgroundController.instance.DisableTouch();
		yield return new WaitForSeconds(delay);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_WRONG_CODE);
		Delete();
		if (!HintWithAssets.instance.playHint){
			EnableButtons();
			BackgroundController.instance.EnableTouch();
		}
	}
	private IEnumerator onCorrectDelay()
	{
		yield return new WaitForSeconds(delay);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		GetComponent<Collider>().enabled = false;
		onCorrect.Invoke();
	}

	private void ForceClose(){
		GetComponent<Collider>().enabled = false;
		DisableButtons();
		BackgroundController.instance.DisableTouch();
		StartCoroutine(ForceCloseDelay());
	}
	/// <summary>
	/// Clears the field and lowers the "Front" flag once `delay` has passed.
	/// </summary>
	private IEnumerator ForceCloseDelay(){
		yield return new WaitForSeconds(delay);
		Delete();
		GetComponent<Animator>().SetBool("Front", false);
		yield return new WaitForSeconds(1f);

	}

	public void Close()
	{
		GetComponent<Collider>().enabled = true;
		DisableButtons();
		GetComponent<Animator>().SetBool("Front", false);
	}

	public void Delete()
	{

		numbersEntered = 0;
		codeTxtField.text = "";
	}
	public void BackSpace()
	{
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);
		// Only characters counted since the last reset can be removed. The click sound plays even
		// when nothing is removed.
		if (numbersEntered > 0)
		{
			numbersEntered--;
			codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - 1);
		}
	}
	public void Clear()
	{
		if (HintWithAssets.instance != null && !HintWithAssets.instance.playHint){
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);
		}
		if (numbersEntered > 0)
		{
			// Drops only the characters counted since the last reset; for example, "12" with 2
			// counted becomes "".
			codeTxtField.text = codeTxtField.text.Substring(0, codeTxtField.text.Length - numbersEntered);
			numbersEntered = 0;
		}
	}

	public void ActivateHintEventActions(){
		foreach (ObjectClickEvents ev in GetComponentsInChildren<ObjectClickEvents>()){
			// Each call adds another listener, so every click then advances the hint once per
			// call.
			ev.onClick.AddListener(HandleUnityAction);
		}
	}

	private void HandleUnityAction(){
		hintScript.SetNextStepDone();
	}
}
