/*
 * Handles two draggable tools, glinerica and osigurac. A static clicked reference records which
 * tool is currently animating. Press and Release swap sprites and collider shape during a drag,
 * then return the tool to where the drag began. OnRightClick and OnOsiguracClick complete a step
 * only when the matching tool is highlighted, and toggle ObjToShow and ObjToHide; the osigurac
 * path also finishes the level and shuts the fuse box down. CheckClick places a tool sprite under
 * the cursor for the selected asset, then deactivates the assets and hides the sprites shortly
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Glinerica : MonoBehaviour
{
    public Level lvl;
    public Animator anim;

    private Vector3 oldPos;

    public GameObject[] ObjToShow;
    public GameObject[] ObjToHide;

    /// <summary>
    /// Static, so one highlight is shared by every instance. Start clears it, so a reference left
    /// over from an earlier scene load is dropped.
    /// </summary>
    public static GameObject clicked;

    public GameObject glinericaSprite, osiguracSprite;
    public AssetBarItem glinericaAsset, osiguracAsset;



    public Vector3 offset;


    private void Start()
    {
        clicked = null;
    }

    #region Glinerica

    public void Press()
    {
        oldPos = transform.position;
        gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = true;

        // During a drag the collider shrinks to a 0.3 by 0.3 box centred at (1.39, -1.13). Release
        // restores the 1.2 by 4.3 box, so the two sets of numbers must change together.
        GetComponent<BoxCollider>().center = new Vector3(1.39f, -1.13f, 0);
        GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1);
    }

    public void Release()
    {

        GetComponent<SpriteRenderer>().enabled = false;
        gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

        GetComponent<BoxCollider>().center = new Vector3(0.4f, -0.2f, -0.5f);
        GetComponent<BoxCollider>().size = new Vector3(1.2f, 4.3f, 0.4f);
        // oldPos is set only in Press or osiguracPress, so Release snaps the tool back to where
        // the last press happened.
        transform.position = oldPos;
    }

    public void Click()
    {
        if (clicked != null)
        {
            clicked.GetComponent<Animator>().SetBool("play", false);
            clicked = null;

        }

        // Only one tool animates at a time: the previously clicked tool's "play" flag is cleared
        // before this tool's flag is set.
        GetComponent<Animator>().SetBool("play", true);
        clicked = gameObject;
    }

    public void OnRightClick()
    {
        // The match is by GameObject name, so the step completes only when the highlighted object
        // is named exactly "Glinerica". Any other highlight is simply cleared.
        if (clicked != null && clicked.name == "Glinerica")
        {
            GetComponent<Animator>().SetBool("play", false);
            gameObject.SetActive(false);
            foreach (GameObject obj in ObjToShow)
            {
                obj.SetActive(true);
            }
            foreach (GameObject obj in ObjToHide)
            {
                obj.SetActive(false);
            }
        }
        else if (clicked != null)
        {
            clicked.GetComponent<Animator>().SetBool("play", false);
            clicked = null;
        }
    }

    #endregion



    public void OnOsiguracClick()
    {
        if (clicked != null && clicked.name == "Osigurac")
        {
            // Climbs three parents to reach the fuse box root and removes its collider.
            // TurnFuseBoxOff later deactivates that same ancestor.
            Destroy(gameObject.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<BoxCollider>());
            GetComponent<Animator>().SetBool("play", false);
            StartCoroutine(TurnFuseBoxOff());
            lvl.FinishLevel();
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
            foreach (GameObject obj in ObjToShow)
            {
                obj.SetActive(true);
            }
            foreach (GameObject obj in ObjToHide)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits one second, clears the Animator's "Front" flag, waits another second, then deactivates
    /// the great-grandparent. The coroutine runs on this component, so it stops early if this
    /// object is deactivated first.
    /// </summary>
    IEnumerator TurnFuseBoxOff()
    {
        yield return new WaitForSeconds(1f);
        anim.SetBool("Front", false);
        yield return new WaitForSeconds(1f);
        transform.parent.transform.parent.transform.parent.gameObject.SetActive(false);
    }

    public void clearClicked()
    {
        if (clicked != null)
        {
            clicked.GetComponent<Animator>().SetBool("play", false);
            clicked = null;
        }
    }

    public void osiguracPress()
    {
        oldPos = transform.position;
    }

    public void osiguracRelease()
    {
        transform.position = oldPos;
    }

    public void CheckClick()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "GlinericaAsset")
        {
            glinericaSprite.SetActive(true);

            // The z value is this object's depth in front of the camera, so the converted point
            // lies in the object's plane, under the cursor.
            Vector3 worldPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 pos = Camera.main.ScreenToWorldPoint(worldPos);
            glinericaSprite.transform.position = pos + offset;
            // Invoke finds methods by name. DeactivateAssets runs after 0.02 s, and Clear runs
            // after 0.3 s and hides the placed sprite again.
            Invoke("DeactivateAssets", 0.02f);
            Invoke("Clear", .30f);
        }
        if (AssetBar.selected != null && AssetBar.selected.name == "OsiguracAsset")
        {
            osiguracSprite.SetActive(true);
            Vector3 worldPosi = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            Vector3 posi = Camera.main.ScreenToWorldPoint(worldPosi);
            osiguracSprite.transform.position = posi;
            Invoke("DeactivateAssets", 0.02f);
            Invoke("Clear", .30f);
        }

    }

    void DeactivateAssets()
    {
        glinericaAsset.Deactivate();
        osiguracAsset.Deactivate();
    }

    void Clear()
    {
        glinericaAsset.Deactivate();
        osiguracAsset.Deactivate();
        glinericaAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(251f, 255, 0, 0);
        osiguracAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(251f, 255, 0, 0);

        glinericaSprite.transform.GetChild(0).gameObject.SetActive(false);
        glinericaSprite.SetActive(false);
        osiguracSprite.SetActive(false);
    }

    public void BackGroundColorYellow()
    {
        glinericaAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(251f, 255, 0, 0);
        osiguracAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(251f, 255, 0, 0);
    }
}
