/*
 * Each frame sets TouchController.zoomEnabled to false only when it is already false.
 */
using UnityEngine;

public class StartScreenZoom : MonoBehaviour {
	
	void Update () {
		if (TouchController.zoomEnabled == false){
			TouchController.zoomEnabled = false;
		}
	}
}
