/*
 * Sets the LoadingCameraGplay field of view from screen height over width, e.g. aspect 1.0 gives
 * about 82.98.
 */
using UnityEngine;

public class LoadingFormGplay : MonoBehaviour {

	void OnEnable () {
        float scrH = Screen.height;
        float scrW = Screen.width;

        float aspect = scrH/scrW;

        float a = 75.960175f*aspect;
        float b = a + 7.0198717f;
        GameObject.Find("LoadingCameraGplay").GetComponent<Camera>().fieldOfView = b;
	}

}
