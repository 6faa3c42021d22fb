using UnityEngine;

public class LightFollow : MonoBehaviour {

    // Update is called once per frame
    void Update () {

        // The light follows the pointer at the light's own depth
        // from the camera.
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,transform.position.z - Camera.main.transform.position.z));
    }
}
