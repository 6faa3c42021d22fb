/*
 * Lets the player bring a mixed flask to a sequence of targets. ChangeSprite, called by
 * ColorsMixer, shows the child named after the two colours and enables interaction. A release
 * without a drag arms a click listener, and the next press that raycasts onto the current target
 * calls Correct. Correct marks the target, advances counter and clears the flask, then either
 * reveals the next target or, after the last one, finishes the parent Level. The
 * OnTriggerEnterEvent's otherName holds the name that counts as a match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EmptyFlask : MonoBehaviour
{
    public GameObject colorsMixer;
    public GameObject[] targets;
    private Vector3 startPos;
    private bool draging;
    private float pomeraj;
    private Transform currentColor;
    private bool interactionEnabled;
    private bool listenForClick;
    private int counter;

    private void Start()
    {
        startPos = transform.position;
        pomeraj = 0.3f;
    }

    private void Update()
    {
        if(listenForClick && Input.GetMouseButtonDown(0))
        {
            // Only the first press after arming is checked; listenForClick is cleared whether or
            // not that press hit the target.
            if (RaycastFunct2DCamera(Input.mousePosition) == targets[counter])
            {
                Correct();
            }

            listenForClick = false;
        }
    }

    private GameObject RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit hit;
        // Returns null when nothing is hit within 30 units.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(tach + Vector3.forward * 90.71f), out hit, 30f))
        {
            return hit.transform.gameObject;
        }
        return null;
    }

    public void Relese()
    {
        // Only a release that was not preceded by a drag past the threshold arms the click.
        if(interactionEnabled && !draging)
        {
            listenForClick = true;
        }

        ResetPosition();
    }

    public void Correct()
    {
        if (targets[counter].name.Equals(GetComponent<OnTriggerEnterEvent>().otherName))
        {
            targets[counter].transform.GetChild(0).gameObject.SetActive(true);
            counter++;
            ResetFlask();
            if(counter < targets.Length)
            {
                targets[counter].SetActive(true);
                // This has to come after ResetFlask, which clears otherName.
                GetComponent<OnTriggerEnterEvent>().otherName = targets[counter].name;
            }
            else
            {
                transform.parent.GetComponent<Level>().FinishLevel();
            }
        }
    }

    public void ResetFlask()
    {
        // Putting ColorsMixer's counter back to 0 lets a new pair of colours be chosen.
        colorsMixer.GetComponent<ColorsMixer>().counter = 0;
        currentColor = null;
        interactionEnabled = false;
        GetComponent<OnTriggerEnterEvent>().otherName = "";
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void Drag()
    {
        if(interactionEnabled)
        {
            var mousePos3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            var newPosition = Camera.main.ScreenToWorldPoint(mousePos3D);

            // Once the pointer moves more than pomeraj (0.3) from the start on either axis,
            // draging stays true until ResetPosition, so the flask keeps following even if it
            // comes back inside the threshold.
            if(draging || CheckMoves(newPosition))
            {
                draging = true;
                transform.position = newPosition;
            }
        }
    }

    public void ResetPosition()
    {
        transform.position = startPos;
        draging = false;
    }

    private bool CheckMoves(Vector3 movePosition)
    {
        float x = Mathf.Abs(startPos.x - movePosition.x);
        float y = Mathf.Abs(startPos.y - movePosition.y);

        return (x > pomeraj || y > pomeraj);
    }

    public void ChangeSprite(string name1, string name2)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // Only the first mix after a reset is applied; if currentColor is already set, the
        // children are simply hidden.
        if (currentColor == null)
        {
            // Mix children may be named in either colour order, so both joins are tried; for
            // example, colours A and B match a child named AB or BA.
            currentColor = transform.Find(name1 + name2);
            if (currentColor == null)
            {
                currentColor = transform.Find(name2 + name1);
            }
            currentColor.gameObject.SetActive(true);
            GetComponent<OnTriggerEnterEvent>().otherName = currentColor.name;
            interactionEnabled = true;
        }
    }


}
