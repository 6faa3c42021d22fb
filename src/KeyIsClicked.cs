/*
 * OpenDoorOnClick sets a shared static flag; from then on, Update calls FinishLevel on the finish
 * object's Level every frame.
 */
using UnityEngine;

public class KeyIsClicked : MonoBehaviour {
    public static bool keyIsClicked;
    public GameObject finish;

	// Update is called once per frame
	void Update () {
        if(keyIsClicked)
            finish.GetComponent<Level>().FinishLevel();
	}

    public void OpenDoorOnClick()
    {
        keyIsClicked = true;
    }
}
