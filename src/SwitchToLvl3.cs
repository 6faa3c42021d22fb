using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it does nothing.
/// </summary>
public class SwitchToLvl3 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
