/*
 * Drags a jar along X with the pointer and limits how far it can go. Once it passes a threshold,
 * it is locked so it can only move further left and can no longer be dragged; in the jarHemija
 * mode this also fires a one-time event. Extra downward force is added each physics step.
 * ChangeSpriteToBroken turns it into a static broken sprite and can reveal a key object, and
 * DestroyDelay removes its click-event component.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveJar : MonoBehaviour
{
    public UnityEvent onBroken;
    public UnityEvent onAboutToFall;
    private Vector3 position = new Vector3(2.15f, 0.15f, 0);
    public float minX;
    public float maxX;
    public bool jarHemija;
    /// <summary>
    /// Lowest X reached so far; it starts at the jar's X in Start and is only lowered while noRight
    /// is set.
    /// </summary>
    private float left;
    private Rigidbody rigidbody;
    public GameObject keyObject;

    public GameObject destroyedVersion;

    public float height;
    public Sprite brokenSprite;

    private Vector3 targetPos;
    private bool noRight;

    private bool once;

    private bool enableDrag;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        enableDrag = true;
        targetPos = transform.localPosition;
        left = transform.position.x;
    }

    private void FixedUpdate()
    {
        // Adds 1.6 times gravity on top of whatever gravity the rigidbody already gets.
        rigidbody.AddForce(Physics.gravity * 1.6f);
    }

    // Update is called once per frame
    void Update()
    {
        // Floor on X: after each Update the jar is at least at minX - 1.
        if (transform.position.x < minX - 1f)
        {
            Vector3 position = transform.position;
            position.x = minX - 1f;
            transform.position = position;
        }

        if (noRight)
        {
            // While locked, X acts as a ratchet: moving left lowers the bound, and moving right is
            // snapped back to it.
            if (transform.position.x < left)
            {
                left = transform.position.x;
            }

            if (transform.position.x > left)
            {
                Vector3 position = transform.position;
                position.x = left;
                transform.position = position;
            }
        }

        if (!jarHemija)
        {
            // Checked every frame, so once the jar is left of 1.2 it stays locked from then on.
            if (transform.position.x < 1.2f)
            {
                noRight = true;
                enableDrag = false;
            }
        }
        else
        {
            // once makes the event fire a single time even if the jar stays left of minX.
            if (transform.position.x < minX && !once)
            {
                noRight = true;
                enableDrag = false;
                onAboutToFall.Invoke();
                once = true;
            }
        }
    }

    public void OnObjectPressed()
    {
        
    }

    public void ChangeSpriteToBroken()
    {
        Destroy(GetComponent<BoxCollider>());
        onBroken.Invoke();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.BOTTLE_BREAK);

        GetComponent<SpriteRenderer>().sprite = brokenSprite;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
        
        GetComponent<Collider>().enabled = false;
        GetComponent<ObjectClickEvents>().onDrag = null;

        if (keyObject != null)
        {
            keyObject.SetActive(true);
        }

        transform.eulerAngles = Vector3.zero;
        transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        transform.position = new Vector3(transform.position.x, transform.position.y + 0.23f, transform.position.z);
        if (keyObject != null)
        {
            // Runs after the rotation, scale and height changes, so the local offset is converted
            // with the jar's new position and 0.9 scale.
            keyObject.transform.position = transform.TransformPoint(new Vector3(0.2679999f, 0.07899999f, 0f));
        }
        

        transform.rotation = Quaternion.identity;
    }

    public void OnObjectRelesed()
    {
        
    }

    public void OnObjectClick()
    {
        
    }

    public void OnObjectDrag()
    {
        if (enableDrag)
        {
            Debug.Log("TEST?2");
            float zAxisDistance = transform.position.z - Camera.main.transform.position.z;
            targetPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, zAxisDistance);
            targetPos = Camera.main.ScreenToWorldPoint(targetPos);
            // Only X follows the pointer; Y and Z stay where the jar is.
            Vector3 position = new Vector3(targetPos.x, transform.position.y, transform.position.z);

            // Reaching minX still moves the jar there but turns dragging off; past maxX the X is
            // clamped, for example a pointer at 3.5 with maxX 3 gives 3.
            if (position.x <= minX)
            {
                enableDrag = false;
            }
            else if (position.x >= maxX)
            {
                position = new Vector3(maxX, position.y, position.z);
            }

            transform.position = position;
        }
    }

    public void NewDrag(int hint)
    {
        // While a hint is playing, drags are ignored unless this drag's step matches the hint's
        // current step.
        if (HintWithAssets.instance.playHint && HintWithAssets.currentStep != hint)
        {
            return;
        }


        if (enableDrag)
        {
            Debug.Log("TEST?2");
            float zAxisDistance = transform.position.z - Camera.main.transform.position.z;
            targetPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, zAxisDistance);
            targetPos = Camera.main.ScreenToWorldPoint(targetPos);
            Vector3 position = new Vector3(targetPos.x, transform.position.y, transform.position.z);

            if (position.x <= minX)
            {
                enableDrag = false;
            }
            else if (position.x >= maxX)
            {
                position = new Vector3(maxX, position.y, position.z);
            }

            transform.position = position;
        }
    }

    public void DestroyDelay()
    {
        Destroy(GetComponent<ObjectClickEvents>());
    }
}
