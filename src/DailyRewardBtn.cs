using UnityEngine;

/// <summary>
/// Keeps no state; its callbacks are empty.
/// </summary>
public class DailyRewardBtn : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
    }
}
