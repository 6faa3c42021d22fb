/*
 * Drags a puzzle piece inside a box. On release over another piece, it hands both pieces to
 * PuzzleBio; otherwise it returns the piece to where the press began. Once a drag leaves a small
 * range, it clears the pulse on PuzzleBio's current selection and makes selected the new one.
 */
using UnityEngine;
using UnityEngine.Events;

public class newDrag : MonoBehaviour
{
    /// <summary>
    /// Half-width of the dead zone around the start point on each axis, in world units.
    /// </summary>
    float range = 0.3f;
    bool wallHited;
    Vector3 oldPosition;
    public float xMax;
    public float xMin;
    public float yMax;
    public float yMin;

    public GameObject selected;
    /// <summary>
    /// The last piece entered; it is cleared only when that same piece is left.
    /// </summary>
    public GameObject otherObj;

    public void Pressed()
    {
        oldPosition = transform.position;
    }

    public void Relese()
    {
        if (otherObj != null)
        {
            // The order here is this piece first, then the other.
            PuzzleBio.instance.SelectPiece(this.gameObject);
            PuzzleBio.instance.SelectPiece(this.otherObj);
        }
        else
        {
            transform.position = oldPosition;
        }
    }


    public void draging()
    {
        if (selected != null)
        {
            Vector3 screenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);

            Vector3 worldWmputation = Camera.main.ScreenToWorldPoint(screenPosition);

            worldWmputation.x = Mathf.Clamp(worldWmputation.x, xMin, xMax);

            worldWmputation.y = Mathf.Clamp(worldWmputation.y, yMin, yMax);

            transform.position = worldWmputation;
            // Example: with the start at (0, 0) and the cursor now at (0.2, 0.35), y passes 0.3,
            // so the selection change runs.
            if (transform.position.x > oldPosition.x + range || transform.position.x < oldPosition.x - range || transform.position.y > oldPosition.y + range || transform.position.y < oldPosition.y - range)
            {
                // Uses the parent's PuzzleBio here, while Relese uses PuzzleBio.instance.
                if (transform.parent.gameObject.GetComponent<PuzzleBio>().selected != null)
                {
                    transform.parent.gameObject.GetComponent<PuzzleBio>().selected.GetComponent<Pulsing>().puls = false;
                    if (selected != null)
                    {
                        transform.parent.gameObject.GetComponent<PuzzleBio>().selected = selected;
                        // Resets PuzzleBio's counter for the new selection.
                        transform.parent.gameObject.GetComponent<PuzzleBio>().counter = 0;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<newDrag>() != null)
        {
            otherObj = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == otherObj)
        {
            otherObj = null;
        }
    }
}
