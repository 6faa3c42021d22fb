/*
 * Lets the object be dragged with the mouse while it stays at its own depth from the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using EventSystem = UnityEngine.EventSystems.EventSystem;

public class TestScript : MonoBehaviour {
    public GameObject drugaKocka;
    public float maxX;
    public float minX;

	void Awake () {
        
    }

	// Use this for initialization
	void Start () {
        
    }
	

	private void OnMouseDrag()
	{
		// The z value is the distance from camera to object; with the camera at z -10 looking
		// along z and the object at 0, that gives 10, so the result keeps z at 0.
		Vector3 mousPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
		Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousPosition);
		transform.position = objPosition;
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == drugaKocka)
        {
            
        }
    }
}
