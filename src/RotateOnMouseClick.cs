/*
 * Runs a safe dial puzzle. Klik opens the keypad panel and shows the pointer, and Close hides them
 * again. Check turns the pointer towards this object. When Update sees the shared counter at 1, it
 * closes the panel, shows the open-safe sprite, reveals key1, disables the parent's collider and
 * moves counter to 2. From counter 2, or once key1's collider is disabled, Update calls
 * EnableChilds on the parent's ChildColliderController.
 */
using UnityEngine;

public class RotateOnMouseClick : MonoBehaviour {

    public Transform pointer;
    public GameObject safe;
    public GameObject background;
    public Sprite safeOpen;
    public GameObject key1;
    public GameObject key2;
    string[] styles = { "Gothic", "Baroque", "Classicism", "Impressionism", "Renaissance", "Cubism", "Realism", "Pop - art" };
    
    string[] styles2 = new string[8];
    private SpriteRenderer sr;
    static int counter;
    // Use this for initialization
    void Start () {
        sr= safe.GetComponent<SpriteRenderer>();
        // counter is static, so Start resets it for every instance that shares the puzzle.
        counter = 0;
    }
	
	// Update is called once per frame
	void Update () {
		if(counter==1)
        {
            counter = 2;
            background.SetActive(false);
            transform.parent.GetComponent<Animator>().SetTrigger("KeyPadClose");
            sr.sprite = safeOpen;
            pointer.gameObject.SetActive(false);
            key1.gameObject.SetActive(true);
            transform.parent.GetComponent<BoxCollider>().enabled = false;


        }
        if(counter==2 || key1.GetComponent<BoxCollider>().enabled==false)
        {
            // Raising counter past 2 means the counter==2 condition holds for only one frame.
            counter++;
            transform.parent.GetComponent<ChildColliderController>().EnableChilds();
        }
	}

    public void Klik()
    {
        transform.parent.GetComponent<Animator>().SetTrigger("KeyPadOpen");
        background.SetActive(true);
        pointer.gameObject.SetActive(true);

    }
    public void Close()
    {
        background.SetActive(false);
        pointer.gameObject.SetActive(false);
        transform.parent.GetComponent<Animator>().SetTrigger("KeyPadClose");
    }


    public void Check(string name)
    {
        Vector2 direction = (Vector2)gameObject.transform.position - (Vector2)pointer.transform.position;
        direction.Normalize();
        // Atan2 gives the angle of the line from the pointer to this object in degrees (straight
        // up is 90), so rotating about z by this angle aims the pointer's x axis at this object.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        pointer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        for (int i = 0; i < styles.Length; i++)
        {
            if (name.Equals(styles[i]))
            {
                styles2[i] = transform.name;
                counter++;
                break;
            }
            else
            {
                break;
            }
        }
      
    }

}
