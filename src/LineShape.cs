/*
 * Tracks how many trigger points of one traced shape have been entered; when all are reached the
 * shape's trails are hidden and its picture is shown, and once enough shapes are finished across
 * all instances a zoom-out animation starts on the object tagged level.
 */
using UnityEngine;

public class LineShape : MonoBehaviour
{
    public GameObject slika;

    public GameObject[] colliders;
    public int pieces;
    /// <summary>
    /// Shared by every LineShape; each instance's Start resets it to zero.
    /// </summary>
    public static int allPiecesCounter;
    private int localCounter;
    // Start is called before the first frame update
    void Start()
    {
        localCounter = 0;
        allPiecesCounter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Enter()
    {
        localCounter++;
        // Reached once Enter has run as many times as there are colliders; each further call also
        // passes and counts the shape again.
        if (colliders.Length <= localCounter)
        {
            Finish();
            allPiecesCounter++;
            if (allPiecesCounter >= pieces)
            {
                GameObject.FindGameObjectWithTag("level").GetComponent<Animator>().SetTrigger("zoomOut");
            }
            
        }
    }

    public void Finish()
    {
        foreach (GameObject go in colliders)
        {
            if (go.GetComponent<OnTriggerEnterEvent>().otherObj != null)
            {
                go.GetComponent<OnTriggerEnterEvent>().otherObj.SetActive(false);
            }
        }
        slika.SetActive(true);
    }

    public void DeleteTrails()
    {
        localCounter = 0;
        foreach (GameObject go in colliders)
        {
            if (go.GetComponent<OnTriggerEnterEvent>().otherObj != null)
            {
                go.GetComponent<OnTriggerEnterEvent>().otherObj.SetActive(false);
            }
        }
    }

    public void EnableColliders()
    {
        foreach (Collider go in GetComponentsInChildren<Collider>())
        {
            go.enabled = true;
        }
    }
}
