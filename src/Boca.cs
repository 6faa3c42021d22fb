/*
 * Lets the player drag a piece and drop it onto a controller area, which then receives the piece's
 * idBoce; after any drop the piece snaps back to where it started. Input handlers are expected to
 * call Pressed, then OnDraging repeatedly, then Relese. Pressed records the pointer's world point.
 * OnDraging moves the object by how far the pointer moved since the last call. SetEntered is how
 * an outside collider marks the piece as being over a BocaController. Click treats a press that
 * left the piece near its start as a selection, kept in the shared static selected.
 */
using UnityEngine;

public class Boca : MonoBehaviour {
    public GameObject bocaController;
    private Vector3 startPos;
    public bool entered = false;
    private Vector3 oldPosition;
    /// <summary>
    /// Shared by every instance, so selecting one piece replaces any earlier selection.
    /// </summary>
    public static GameObject selected = null;

    public int idBoce;

    // Use this for initialization
    void Start ()
    {
        // Captured once at Start, so ResetPosition always returns here even if the object is later
        // moved by other code.
        startPos = transform.position;
    }

    public void ResetPosition()
    {
        transform.position = startPos;
    }

   
        public void Pressed()
    {
        // The depth is the camera-to-object distance along z, which puts the world point on the
        // object's own plane; for example, an object at z 0 with the camera at z -10 gives 10.
        var mousePos3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(mousePos3D);
    }

    public void Relese()
    {
        if (entered && bocaController != null)
        {
            bocaController.GetComponent<BocaController>().SetBoca(idBoce);
            // Clearing the flag and the controller stops a later release from reporting again
            // until a new enter is signalled.
            SetEntered(false, null);
        }
        
        ResetPosition();
    }

    public void Click()
    {
        // The click counts only if the object is within 0.5 units of its start on both x and y, so
        // a real drag does not also select it; for example, start (2,1) with current (2.3,0.8)
        // passes, but (2.6,1) does not.
        if (startPos.x + 0.5f > transform.position.x && startPos.x - 0.5f < transform.position.x && startPos.y + 0.5f > transform.position.y && startPos.y - 0.5f < transform.position.y)
        {
            selected = gameObject;
            BocaController.selectedBocica = null;
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        }
    }

    public void OnDraging()
    {
        var mousePos3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        var newPosition = Camera.main.ScreenToWorldPoint(mousePos3D);
        var delta = newPosition - oldPosition;
        // The z change is dropped so the piece stays on its own depth plane.
        delta.z = 0;
        transform.position += delta;
        // Storing the new point makes each call move the piece by the change since the previous
        // call, not since the press.
        oldPosition = newPosition;
    }

    public void SetEntered(bool b, GameObject controller)
    {
        entered = b;
        bocaController = controller;
    }

    public void ProveriGasenjeZaStepNotDone(Transform bocaZaZatvaranje)
    {
        GameObject[] pairs = GameObject.FindGameObjectsWithTag("pair");
        // The colour is read from the name of the second child of the closed pair.
        string boja = bocaZaZatvaranje.GetChild(1).name;
        // The method leaves the hints unchanged if no steps exist yet, if the colour's tagged
        // marker still has its first child active, or if another object tagged pair carries the
        // same colour name.
        if(HintWithAssets.instance.stepsDone.Length == 0)
        {
            return;
        }
        if(boja.Equals("Zelena"))
        {
            if(GameObject.FindWithTag("zelena").transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return;
            }
        }
        else if(boja.Equals("Ljubicasta"))
        {
            if(GameObject.FindWithTag("ljubicasta").transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return;
            }
        }
        else if(boja.Equals("Narandzasta"))
        {
            if(GameObject.FindWithTag("narandzasta").transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return;
            }
        }
        foreach (var pair in pairs)
        {
            string boja2 = pair.transform.GetChild(1).name;
            if(pair.gameObject != bocaZaZatvaranje.gameObject && boja2.Equals(boja))
            {
                return;
            }
        }

        // Step checking is switched off while the two steps for this colour are reset, and
        // switched back on afterwards.
        HintWithAssets.instance.enableCheckSteps = false;
        if(boja.Equals("Zelena"))
        {
            HintWithAssets.instance.SetStepNotDone(3);
            HintWithAssets.instance.SetStepNotDone(4);
        }
        else if(boja.Equals("Narandzasta"))
        {
            HintWithAssets.instance.SetStepNotDone(9);
            HintWithAssets.instance.SetStepNotDone(10);
        }
        else
        {
            HintWithAssets.instance.SetStepNotDone(6);
            HintWithAssets.instance.SetStepNotDone(7);
        }
        HintWithAssets.instance.enableCheckSteps = true;
    }
}
