/*
 * A dial is turned by mouse drag and, on release, snaps to the gem slot currently held by
 * rotateCheck's OnTriggerEnterEvent; gems must be chosen in a fixed order starting with Red. Press
 * records the angle between the dial and the cursor, OnDrag keeps it, and Release snaps and starts
 * Check. Check, 0.1 s later, either marks that gem's mask and advances nextGem, or restarts
 * everything through ResetSafe. Once every mask is on, FinishDelay shuts off input, activates
 * OpenSef and sets transp so Update fades FadeIn up and FadeOut down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class SefRotateLikovno : MonoBehaviour {
    public UnityEvent onRestart;
    public UnityEvent onCorrect;
    public UnityEvent onFinishSafe;
    public GameObject rotateCheck;
    public SpriteMask[] masks;
    public BoxCollider[] colliders;
    public BoxCollider background;
    public Level lvl;
    /// <summary>
    /// Recomputed by CheckGems; true only when every mask in masks is enabled.
    /// </summary>
    bool finish = false;

    //Red, Orange, Purple, Green, Cyan, Blue, Yellow, Pink
    public string nextGem;

    Camera myCam;
    Vector3 screenPos;
    public Animator anim;
    /// <summary>
    /// Degrees between the dial's right axis and the cursor at Press; OnDrag adds it so the dial
    /// does not jump to the cursor angle when grabbed.
    /// </summary>
    float angleOffset;

    public GameObject Papir;
    public GameObject OpenSef;
    public Animator PapirAnim;
    public SpriteRenderer[] FadeIn;
    public SpriteRenderer[] FadeOut;
    /// <summary>
    /// Drives the per-frame fade in Update; set by FinishDelay and cleared once a FadeIn alpha
    /// reaches 1.
    /// </summary>
    bool transp = false;

	// Use this for initialization
	void Start () 
    {
        // The sequence starts at Red; ResetSafe and ResetSafeHint set it back to Red.
        nextGem = "Red";
        myCam = Camera.main;
	}
    public void ClearOnTrigger()
    {
        // With otherObj null, the next Release neither snaps nor checks until otherObj is set
        // again.
        rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj = null;
    }
    public void ActivateListenerOnCorrect(int index)
    {
        // index is the position of an inspector-assigned persistent listener; RuntimeOnly makes it
        // fire in play mode.
        onCorrect.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
    }
    public void DeactivateListenerOnCorrect(int index)
    {
        onCorrect.SetPersistentListenerState(index, UnityEngine.Events.UnityEventCallState.Off);
    }
    
    public void DisableOnFinish()
    {
        // Turns off every persistent listener of onFinishSafe; listeners added at runtime are not
        // affected.
        for (int i = 0; i < onFinishSafe.GetPersistentEventCount(); i++)
        {
            onFinishSafe.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
    }

    void OnMouseDown()
    {
        Press();
    }
    void OnMouseUp()
    {
        Release();
    }

    public void Press()
    {
        // The dial's screen position is the pivot that OnDrag reuses, so Press must run before
        // OnDrag.
        screenPos = myCam.WorldToScreenPoint(transform.position);
        Vector3 v3 = Input.mousePosition - screenPos;
        // Example: right axis at 90°, cursor at 30° from the pivot gives an offset of 60°, so
        // moving the cursor to 45° turns the dial to 105°.
        angleOffset = Mathf.Atan2(transform.right.y, transform.right.x) - Mathf.Atan2(v3.y, v3.x);
        angleOffset *= Mathf.Rad2Deg;
    }
    public void OnDrag()
    {
        // screenPos is not refreshed here, so the pivot stays where it was at Press.
        Vector3 v3 = Input.mousePosition - screenPos;
        float angle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;
        transform.eulerAngles = new Vector3(0, 0, angle + angleOffset);
    }
    public void Release()
    {
        // With no slot held, release does nothing and the dial keeps its dragged angle.
        if (rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj != null) 
        {
            // The dial, slot and background colliders stay off until Check turns them back on 0.1
            // s later.
            GetComponent<CircleCollider2D>().enabled = false;
            foreach (BoxCollider box in colliders) 
            {
                box.enabled = false;
            }
            background.enabled = false;
            // Snaps to the slot angle keyed by its first child's name, 45° apart: e.g. Cyan gives
            // -45 and Pink 45, and an unknown name falls back to 0, like Red.
            switch (rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.transform.GetChild(0).name) 
            {
                case "Red":
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    break;
                case "Cyan":
                    transform.rotation = Quaternion.Euler(0, 0, -45);
                    break;
                case "Yellow":
                    transform.rotation = Quaternion.Euler(0, 0, -90);
                    break;
                case "Purple":
                    transform.rotation = Quaternion.Euler(0, 0, -135);
                    break;
                case "Orange":
                    transform.rotation = Quaternion.Euler(0, 0, -180);
                    break;
                case "Green":
                    transform.rotation = Quaternion.Euler(0, 0, 135);
                    break;
                case "Blue":
                    transform.rotation = Quaternion.Euler(0, 0, 90);
                    break;
                case "Pink":
                    transform.rotation = Quaternion.Euler(0, 0, 45);
                    break;
                default:
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    break;
            }
            StartCoroutine(Check());
        }

    }
    IEnumerator Check() 
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<CircleCollider2D>().enabled = true;
        background.enabled = true;
        foreach (BoxCollider box in colliders)
        {
            // Only slots whose gem mask is still off get their collider back, so solved gems can't
            // be picked again.
            if (!box.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled)
            {
                box.enabled = true;
            }
            else
            {
                box.enabled = false;
            }
        }

        // Compares the held slot's gem name with the expected one; a match marks the mask,
        // disables that slot and clears otherObj for the next pick.
        if (nextGem == rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.transform.GetChild(0).name)
        {
            rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.transform.GetChild(0).GetComponent<SpriteMask>().enabled = true;
            rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj = null;
            // CheckGems runs before nextGem advances, so the final match starts FinishDelay; Pink
            // has no successor and nextGem stays Pink.
            CheckGems();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
            onCorrect.Invoke();
            // The order is Red, Orange, Purple, Green, Cyan, Blue, Yellow, Pink, which differs
            // from the order of the snap angles around the dial.
            switch (nextGem)
            {
                case "Red":
                    nextGem = "Orange";
                    break;
                case "Orange":
                    nextGem = "Purple";
                    break;
                case "Purple":
                    nextGem = "Green";
                    break;
                case "Green":
                    nextGem = "Cyan";
                    break;
                case "Cyan":
                    nextGem = "Blue";
                    break;
                case "Blue":
                    nextGem = "Yellow";
                    break;
                case "Yellow":
                    nextGem = "Pink";
                    break;
                default:
                    break;
            }
            yield break;
        }
        // Any wrong gem plays the error and restarts from Red with all masks cleared and all slots
        // enabled.
        ResetSafe();
    }
    void CheckGems() 
    {
        // Stops at the first disabled mask, so finish ends true only if all are enabled; with an
        // empty masks array finish keeps its previous value.
        foreach (SpriteMask mask in masks) 
        {
            if (mask.enabled)
            {
                finish = true;
            }
            else
            {
                finish = false;
                break;
            }
        }
        if (finish) 
        {
            StartCoroutine(FinishDelay());
        }
    }
    
    IEnumerator FinishDelay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        onFinishSafe.Invoke();
        // Input on the dial's parent, the background, Papir and the dial is shut off before the
        // timed opening.
        transform.parent.GetComponent<Collider>().enabled = false;
        background.enabled = false;
        PapirAnim.SetBool("Front", false);
        Destroy(Papir.GetComponent<BoxCollider>());
        this.GetComponent<CircleCollider2D>().enabled = false;

        // After 1.3 s OpenSef appears and the fade starts; 2 s later the FadeOut renderers are
        // switched off entirely.
        yield return new WaitForSeconds(1.3f);
        OpenSef.SetActive(true);
        transp = true;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SAFE_OPENING);

        yield return new WaitForSeconds(2f);
        foreach(SpriteRenderer item in FadeOut)
        {
            item.enabled = false;
        }
    }

    void Update()
    {
       if(transp)
       {
            for(int i = 0; i< FadeIn.Length; i++)
            {
                Color temporary = FadeIn[i].color;
                // Alpha grows by 0.04 per frame, so from 0 it takes 25 frames to reach 1; the
                // speed follows the frame rate.
                temporary.a += 0.04f;
                FadeIn[i].color = temporary;

                // The fade stops once any FadeIn sprite reaches full alpha, though the rest of
                // this frame's loops still run.
                if (temporary.a >= 1f)
                {
                    transp = false;
                }
            }

            for (int i = 0; i < FadeOut.Length; i++)
            {
                Color temporary = FadeOut[i].color;
                temporary.a -= 0.04f;
                FadeOut[i].color = temporary;
            }
       }
    }
    void ResetSafe() 
    {
        // Besides the sound, ResetSafe re-enables every slot collider, unlike ResetSafeHint.
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        onRestart.Invoke();
        foreach (SpriteMask mask in masks)
        {
            mask.enabled = false;
        }
        foreach (BoxCollider box in colliders)
        {
            box.enabled = true;
        }
        nextGem = "Red";
    }
    /// <summary>
    /// Silent reset: restarts from Red and clears masks but leaves slot colliders as they are.
    /// </summary>
    public void ResetSafeHint()
    {
        onRestart.Invoke();
        nextGem = "Red";
        foreach (SpriteMask mask in masks)
        {
            mask.enabled = false;
        }
    }
    
}
