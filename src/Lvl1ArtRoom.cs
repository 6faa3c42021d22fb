/*
 * Runs a color-mixing level in which the primary pieces and the empty vial share static flags.
 * Picking two primaries, by click or by touching the vial, spawns one mixed vial from prefabVial,
 * and dropping a mixed piece onto a same-named target locks it. The level finishes when objects
 * named ColorLockedGreen, ColorLockedOrange and ColorLockedPurple all exist and green is set. The
 * flags and counter are static, so every instance reads and clears the same state, and Update
 * keeps emptyVial's visibility equal to activator.
 */
using UnityEngine;

public class Lvl1ArtRoom : MonoBehaviour
{
    public GameObject prefabVial;
    public GameObject parent;
    public GameObject emptyVial;
    public GameObject backet;
    public GameObject colorBlue;
    public GameObject colorYellow;
    public GameObject colorRed;

    /// <summary>
    /// False while a mix waits to be placed; emptyVial stays hidden until a drop on backet or a
    /// lock sets it back to true.
    /// </summary>
    static bool activator = true;
    static bool green;
    static bool orange;
    static bool purple;
    static bool blue;
    static bool yellow;
    static bool red;
    /// <summary>
    /// Number of primaries picked by click for the current mix; further clicks are refused once it
    /// reaches 2.
    /// </summary>
    static int counter;
    int tracker;
    float position;
    Vector3 positionStarting;

    string pieceStatus = "";

    void Start()
    {

    }

    void Update()
    {
        // Find only sees active objects, and these names exist only after OnTriggerEnter renames a
        // locked piece.
        if (GameObject.Find("ColorLockedGreen") != null && GameObject.Find("ColorLockedOrange") != null && GameObject.Find("ColorLockedPurple") != null && green == true)
        {
            transform.parent.GetComponent<Level>().FinishLevel();
            counter = 0;
            activator = true;
            green = false;
            orange = false;
            purple = false;
            blue = false;
            red = false;
            yellow = false;
        }

        emptyVial.gameObject.SetActive(activator);
    }

    /// <summary>
    /// A hit on a primary counts only while counter is under 2 and emptyVial is active; any other
    /// hit resets counter to 0. Example: blue then yellow gives counter 2, and ColorCheck spawns
    /// Green. A third click then falls to the else branch.
    /// </summary>
    public void ClickedColor()
    {
        RaycastHit hit;

        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if(hit.transform.name == colorBlue.name && counter < 2 && emptyVial.activeInHierarchy)
            {
                counter++;
                blue = true;
                ColorCheck();
                // The tint is applied after ColorCheck. emptyVial is hidden by Update on a later
                // frame, not here.
                emptyVial.GetComponent<Renderer>().material.SetColor("_Color", Color.blue);
            }
            else if(hit.transform.name == colorRed.name && counter < 2 && emptyVial.activeInHierarchy)
            {
                counter++;
                red = true;
                ColorCheck();
                emptyVial.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
            }
            else if(hit.transform.name == colorYellow.name && counter < 2 && emptyVial.activeInHierarchy)
            {
                counter++;
                yellow = true;
                ColorCheck();
                emptyVial.GetComponent<Renderer>().material.SetColor("_Color", Color.yellow);
            }
            else
            {
                counter = 0;
            }
        }
    }

    /// <summary>
    /// Three independent checks: the vial touching a primary sets its flag, touching backet
    /// discards this piece, and touching an object with the same name locks this piece.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.name == emptyVial.name && gameObject.name == colorBlue.name)
        {
            blue = true;
            ColorCheck();
        }
        else if(other.name == emptyVial.name && gameObject.name == colorRed.name)
        {
            red = true;
            ColorCheck();
        }
        else if(other.name == emptyVial.name && gameObject.name == colorYellow.name)
        {
            yellow = true;
            ColorCheck();
        }

        if (other.name.Equals(backet.name))
        {
            Destroy(gameObject);
            counter = 0;
            blue = false;
            red = false;
            yellow = false;
            activator = true;

            // When a mix's locked piece is missing, its flag is cleared so that mix can be made
            // again.
            if (GameObject.Find("ColorLockedGreen") == null)
            {
                green = false;
            }
            if (GameObject.Find("ColorLockedOrange") == null)
            {
                orange = false;
            }
            if (GameObject.Find("ColorLockedPurple") == null)
            {
                purple = false;
            }
        }

        if (other.gameObject.name.Equals(gameObject.name))
        {
            // Snaps onto the target and renames itself, so Update's Find calls can see it;
            // pieceStatus "locked" makes ColorDrag ignore it.
            gameObject.transform.position = other.gameObject.transform.position;
            pieceStatus = "locked";
            transform.name = "ColorLocked" + gameObject.name;

            counter = 0;
            blue = false;
            yellow = false;
            red = false;
            activator = true;
        }
    }

    /// <summary>
    /// Green is tried before purple and orange, and each mix is made only while its own flag is
    /// false, so each color is spawned at most once until the flags are cleared. A mix clears only
    /// the two primaries it used.
    /// </summary>
    public void ColorCheck()
    {
        if(blue == true && yellow == true && green == false && emptyVial.activeInHierarchy)
        {
            GameObject prefab = Instantiate(prefabVial, Vector3.zero, Quaternion.identity, parent.transform);
            prefab.name = "Green";
            prefab.transform.localPosition = new Vector3(-4.24f, -0.83f, -0.01f);
            prefab.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            activator = false;
            blue = false;
            yellow = false;
            green = true;
        }
        else if(blue == true && red == true && purple == false && emptyVial.activeInHierarchy)
        {
            GameObject prefab = Instantiate(prefabVial, Vector3.zero, Quaternion.identity, parent.transform);
            prefab.name = "Purple";
            prefab.transform.localPosition = new Vector3(-4.24f, -0.83f, -0.01f);
            prefab.GetComponent<Renderer>().material.SetColor("_Color", Color.magenta);
            activator = false;
            blue = false;
            red = false;
            purple = true;
        }
        else if(red == true && yellow == true && orange == false && emptyVial.activeInHierarchy)
        {
            GameObject prefab = Instantiate(prefabVial, Vector3.zero, Quaternion.identity, parent.transform);
            prefab.name = "Orange";
            prefab.transform.localPosition = new Vector3(-4.24f, -0.83f, -0.01f);
            prefab.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 0.5f, 0f));
            activator = false;
            red = false;
            yellow = false;
            orange = true;
        }
    }

    /// <summary>
    /// Follows the pointer on the piece's own depth plane unless the piece is locked.
    /// </summary>
    public void ColorDrag()
    {
        if (pieceStatus != "locked")
        {
            
            Vector3 max = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(max);
            transform.position = worldPosition;
        }
    }

    public void ColorPresed()
    {

        positionStarting = transform.position;
    }
    /// <summary>
    /// Snaps back on every release, and counts as a click only when the ray under the pointer hits
    /// this same object.
    /// </summary>
    public void ColorRealised()
    {
        transform.position = positionStarting;
        if (RelesedObject() == this.gameObject)
        {
            ClickedColor();
        }
        
    }

    /// <summary>
    /// Returns the object of the collider hit within 30 units along the pointer ray, or null when
    /// nothing is hit.
    /// </summary>
    public GameObject RelesedObject()
    {
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition + Vector3.forward * 90.71f), out hit, 30f))
        {
            return hit.transform.gameObject;
        }
        return null;
    }
}
