using UnityEngine;

public class openSef1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides this object on its first Start.
		gameObject.SetActive(false);
	}
	
}
