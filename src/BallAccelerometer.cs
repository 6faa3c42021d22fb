using UnityEngine;

/// <summary>
/// Pushes the ball with device tilt and respawns it once it drops below local y -0.05.
/// </summary>
public class BallAccelerometer : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.GetComponent<Rigidbody>().AddForce(new Vector2(Input.acceleration.x * speed, Input.acceleration.y * speed));
        if (transform.localPosition.y < -0.05)
        {
            GameObject.Find("mini igrica").GetComponent<TerenController>().JustRestart();
        }
    }
}
