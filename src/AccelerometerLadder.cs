/*
 * While the level UI is showing, pushes this rigidbody sideways by device tilt until it reaches
 * ladderPos. It then snaps the object there, freezes it, shows its sprite and fires
 * ladderDiscovered. With mirror false it moves right on positive tilt and stays within x -7.2 to
 * -6.2. With mirror true it moves left on negative tilt and stays within 4.65 to 5.67. The
 * collider is off while tracking and comes back 0.02 s after the snap through Delay.
 */
using UnityEngine;
using UnityEngine.Events;

public class AccelerometerLadder : MonoBehaviour {
   public float speed = 5f;
    public UnityEvent ladderDiscovered;
    /// <summary>
    /// Gates all movement: false until Start, then cleared on arrival so the snap runs only once.
    /// </summary>
    bool active=false;
    public GameObject ladderPos;
    /// <summary>
    /// Latches the one-shot sound and is never reset in this class.
    /// </summary>
    bool once = false;
    public bool mirror=false;
    // Use this for initialization
    void Start () {
        active = true;
        
	}
	
	// Update is called once per frame
	void Update () {
        // Nothing here, the sound included, runs while LevelUI is inactive in the hierarchy.
        if (LevelController.instance.LevelUI.activeInHierarchy)
        {
            // Inside the clamp range -7.2 to -6.2, x above -6.45 means the object has moved right
            // from the far end.
            if(!once && transform.position.x > -6.45f && mirror == false)
            {
               SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MOVING_WATERCOOLER);
                once = true;
            }
            if (!once && transform.position.x < 5.4f && mirror == true)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.EKG_MONITOR_KRETANJE);
                once = true;
            }


            if (active == true)
            {
                if (mirror == true)
                {
                    // Force is tilt times speed, so tilt -0.6 with speed 5 gives -3, towards
                    // ladderPos on the left. Tilts within 0.45 add nothing.
                    if (Input.acceleration.x < -0.45f)
                    {
                        Debug.Log("BOOST = " + (-Input.acceleration.x * speed));
                        GetComponent<Rigidbody>().AddForce(new Vector2(Input.acceleration.x * speed, 0));
                    }
                    else if (GetComponent<Rigidbody>().velocity.x > 0.8f)
                    {
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                    }
                }
                else
                {
                    if (Input.acceleration.x > 0.45f)
                    {
                        GetComponent<Rigidbody>().AddForce(new Vector2(Input.acceleration.x * speed, 0));
                    }
                    else if (GetComponent<Rigidbody>().velocity.x < 0.8f)
                    {
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                    }

                }

                if (mirror == true)
                {
                    if ((transform.position.x <= ladderPos.transform.position.x) && (active == true))
                    {
                        Debug.Log("Proso");
                        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                        transform.position = ladderPos.transform.position;
                        SetAcitve(false);
                        GetComponent<SpriteRenderer>().enabled = true;
                        ladderDiscovered.Invoke();
                        Invoke("Delay", 0.02f);
                    }
                }

                else if ((transform.position.x >= ladderPos.transform.position.x) && (active == true))
                {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    transform.position = ladderPos.transform.position;
                    SetAcitve(false);
                    GetComponent<SpriteRenderer>().enabled = true;
                    // Only the non-mirror side hides the second child.
                    transform.GetChild(1).gameObject.SetActive(false);
                    ladderDiscovered.Invoke();
                    Invoke("Delay", 0.02f);
                }

                // This also runs on the arrival frame, after the snap, so the collider stays off
                // until Delay fires 0.02 s later.
                GetComponent<BoxCollider>().enabled = false;

                // Caps leftward speed at 0.5 in both modes and keeps y and z.
                if (GetComponent<Rigidbody>().velocity.x < -0.5f)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(-0.5f, GetComponent<Rigidbody>().velocity.y, GetComponent<Rigidbody>().velocity.z);
                }

                // The clamp runs after movement each frame, so with mirror set x 5.9 becomes 5.67.
                if (mirror == true)
                {
                    if (transform.position.x > 5.67f)
                    {
                        transform.position = new Vector3(5.67f, transform.position.y, transform.position.z);
                    }
                    else if (transform.position.x < 4.65f)
                    {
                        transform.position = new Vector3(4.65f, transform.position.y, transform.position.z);
                    }
                }

                else
                {
                    if (transform.position.x < -7.2f)
                    {
                        transform.position = new Vector3(-7.2f, transform.position.y, transform.position.z);
                    }
                    else if (transform.position.x > -6.2f)
                    {
                        transform.position = new Vector3(-6.2f, transform.position.y, transform.position.z);
                    }
                }
            }
            
        }
    }

    void Delay()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    public void SetAcitve(bool b)
    {
        active = b;
    }
}
