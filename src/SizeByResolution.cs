using UnityEngine;

/// <summary>
/// Holds two collider references; Awake does nothing with them.
/// </summary>
public class SizeByResolution : MonoBehaviour {

    public BoxCollider pozadinaZmijice;
    public BoxCollider kontrole;


	// Use this for initialization
	void Awake ()
    {
        
	}
	
}
