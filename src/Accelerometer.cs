using UnityEngine;
using UnityEngine.UI;

public class Accelerometer : MonoBehaviour
{
    public float speed;
    public bool rigidbody3d;
    public float rotationSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pushes only while the level UI is active. Tilt affects only the horizontal force.
        if (LevelController.instance.LevelUI.activeInHierarchy)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Input.acceleration.x * speed, 0));
            // Rotation follows local x, so the ball appears to roll as it moves.
            transform.eulerAngles = new Vector3(0, 0, transform.localPosition.x * rotationSpeed);
        }
    }
}
