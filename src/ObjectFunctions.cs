/*
 * Gives a GameObject a set of small public actions: toggling objects, sprites, colliders and
 * animators, shifting sorting order, reparenting, and blocking touch input. Most actions come in
 * an immediate form and a form that first waits `delay` seconds in a coroutine or an Invoke. Each
 * wait length is read when its WaitForSeconds is created, so SetDelay only affects waits created
 * after the call. The blink routine also reads the shared `times` field on every loop check.
 * Sprite-order changes go to the object stored by SpriteOrderGameObject if one is set, otherwise
 * to this object's own hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectFunctions : MonoBehaviour {
	/// <summary>
	/// Seconds used by every delayed helper and by each half of a blink cycle; DisableTouchFor,
	/// delayTurnOnUI, LineRendererEnableDeley and ActivationSelf use their own times instead.
	/// </summary>
	public float delay;
	/// <summary>
	/// Applied as local values, so the result depends on the target's parent.
	/// </summary>
	public Vector3 settingPosition;
	public Vector3 settingScale;

	/// <summary>
	/// Null until SpriteOrderGameObject is called; while null, SpriteOrderPlus and SpriteOrderMinus
	/// work on this object's own children.
	/// </summary>
	private GameObject gameObjectForSpriteOrder;

	private float oldDelay;



	// Use this for initialization
	void Start () {
		oldDelay = delay;
	}

	public void TurnOnAndOff (int times)
	{
		// Stored in a field because the coroutine reads it on every loop check, so a second call
		// while blinking also changes the remaining count of the running blink.
		this.times = times;
		StartCoroutine (TurningOnAndOff());
	}

	public void TurnOnAndOffDelay (int times)
	{
		// Invoke fires only after `delay` seconds, so `times`, assigned on the next line, is
		// already set when the blink starts; the first flash therefore comes after two delays.
		Invoke ("TurnOnAndOffDelayVoid", delay);
		this.times = times;
	}

	void TurnOnAndOffDelayVoid(){
		StartCoroutine (TurningOnAndOff ());
	}

    public void ActivateGameObjectChild(int x) {
        this.gameObject.transform.GetChild(x).gameObject.SetActive(true);
    }

	private int times;

	/// <summary>
	/// Each cycle waits, shows every SpriteRenderer under this object, waits, then hides them, so
	/// the object always ends hidden. Example: times 3 and delay 0.5 take 3 s and show the sprites
	/// three times.
	/// </summary>
	IEnumerator TurningOnAndOff(){

		for (int i = 0; i < times; i++) {
			yield return new WaitForSeconds (delay);
			ActivateAllSpriteComponent (gameObject);
			yield return new WaitForSeconds (delay);
			DeactivateAllSpriteComponent (gameObject);
		}
        // Runs only when the current HintWithAssets instance is the object with this exact name.
        // It marks step 1 done and re-enables the BoxCollider on each child of that object's child
        // 1 → child 1 → child 0, skipping children that have none.
        if (HintWithAssets.instance.gameObject.name == "71(Clone)") {
            HintWithAssets.instance.SetStepDone(1);
            for (int k = 0; k < HintWithAssets.instance.gameObject.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).childCount; k++) {
                if (HintWithAssets.instance.gameObject.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).transform.GetChild(k).GetComponent<BoxCollider>() != null)
                    HintWithAssets.instance.gameObject.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).transform.GetChild(k).gameObject.GetComponent<BoxCollider>().enabled = true;
            }

        }
    }



	/// <summary>
	/// GetComponentsInChildren without includeInactive skips inactive objects and includes this
	/// object itself, so hidden children keep their current state.
	/// </summary>
	public void EnableAllChildObjectEvents(bool b){
		if (b) {
			foreach (ObjectClickEvents child  in this.GetComponentsInChildren<ObjectClickEvents>()) {
				child.EnableAll ();
			}
		} else {
			foreach (ObjectClickEvents child  in this.GetComponentsInChildren<ObjectClickEvents>()) {
				child.DisableAll ();
			}
		}
	}

	public void EnableAllChildObjectEvents2D(bool b){
		if (b) {
			foreach (ObjectClickEvents2D child  in this.GetComponentsInChildren<ObjectClickEvents2D>()) {
				child.EnableAll ();
			}
		} else {
			foreach (ObjectClickEvents2D child  in this.GetComponentsInChildren<ObjectClickEvents2D>()) {
				child.DisableAll ();
			}
		}
	}

	public void SetDelay(float secounds){
		delay = secounds;
	}

	public void SetPosition(GameObject obj){
		obj.transform.localPosition = settingPosition;
	}

	public void SetScale(GameObject obj){
		obj.transform.localScale = settingScale;
	}

	public void SetScaleDelay(GameObject obj){
		StartCoroutine (ScaleDelay (obj));
	}

	IEnumerator ScaleDelay(GameObject obj){
		yield return new WaitForSeconds(delay);
		obj.transform.localScale = settingScale;
	}

	/// <summary>
	/// Rotate takes Euler degrees relative to the current rotation, so only the z angle changes,
	/// by degree.
	/// </summary>
	public void RotateObjectDegree2D(float degree){
		transform.Rotate(new Vector3(
			0f,
			0f,
			degree));
	}

	public void ActivateObject(GameObject obj){
		obj.gameObject.SetActive (true);
	}

	public void DeactivateObject(GameObject obj){
		obj.gameObject.SetActive (false);
	}

	/// <summary>
	/// Expects `count` to be no more than the child count and each of those children to carry a
	/// SpriteRenderer.
	/// </summary>
	public void ActivateChildrenSprite(int count){
		StartCoroutine(ActivateChildrenSpriteCor(count));
	}

	IEnumerator ActivateChildrenSpriteCor(int count){
		// DrawShape.hint stays true for the whole reveal. Example: count 3 and delay 0.2 show
		// children 0, 1 and 2 one at a time, then hide all three together after about 0.6 s.
		DrawShape.hint = true;
		for (int i = 0; i < count; i++) {
			transform.GetChild (i).GetComponent<SpriteRenderer> ().enabled = true;
			yield return new WaitForSeconds (delay);
		}
		for (int i = 0; i < count; i++) {
			transform.GetChild (i).GetComponent<SpriteRenderer> ().enabled = false;

		}
		// Cleared only after every shown sprite has been hidden again.
		DrawShape.hint = false;

	}

	/// <summary>
	/// This method activates and the next one deactivates this object after sec
	/// seconds.
	/// </summary>
	public void ActivateSelfAfter(float sec){
		StartCoroutine(ActivationSelf(sec, true));
	}

	public void DectivateSelfAfter(float sec){
		StartCoroutine(ActivationSelf(sec, false));
	}

	public void ActivateObjectDelay(GameObject obj){
		StartCoroutine(Activation(obj, true));
	}
	public void DeactivateObjectDelay(GameObject obj){
		StartCoroutine(Activation(obj, false));
	}

	IEnumerator Activation(GameObject obj, bool b){
		yield return new WaitForSeconds(delay);
		// Checked after the wait because the target may have been destroyed meanwhile; Unity's ==
		// on destroyed objects reports null.
		if(obj != null)
		obj.gameObject.SetActive(b);
	}

	IEnumerator ActivationSelf(float sec, bool b){
		// Uses `sec` rather than the shared `delay`.
		yield return new WaitForSeconds(sec);
		gameObject.SetActive(b);
	}

	public void DestorySelfAfter(float f){
		Destroy (gameObject, f);
	}

	public void DestroySelfCollider(){
		// Destroys only the first Collider found on this object; other colliders stay.
		Destroy (gameObject.GetComponent<Collider> ());
	}

	public void AnimatorEnable(){
		GetComponent<Animator> ().enabled = true;
	}

	public void AnimatorDisable(){
		GetComponent<Animator> ().enabled = false;
	}

	public void AnimatorDisabledAfter(GameObject obj){
		StartCoroutine (DisableAnimator (obj));
	}
	IEnumerator DisableAnimator(GameObject obj){
		yield return new WaitForSeconds (delay);
		obj.GetComponent<Animator> ().enabled = false;
	}
	public void AnimationSetBoolTrue(string name){
		GetComponent<Animator> ().SetBool (name, true);
	}

	public void AnimationSetBoolFalse(string name){
		GetComponent<Animator> ().SetBool (name, false);
	}

	public void AnimationDelayPlay(string name){
		StartCoroutine(DelayPlay(name));
	}

	IEnumerator DelayPlay(string name){
		yield return new WaitForSeconds(delay);
		GetComponent<Animator> ().Play(name);
	}

	public void AnimationDelayTrigger(string name){
		StartCoroutine(DelayTrigger(name));
	}

	IEnumerator DelayTrigger(string name){
		yield return new WaitForSeconds(delay);
		GetComponent<Animator> ().SetTrigger(name);
	}

	public void AnimationDelayBoolTrue(string name){
		StartCoroutine (DelayBool(name, true));
	}

	public void AnimationDelayBoolFalse(string name){
		StartCoroutine (DelayBool(name, false));
	}

	IEnumerator DelayBool(string name, bool b){
		yield return new WaitForSeconds(delay);
		GetComponent<Animator> ().SetBool(name, b);
	}

	public void DeactivateSpriteComponent(GameObject obj){
		obj.GetComponent<SpriteRenderer>().enabled = false;
	}

	public void ActivateSpriteComponent(GameObject obj){
		obj.GetComponent<SpriteRenderer>().enabled = true;
	}

	public void DeactivateAllSpriteComponent(GameObject obj){
		SpriteRenderer[] sprites = obj.GetComponentsInChildren<SpriteRenderer>();
		foreach (var sprite in sprites) {
			sprite.enabled = false;
		}
	}

	public void ActivateAllSpriteComponent(GameObject obj){
		SpriteRenderer[] sprites = obj.GetComponentsInChildren<SpriteRenderer>();
		foreach (var sprite in sprites) {
			sprite.enabled = true;
		}
	}

	/// <summary>
	/// Adds `toFront` to the sortingOrder of every active SpriteRenderer in the chosen hierarchy.
	/// SpriteOrderMinus with the same amount on the same target brings the orders back.
	/// </summary>
	public void SpriteOrderPlus(int toFront){
		if (gameObjectForSpriteOrder == null) {
			SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer> ();
			foreach (var sprite in sprites) {
				sprite.sortingOrder = sprite.sortingOrder + toFront;
			}
		} else {
			SpriteRenderer[] sprites = gameObjectForSpriteOrder.GetComponentsInChildren<SpriteRenderer> ();
			foreach (var sprite in sprites) {
				sprite.sortingOrder = sprite.sortingOrder + toFront;
			}
		}
	}
	public void SpriteOrderMinus(int toBack){
		if (gameObjectForSpriteOrder == null) {
			SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer> ();
			foreach (var sprite in sprites) {
				sprite.sortingOrder = sprite.sortingOrder - toBack;
			}
		} else {
			SpriteRenderer[] sprites = gameObjectForSpriteOrder.GetComponentsInChildren<SpriteRenderer> ();
			foreach (var sprite in sprites) {
				sprite.sortingOrder = sprite.sortingOrder - toBack;
			}
		}
	}
	public void SpriteOrderGameObject(GameObject obj){
		gameObjectForSpriteOrder = obj;
	}

	public void DeactivateSpriteComponentDelay(GameObject obj){
		StartCoroutine(DeactivateSprite(obj, false));
	}

	public void ActivateSpriteComponentDelay(GameObject obj){
		StartCoroutine(DeactivateSprite(obj, true));
	}

	public void DeactivateAllSpriteComponentDelay(GameObject obj){
		StartCoroutine(DeactivateAllSprites(obj, false));
	}

	public void ActivateAllSpriteComponentDelay(GameObject obj){
		StartCoroutine(DeactivateAllSprites(obj, true));
	}

	/// <summary>
	/// Despite the name, `b` decides whether the sprite is shown or hidden; the same holds for the
	/// collider routines below.
	/// </summary>
	IEnumerator DeactivateSprite(GameObject obj, bool b){
		yield return new WaitForSeconds(delay);
		obj.GetComponent<SpriteRenderer>().enabled = b;
	}

	IEnumerator DeactivateAllSprites(GameObject obj, bool b){
		yield return new WaitForSeconds(delay);

		SpriteRenderer[] sprites = obj.GetComponentsInChildren<SpriteRenderer>();
		foreach (var sprite in sprites) {
			sprite.enabled = b;
		}
	}

	public void DeactivateColliderComponent(GameObject obj){
		obj.GetComponent<Collider>().enabled = false;
	}

	public void ActivateColliderComponent(GameObject obj){
		obj.GetComponent<Collider>().enabled = true;
	}

	public void DeactivateAllColliderComponent(GameObject obj){
		Collider[] col = obj.GetComponentsInChildren<Collider>();
		foreach (var one in col) {
			one.enabled = false;
		}
	}

	public void DeactivateAllCollider2DComponent(GameObject obj){
		var col = obj.GetComponentsInChildren<Collider2D>();
		foreach (var one in col) {
			one.enabled = false;
		}
	}

	public void ActivateAllColliderComponent(GameObject obj){
		Collider[] col = obj.GetComponentsInChildren<Collider>();
		foreach (var one in col) {
			one.enabled = true;
		}
	}
	public void DeactivateColliderComponentDelay(GameObject obj){
		StartCoroutine(DeactivateCollider(obj, false));
	}

	public void ActivateColliderComponentDelay(GameObject obj){
		StartCoroutine(DeactivateCollider(obj, true));
	}

	public void DeactivateAllColliderComponentDelay(GameObject obj){
		StartCoroutine(DeactivateAllColliders(obj, false));
	}

	public void ActivateAllColliderComponentDelay(GameObject obj){
		StartCoroutine(DeactivateAllColliders(obj, true));
	}

	IEnumerator DeactivateCollider(GameObject obj, bool b){
		yield return new WaitForSeconds(delay);
		obj.GetComponent<Collider>().enabled = b;
	}

	IEnumerator DeactivateAllColliders(GameObject obj, bool b){
		yield return new WaitForSeconds(delay);
		Collider[] cols = obj.GetComponentsInChildren<Collider>();
		foreach (var col in cols) {
			col.enabled = b;
		}
	}

	public void SetChildrenIsKinematic(bool b){
		Rigidbody[] rigids = GetComponentsInChildren<Rigidbody>();
		foreach (var rigid in rigids) {
			rigid.isKinematic = b;
		}
	}

	public void PlayAnimFromStart(string s){
		// Layer -1 and normalized time 0 restart the state from its first frame even if it is
		// already playing.
		GetComponent<Animator>().Play(s,-1,0f);
	}

	/// <summary>
	/// Toggles the asset bar item that is currently selected: releases it if it is shown on the
	/// scene, otherwise puts it on the scene. Nothing happens when none is selected.
	/// </summary>
	public void StartStopMoveAssetDrag(){
		if (AssetBar.selected != null) {
			if (AssetBar.selected.GetComponent<AssetBarItem>().showedOnScene == true) {
				AssetBar.selected.GetComponent<AssetBarItem> ().Relesed ();
			} else {
				AssetBar.selected.GetComponent<AssetBarItem> ().SetActiveOnScene ();
			}
		}
	}

	public void TurnOnUIObjectClickEvent(GameObject gobt){
		StartCoroutine (delayTurnOnUI(gobt));
	}
	IEnumerator delayTurnOnUI(GameObject go){
		// Fixed 0.02 s wait, independent of `delay`; objects without UIObjectClickEvents are left
		// alone.
		yield return new WaitForSeconds(0.02f);
		if (go.GetComponent<UIObjectClickEvents> () != null) {
			go.GetComponent<UIObjectClickEvents> ().enabled = true;
		}
	}
	public void LineRendererEnable(bool b){
		StartCoroutine (LineRendererEnableDeley(b));
	}
	IEnumerator LineRendererEnableDeley(bool b){
		// Fixed 2 s wait, independent of `delay`.
		yield return new WaitForSeconds(2);
		
		GetComponent<LineRenderer> ().enabled = b;
	}
	public void ActivateObjectIfDisabled(GameObject obj){
		// Activates only when the object exists, is itself inactive, a BackgroundController
		// instance exists, and that instance has nothing opened.
		if(obj!=null && obj.activeSelf==false && BackgroundController.instance!=null && BackgroundController.instance.opened==null)
			obj.SetActive (true);
	}

	public void SetParentThisObj(GameObject obj){
		// Setting Transform.parent keeps the world position, so local values change to match the
		// new parent.
		gameObject.transform.parent = obj.transform;
	}

	/// <summary>
	/// The parameter hides the field `delay`. Each call schedules its own ReturnTouch, so a pending
	/// earlier call can turn touch back on before a later call's time is up.
	/// </summary>
	public void DisableTouchFor(float delay){
		TouchController.interactable = false;
		Invoke ("ReturnTouch", delay);
	}
	void ReturnTouch(){
		TouchController.interactable = true;

	}

	public void SetInteractableTrue(){
		TouchController.interactable = true;
	}

	public void SetInteractableFalse(){
		TouchController.interactable = false;
	}


}
