/*
 * Hides itself on first Start; NoInteractible blocks touch input for 2.5 seconds, then
 * Interactible restores it.
 */
using UnityEngine;
using UnityEngine.Events;

public class openSef : MonoBehaviour {
	private void Start () {
		gameObject.SetActive(false);
	}

	public void NoInteractible()
	{
		TouchController.instance.SetInteractable(false);
		Invoke("Interactible", 2.5f);
	}

	void Interactible()
	{
		TouchController.instance.SetInteractable(true);
	}
}
