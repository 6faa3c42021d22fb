/*
 * Runs the finish check and hint reset for a puzzle of three rotating rings that swap pieces
 * between them. Ring scripts call CheckFinish through the static instance after each turn. Once
 * every piece and ring reads zero z rotation, colliders are destroyed so input stops, and timed
 * callbacks show the opened box and restore the background. GetHintPos must run before
 * HintReturnPieces. It stores piece positions, ring rotations and, on its first call only, each
 * ring's piece list; HintReturnPieces puts these back, along with the middle slots that all
 * MiniGameLeptirKrug rings share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MiniGameLeptir : MonoBehaviour
{
    public GameObject[] pieces;
    public GameObject krug1;
    public GameObject krug2;
    public GameObject krug3;

    /// <summary>
    /// Each Awake overwrites this, so with several copies the latest one is used; ring scripts
    /// reach the checker only through it.
    /// </summary>
    public static MiniGameLeptir instance;

    public GameObject kutijaOtvorena;

    public GameObject krug1col;
    public GameObject krug2col;
    public GameObject krug3col;
    /// <summary>
    /// Ring world rotations taken by GetHintPos and written back by HintReturnPieces.
    /// </summary>
    private Quaternion krug1quat;
    private Quaternion krug2quat;
    private Quaternion krug3quat;

    /// <summary>
    /// Copies of each ring's MiniGameLeptirKrug piece list, filled once on the first GetHintPos
    /// call.
    /// </summary>
    public List<GameObject> krug1Pieces = new List<GameObject>();
    public List<GameObject> krug2Pieces = new List<GameObject>();
    public List<GameObject> krug3Pieces = new List<GameObject>();
    public BoxCollider background;

    public UnityEvent onFinish;

    /// <summary>
    /// Guards that one-time fill of the three copy lists.
    /// </summary>
    private bool once = false;

    private void Awake()
    {
        instance = this;
    }
    public void CheckFinish()
    {
        foreach (GameObject g in pieces)
        {
            // Every piece must sit at local z 0; the angle is read as -180 to 180 and the int cast
            // drops fractions, so anything under 1 degree either side counts as aligned.
            if ((int)Mathf.DeltaAngle(0f, g.transform.localEulerAngles.z) != 0)
            {
                return;
            }
        }
        // Ring angles are read as -180 to 180, so a reading just under 360 or at 360 counts as 0
        // for every ring.
        int temp1 = (int)Mathf.DeltaAngle(0f, krug1.transform.localEulerAngles.z);
        int temp2 = (int)Mathf.DeltaAngle(0f, krug2.transform.localEulerAngles.z);
        int temp3 = (int)Mathf.DeltaAngle(0f, krug3.transform.localEulerAngles.z);
        // For example, a ring at 359.5 degrees reads as -0.5 and truncates to 0, so it passes; one
        // at 270 reads as -90, which logs and stops the check.
        if (temp1 != 360)
        {
            if (temp1 == 0)
            {
                Debug.Log("Krug 1 is 0");
            }
            else
            {
                Debug.Log("Krug 1 isn't 360 its " + temp1);
                return;
            }
        }
        if (temp2 != 0)
        {
            Debug.Log("Krug 2 isn't 0 its " + temp2);
            return;
        }
        if (temp3 != 360)
        {
            if (temp3 == 0)
            {
                Debug.Log("Krug 3 is 0");
            }
            else
            {
                Debug.Log("Krug 3 isn't 360 its " + temp3);
                return;
            }
        }
        Debug.Log("Finished");
        // The background is turned off 0.02 s later rather than in this call, and KutijaDva
        // enables it again at 3.3 s.
        if (background != null)
        {
            Invoke("DisableBackground", 0.02f);

        }
        // Removing the colliders on the grandparent, on this object and on all three rings stops
        // further clicks on them.
        Destroy(transform.parent.parent.GetComponent<BoxCollider>());
        Destroy(GetComponent<BoxCollider>());
        Destroy(krug1col.GetComponent<BoxCollider>());
        Destroy(krug2col.GetComponent<BoxCollider>());
        Destroy(krug3col.GetComponent<BoxCollider>());
        // Timed steps are called by method name, so renaming Kutija, KutijaDva or Finish breaks
        // them. Finish runs at 1.3 s, Kutija at 2.3 s and KutijaDva at 3.3 s, while onFinish fires
        // at once.
        Invoke("Kutija", 2.3f);
        Invoke("KutijaDva", 3.3f);
        Invoke("Finish", 1.3f);
        onFinish.Invoke();
        return;
    }

    private void DisableBackground()
    {
        background.enabled = false;
    }

    private void Finish()
    {
        // Needs a SetAnimationBool on the parent; clears its Front flag and plays the achievement
        // sound.
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
    private void Kutija()
    {
        kutijaOtvorena.SetActive(true);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LADDERS);
    }

    private void KutijaDva()
    {
        // Removes the Animator from the opened box's first child and enables that child's collider
        // when it has one.
        Destroy(kutijaOtvorena.transform.GetChild(0).GetComponent<Animator>());
        if (kutijaOtvorena.transform.GetChild(0).GetComponent<BoxCollider>() != null)
        {
            kutijaOtvorena.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
        }
        background.enabled = true;
    }
    public void HintReturnPieces()
    {
        Debug.Log("HintReturnPieces");
        // Only pieces carrying a LeptirHelper are moved back; the others stay where they are.
        foreach(GameObject g in pieces)
        {
            if(g.GetComponent<LeptirHelper>() != null)
            {
                g.GetComponent<LeptirHelper>().ReturnToStartPos();
            }
        }
        // World rotations are restored, matching how GetHintPos read them.
        krug1.transform.rotation = krug1quat;
        krug2.transform.rotation = krug2quat;
        krug3.transform.rotation = krug3quat;

        // Each ring's list is rebuilt from the first-call copies, undoing piece swaps made by
        // later ring turns.
        krug1.GetComponent<MiniGameLeptirKrug>().pieces.Clear();
        krug2.GetComponent<MiniGameLeptirKrug>().pieces.Clear();
        krug3.GetComponent<MiniGameLeptirKrug>().pieces.Clear();
        foreach (GameObject g in krug1Pieces)
        {
            krug1.GetComponent<MiniGameLeptirKrug>().pieces.Add(g);
        }
        foreach (GameObject g in krug2Pieces)
        {
            krug2.GetComponent<MiniGameLeptirKrug>().pieces.Add(g);
        }
        foreach (GameObject g in krug3Pieces)
        {
            krug3.GetComponent<MiniGameLeptirKrug>().pieces.Add(g);
        }
        // The shared middle slots go back to ring 2's configured starting pieces, not to whatever
        // they held when GetHintPos ran.
        MiniGameLeptirKrug.leftMiddlePiece = krug2.GetComponent<MiniGameLeptirKrug>().startingLeft;
        MiniGameLeptirKrug.rightMiddlePiece = krug2.GetComponent<MiniGameLeptirKrug>().startingRight;
    }
    public void GetHintPos()
    {
        Debug.Log("GetHintPos");
        // Positions and rotations are refreshed on every call, so HintReturnPieces returns to the
        // latest ones.
        foreach (GameObject g in pieces)
        {
            if (g.GetComponent<LeptirHelper>() != null)
            {
                g.GetComponent<LeptirHelper>().GetPositions();
            }
        }
        krug1quat = krug1.transform.rotation;
        krug2quat = krug2.transform.rotation;
        krug3quat = krug3.transform.rotation;

        // The lists are appended to, not replaced, so this guard keeps them from filling twice.
        if (!once)
        {

            foreach (GameObject g in krug1.GetComponent<MiniGameLeptirKrug>().pieces)
            {
                krug1Pieces.Add(g);
            }
            foreach (GameObject g in krug2.GetComponent<MiniGameLeptirKrug>().pieces)
            {
                krug2Pieces.Add(g);
            }
            foreach (GameObject g in krug3.GetComponent<MiniGameLeptirKrug>().pieces)
            {
                krug3Pieces.Add(g);
            }
            once = true;
        }
    }
}
