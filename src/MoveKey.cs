/*
 * Makes a key follow the pointer while it is dragged and finish the level when it reaches the
 * door. Drag places the key at the pointer's world point on its own depth plane and sets its scale
 * to 0.22. KeyClicked swaps key1 for key2. Touching a collider named ArtRoomDoor finishes the
 * Level and hides the key.
 */
using UnityEngine;

public class MoveKey : MonoBehaviour {

    private float distance = 3.1f;
    Vector3 position;
    static int counter;
    public GameObject finish;
    public GameObject key1;
    public GameObject key2;
    
    // Use this for initialization
    void Start () {
        
    }

    public void Drag()
    {
        var mousePos3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        var newPosition = Camera.main.ScreenToWorldPoint(mousePos3D);

        transform.position = newPosition;
        transform.localScale = new Vector3(0.22f, 0.22f, 0.22f);
    }

    public void KeyClicked()
    {
        key1.SetActive(false);
        key2.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name=="ArtRoomDoor")
        {
            finish.GetComponent<Level>().FinishLevel();

            gameObject.SetActive(false);
        }
    }
}
