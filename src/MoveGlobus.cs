/*
 * Lets the player drag this object sideways within [minX, maxX] until it enters a trigger collider
 * with the same name as itself. That contact locks dragging, finishes the parent's Level once and
 * plays the achievement sound once.
 */
using UnityEngine;

public class MoveGlobus : MonoBehaviour
{
	public UnityEngine.Events.UnityEvent finished;

	public float minX;
	public float maxX;

    private Vector3 position = new Vector3(-3.634929f, 0.2f, 0);
    private Vector3 targetPos;
    private string locked;
	private bool oneTime;
    bool once;

    // Use this for initialization
    void Start()
    {
		targetPos = transform.localPosition;
		oneTime = false;
    }

    // Update is called once per frame
    void Update() {
    }

    public void Drag()
    {
		if(locked != "locked")
		{
        float dis = transform.position.z - Camera.main.transform.position.z;
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, dis);
        targetPos = Camera.main.ScreenToWorldPoint(mousePos);
        
        Vector3 pom = new Vector3(targetPos.x, transform.position.y, transform.position.z);
        

            // Clamps x: with minX -2 and maxX 2, a pointer at x 3.1 puts the object at 2.
            if (pom.x <= minX)
            {
                pom = new Vector3(minX, pom.y, pom.z);
            }
            else if (pom.x >= maxX)
            {
                pom = new Vector3(maxX, pom.y, pom.z);
            }

		transform.position = pom;
		}
    }

	void OnTriggerEnter(Collider other)
	{
		if(other.name.Equals(gameObject.name))
		{
			locked = "locked";
			if(!oneTime)
			{
				transform.parent.GetComponent<Level>().FinishLevel();
				oneTime = true;
			}
			
			// finished fires on every matching trigger entry; only the level finish and the sound
			// are guarded to run once.
			finished.Invoke();
            if (!once)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
                once = true;
            }
		}
	}
}
