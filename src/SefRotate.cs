/*
 * Turns a dial by dragging it around its screen position and checks each placement against a fixed
 * order of names. On release, if rotateCheck's OnTriggerEnterEvent holds an overlapping object,
 * the dial snaps to the angle for that object's first child's name. Check then compares that name
 * with nextGem 0.4 seconds later. A match enables that child's SpriteMask, fires onCorrect and
 * advances nextGem through Red, Yellow, Pink, Blue, Cyan, Green, Purple, Orange; a mismatch runs
 * ResetSafe, which starts over at Red. When every mask in masks is enabled, FinishDelay opens
 * OpenSef and Update fades FadeIn up and FadeOut down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SefRotate : MonoBehaviour
{
    public UnityEvent onRestart, onFinish,onCorrect;
    public GameObject rotateCheck;
    public SpriteMask[] masks;
    public BoxCollider[] colliders;
    public BoxCollider background;
    public Level lvl;
    public Animator anim;
    public GameObject Papir,OpenSef;
    public Animator PapirAnim;
    public SpriteRenderer [] FadeIn, FadeOut;
    /// <summary>
    /// transp turns on the per-frame fade in Update; finish keeps its last value between CheckGems
    /// calls.
    /// </summary>
    bool finish,transp;


    Camera myCam;
    Vector3 screenPos;
    /// <summary>
    /// The angle between the dial's facing and the pointer at press time, so the dial keeps its
    /// grip point instead of jumping to face the pointer.
    /// </summary>
    float angleOffset;

    public string nextGem;
    void Start()
    {
        // Overrides any value set in the Inspector, so the sequence starts at Red.
        nextGem = "Red";
        myCam = Camera.main;
    }
    public void ClearOnTrigger()
    {
        // Forgets the overlapping object so the next Release neither snaps nor checks.
        rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj = null;
    }
    public void ActivateListenerOnCorrect(int index)
    {
        onCorrect.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }
    public void DeactivateListenerOnCorrect(int index)
    {
        onCorrect.SetPersistentListenerState(index, UnityEventCallState.Off);
    }
    /// <summary>
    /// Unity calls these on mouse press and release over this object's collider.
    /// </summary>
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
        screenPos = myCam.WorldToScreenPoint(transform.position);
        Vector3 direction = Input.mousePosition - screenPos;
        // Example: with the dial facing 90 degrees and the pointer straight to its right (0
        // degrees), the offset is 90. Dragging the pointer to 45 degrees then sets the rotation to
        // 135 in OnDrag.
        angleOffset = Mathf.Atan2(transform.right.y, transform.right.x) * Mathf.Rad2Deg - Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }
    public void OnDrag()
    {
        Vector3 direction = Input.mousePosition - screenPos;
        float rotation = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.eulerAngles = new Vector3(0, 0, rotation + angleOffset);
    }
    /// <summary>
    /// Does nothing without an overlap. Otherwise it disables the dial, the target colliders and
    /// background, so no input arrives during the 0.4 second wait in Check.
    /// </summary>
    public void Release()
    {
        if(rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            GetComponent<CircleCollider2D>().enabled = false;
            foreach(BoxCollider col in colliders)
            {
                col.enabled = false;
            }
            background.enabled = false;
            // Snaps in 45 degree steps; unknown names fall back to 0, the same as Red.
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
        yield return new WaitForSeconds(0.4f);
        GetComponent<CircleCollider2D>().enabled = true;
        background.enabled = true;
        // Targets whose first child's SpriteMask is still disabled are re-enabled, while solved
        // ones stay off.
        foreach (BoxCollider col in colliders)
        {
                if (col.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteMask>().enabled == false)
                {
                    col.enabled = true;
                }
                else
                {
                    col.enabled = false;
                }
        }
        // A match marks the target solved and clears the overlap; CheckGems runs before onCorrect
        // fires and nextGem advances. Orange has no successor, so after it nextGem stays Orange.
        if(nextGem == rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.transform.GetChild(0).name)
        {
            rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.transform.GetChild(0).GetComponent<SpriteMask>().enabled = true;
            rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;
            rotateCheck.GetComponent<OnTriggerEnterEvent>().otherObj = null;
            CheckGems();
            onCorrect.Invoke();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);

            switch (nextGem)
            {
                case "Red":
                    nextGem = "Yellow";
                    break;
                case "Yellow":
                    nextGem = "Pink";
                    break;
                case "Pink":
                    nextGem = "Blue";
                    break;
                case "Blue":
                    nextGem = "Cyan";
                    break;
                case "Cyan":
                    nextGem = "Green";
                    break;
                case "Green":
                    nextGem = "Purple";
                    break;
                case "Purple":
                    nextGem = "Orange";
                    break;
                default:
                    break;
            }
        }
        else
        {         
            ResetSafe();
        }
    }
    /// <summary>
    /// finish is true only if every mask is enabled, stopping at the first disabled one. With an
    /// empty masks array it keeps its previous value.
    /// </summary>
    void CheckGems()
    {
        foreach (SpriteMask mask in masks)
        {
            
            if (mask.enabled == true)
            {
                
                finish = true;
            }
            else
            {
                finish = false;
                break;
            }
        }
        if(finish)
        {
            
            StartCoroutine(FinishDelay());
        }


    }
    /// <summary>
    /// Removes the collider from Papir and disables the dial, opens OpenSef after 1.3 seconds and
    /// starts the fade. FadeOut renderers are switched off 2 seconds after that.
    /// </summary>
    IEnumerator FinishDelay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        background.enabled = false;
        PapirAnim.SetBool("Front", false);
        Destroy(Papir.GetComponent<BoxCollider>());
        GetComponent<CircleCollider2D>().enabled = false;
        onFinish.Invoke();
        yield return new WaitForSeconds(1.3f);
        OpenSef.SetActive(true);
        transp = true;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SAFE_OPENING);
        yield return new WaitForSeconds(2);
        foreach (SpriteRenderer sp in FadeOut)
        {
            sp.enabled = false;
        }
    }
    private void Update()
    {
        if(transp)
        {
            // Alpha rises 0.04 per frame, so a FadeIn sprite starting at 0 reaches 1 after about
            // 25 frames. transp is cleared as soon as any one of them reaches 1, which stops both
            // loops, and FadeOut sprites drop by the same step in those frames.
            for (int i = 0; i < FadeIn.Length; i++)
            {
                var tempColor = FadeIn[i].color;
                tempColor.a += 4f * 0.01f;
                FadeIn[i].color = tempColor;
                if (tempColor.a >= 1f)
                {
                    transp = false;
                }
                
            }
            for (int i = 0; i < FadeOut.Length; i++)
            {
                var tempColor = FadeOut[i].color;
                tempColor.a -= 4f * 0.01f;
                FadeOut[i].color = tempColor;
            }
        }
    }

    /// <summary>
    /// Plays the error sound, hides every mask, re-enables every target and restarts the sequence
    /// at Red.
    /// </summary>
    public void ResetSafe()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        onRestart.Invoke();
        foreach(SpriteMask mask in masks)
        {
            mask.enabled = false;
        }
        foreach (BoxCollider col in colliders)
        {
            col.enabled = true;
        }
        nextGem = "Red";
    }
    /// <summary>
    /// Same as ResetSafe, but without the error sound and without re-enabling target colliders.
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
