/*
 * Drives a cart by device tilt. Once SetAcitve(true) is called, Update pushes the rigidbody
 * sideways by the x acceleration and turns both wheel objects in step with how far the body has
 * travelled. Rolling and impact sounds are triggered by velocity, by collisions and by a trigger.
 */
using UnityEngine;

public class AccelerometerDesk : MonoBehaviour
{
    public float speed;

    public GameObject leftWheel;
    public GameObject rightWheel;

    bool active;

    bool once;

    float startX;

    bool oneTime;
    // Start is called before the first frame update
    void Start()
    {
        active = false;
        // Reference x for the wheel angle, set 4 units right of the starting local x.
        startX = 4 + transform.localPosition.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // The force grows with tilt: an acceleration.x of 0.5 with speed 10 pushes with 5
            // along x.
            GetComponent<Rigidbody>().AddForce(new Vector2(Input.acceleration.x * speed, 0));


            // The wheel angle is -90 degrees for each unit of travel past startX, so with startX 4
            // and local x 5 both wheels sit at -90.
            leftWheel.transform.eulerAngles = new Vector3(0, 0, (transform.localPosition.x - startX)*-90);
            rightWheel.transform.eulerAngles = new Vector3(0, 0, (transform.localPosition.x - startX) * -90);
        }

        // This check runs even while the cart is inactive. The once flag blocks a repeat until
        // AllowRollingSound clears it 3 seconds later.
        if (GetComponent<Rigidbody>().velocity.x >= 0.2f && !once)
        {
            if (!Level.doorOpened)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOLICA);
            }
            
            Invoke("AllowRollingSound", 3f);
            once = true;
        }
    }

    void AllowRollingSound()
    {
        once = false;
    }

    public void SetAcitve(bool b)
    {
        active = b;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name.Equals("Left") || collision.gameObject.name.Equals("Right"))
        {
            SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.KOLICA);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOLICA_UDARAC);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // oneTime limits this impact sound to the first entry into the object named Right.
        if (!oneTime && col.gameObject.name.Equals("Right"))
        {

            // The sound is skipped while the clip of the GameSounds entry at index 67 is playing.
            if(!SoundsController.soundsController.GameSounds[67].Clip.isPlaying)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.KOLICA_UDARAC);
            }
            oneTime = true;
            
        }
    }
}
