/*
 * Runs one mixing bottle: a first call to SetBoca with id 1, 2 or 3 pours that color in, and a
 * second call with a different id mixes the two into one of three result objects and hides the
 * bottle. Reset and the release handlers then wash the bottle back to empty. Timed steps go
 * through Invoke, so skins, sprites and colliders change 1.5 to 2.5 seconds after the call. All
 * controllers share the static selectedBocica. Through BocaHelper they also share one set of
 * colliders, which is switched off during each animation and back on afterwards unless a hint is
 * playing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BocaController : MonoBehaviour
{
    /// <summary>
    /// Id of the color poured in first. -1 means the bottle is empty, the value Start, PomesajBoje
    /// and Reset restore.
    /// </summary>
    public int idPrvaBoca;
    /// <summary>
    /// Id of the second color. It is set only when it differs from idPrvaBoca and is cleared to -1
    /// again once PomesajBoje has run.
    /// </summary>
    public int idDrugaBoca;
    public GameObject zelena;
    public GameObject ljubicanstvena;
    public GameObject narandzasta;
    public Sprite plava;
    public Sprite zuta;
    public Sprite crvena;
    public GameObject prvaBojaObj;

    public SpineHelper sh;
    public SpineHelper washingBottle;

    /// <summary>
    /// Static, so one slot is shared by every BocaController: the bottle last chosen through
    /// ClickBocica, which ResetColor compares against itself.
    /// </summary>
    public static GameObject selectedBocica;
    public GameObject kazan;

    /// <summary>
    /// Result code set by PomesajBoje: 1 for the ids {1,2}, 2 for {1,3}, 3 for {2,3}.
    /// </summary>
    public int idDobijeneBoce;
    public bool bocaRelesed;

    /// <summary>
    /// Raised at the end of every SetBoca call, even when the same id is given twice and nothing
    /// else happens. Its listeners can be toggled by index at the end of the class.
    /// </summary>
    public UnityEvent onNextBoja;

    /// <summary>
    /// Captured in Start; ResetPosition returns the bottle here after a drag.
    /// </summary>
    Vector3 startPos;




    void Start()
    {
        idPrvaBoca = -1;
        idDrugaBoca = -1;
        bocaRelesed = false;
        startPos = transform.position;

        selectedBocica = null;

    }

    

    /// <summary>
    /// Maps the two stored ids to a result. SetBoca only calls this with two different ids, so
    /// exactly one branch matches. Example: idPrvaBoca 3 and idDrugaBoca 1 fail the first test (3
    /// is not 1 or 2) and pass the second, so idDobijeneBoce becomes 2 and TurnPurple runs after
    /// 1.5 s. The id argument is the second color and only picks the skin of the pour animation.
    /// </summary>
    void PomesajBoje(int id)
    {
        Debug.Log("PomesajBoje");
        if ((idPrvaBoca == 1 || idPrvaBoca == 2) && (idDrugaBoca == 1 || idDrugaBoca == 2))
        {
            Debug.Log("PomesajBoje1");
            idDobijeneBoce = 1;

            if(id == 1)
            {
                sh.SetSkin("Plava boja");
            }
            else if(id == 2)
            {
                sh.SetSkin("Zuta boja");
            }
            else
            {
                sh.SetSkin("Crvena boja");
            }
            sh.gameObject.SetActive(true);
            sh.SetTimeScale(1.5f);

            // The swap to the result object waits 1.5 s for the pour animation, and colliders are
            // unlocked one second after that.
            Invoke("TurnGreen", 1.5f);

            Invoke("SetCollidersTrue", 2.5f);


        }
        else if ((idPrvaBoca == 1 || idPrvaBoca == 3) && (idDrugaBoca == 1 || idDrugaBoca == 3))
        {
            Debug.Log("PomesajBoje2");
            idDobijeneBoce = 2;
            
            if (id == 1)
            {
                sh.SetSkin("Plava boja");
            }
            else if (id == 2)
            {
                sh.SetSkin("Zuta boja");
            }
            else
            {
                sh.SetSkin("Crvena boja");
            }
            sh.gameObject.SetActive(true);
            sh.SetTimeScale(1.5f);

            Invoke("TurnPurple", 1.5f);

            Invoke("SetCollidersTrue", 2.5f);
        }
        else if((idPrvaBoca == 2 || idPrvaBoca == 3) && (idDrugaBoca == 2 || idDrugaBoca == 3))
        {
            Debug.Log("PomesajBoje3");
            idDobijeneBoce = 3;
            
            if (id == 1)
            {
                sh.SetSkin("Plava boja");
            }
            else if (id == 2)
            {
                sh.SetSkin("Zuta boja");
            }
            else
            {
                sh.SetSkin("Crvena boja");
            }
            sh.gameObject.SetActive(true);
            sh.SetTimeScale(1.5f);

            Invoke("TurnOrange", 1.5f);

            Invoke("SetCollidersTrue", 2.5f);
        }
        // Cleared on every path, so the next SetBoca starts a new first pour.
        idPrvaBoca = -1;
        idDrugaBoca = -1;
        selectedBocica = null;

    }

    /// <summary>
    /// Hides the bottle and its first child, so when Reset reactivates the object it stays
    /// invisible until FadeInBottle turns the renderers back on.
    /// </summary>
    void TurnOffNormalColor()
    {
        prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
        GetComponent<SpriteRenderer>().enabled = false;
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Shows the result object and deactivates this bottle; TurnPurple and TurnOrange follow the
    /// same steps with their own object.
    /// </summary>
    void TurnGreen()
    {
        zelena.SetActive(true);
        gameObject.SetActive(false);
        TurnOffNormalColor();
    }
    void TurnPurple()
    {
        ljubicanstvena.SetActive(true);
        gameObject.SetActive(false);
        TurnOffNormalColor();
    }
    void TurnOrange()
    {
        narandzasta.SetActive(true);
        gameObject.SetActive(false);
        TurnOffNormalColor();
    }

    /// <summary>
    /// Entry point for a pour. It clears Boca.selected and turns off pointer drag before any
    /// animation starts.
    /// </summary>
    public void SetBoca(int id)
    {
        Debug.Log("Set boca");
        Boca.selected = null;
        BocaHelper.instance.SetPointerDrag(false);
        // First pour: store the id, lock all colliders, play the pour skin at 1.5x, show the
        // matching sprite (plava, zuta or crvena) on prvaBojaObj after 1.5 s, and unlock after 2.5
        // s. Any id other than 1 or 2 takes the crvena path.
        if (idPrvaBoca == -1)
        {
            idPrvaBoca = id;
            if(id == 1)
            {
                SetCollidersFalse();
                Invoke("ColorBlue", 1.5f);
                sh.SetSkin("Plava boja");
                sh.gameObject.SetActive(true);
                sh.SetTimeScale(1.5f);

                Invoke("SetCollidersTrue", 2.5f);
            }
            else if(id == 2)
            {
                SetCollidersFalse();
                Invoke("ColorYellow", 1.5f);
                sh.SetSkin("Zuta boja");
                sh.gameObject.SetActive(true);
                sh.SetTimeScale(1.5f);

                Invoke("SetCollidersTrue", 2.5f);
            }
            else
            {
                SetCollidersFalse();
                Invoke("ColorRed", 1.5f);
                sh.SetSkin("Crvena boja");
                sh.gameObject.SetActive(true);
                sh.SetTimeScale(1.5f);

                Invoke("SetCollidersTrue", 2.5f);
            }

            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.POURING_COLORS);
        }
        else 
        {
            // Pouring the same color again is ignored. A different color also disables this
            // bottle's own BoxCollider, which only Reset turns back on.
            if (id != idPrvaBoca)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.POURING_COLORS);
                SetCollidersFalse();

                GetComponent<BoxCollider>().enabled = false;

                idDrugaBoca = id;
                Debug.Log(id);


                PomesajBoje(id);
            }
        }

        onNextBoja.Invoke();
    }

    /// <summary>
    /// Leaves colliders off while HintWithAssets reports a hint, so delayed calls from Invoke do
    /// not unlock input during it.
    /// </summary>
    public void SetCollidersTrue()
    {
        if(!HintWithAssets.instance.playHint)
            BocaHelper.instance.SetAllColliders(true);
    }
    public void SetCollidersFalse()
    {
        BocaHelper.instance.SetAllColliders(false);
    }

    /// <summary>
    /// Reached only through Invoke by name, so the string in SetBoca must match this method name.
    /// </summary>
    void ColorBlue()
    {
        prvaBojaObj.GetComponent<SpriteRenderer>().sprite = plava;
        prvaBojaObj.GetComponent<FadeInSpriteBetter>().FadeIn();
    }
    void ColorYellow()
    {
        prvaBojaObj.GetComponent<SpriteRenderer>().sprite = zuta;
        prvaBojaObj.GetComponent<FadeInSpriteBetter>().FadeIn();
    }
    void ColorRed()
    {
        prvaBojaObj.GetComponent<SpriteRenderer>().sprite = crvena;
        prvaBojaObj.GetComponent<FadeInSpriteBetter>().FadeIn();
    }

    /// <summary>
    /// Accepts only a selected object named "boca" and forwards its idBoce to SetBoca.
    /// </summary>
    public void Click()
    {
        if (Boca.selected != null && Boca.selected.name.Equals("boca"))
        {
            SetBoca(Boca.selected.GetComponent<Boca>().idBoce);
        }
    }


    /// <summary>
    /// GetComponentsInChildren without includeInactive does not return inactive controllers. The
    /// second loop resets, active or not, the controller referenced by each active object tagged
    /// "pair"; each such object needs a Boca with bocaController set.
    /// </summary>
    public void ResetAllNotDone()
    {
        foreach(BocaController bC in transform.parent.GetComponentsInChildren<BocaController>())
        {
            if(bC.gameObject.activeInHierarchy)
            {
                bC.Reset();
                bC.prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
            }
        }
        foreach(GameObject g in GameObject.FindGameObjectsWithTag("pair"))
        {
            g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
            g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;

        }

    }

    /// <summary>
    /// Returns the bottle to empty and plays the washing animation with a skin matching what it
    /// held.
    /// </summary>
    public void Reset()
    {
        Debug.Log("TESTER");
        gameObject.SetActive(true);
        SetCollidersFalse();

        // Later SetSkin calls win, so when a result object is active and idPrvaBoca is also set,
        // the first-color skin is shown. Example: zelena active and idPrvaBoca 2 ends on "Zuta
        // boja".
        if (zelena.activeSelf)
        {
            washingBottle.SetSkin("Zelena boja");
        }
        if (ljubicanstvena.activeSelf)
        {
            washingBottle.SetSkin("Ljubicasta boja");
        }
        if (narandzasta.activeSelf)
        {
            washingBottle.SetSkin("Narandzasta boja");
        }

        if(idPrvaBoca == 1)
        {
            washingBottle.SetSkin("Plava boja");
        }else if(idPrvaBoca == 2)
        {
            washingBottle.SetSkin("Zuta boja");
        }else if(idPrvaBoca == 3)
        {
            washingBottle.SetSkin("Crvena boja");
        }
        zelena.SetActive(false);
        ljubicanstvena.SetActive(false);
        narandzasta.SetActive(false);

        Debug.Log("TEST?");
        washingBottle.gameObject.SetActive(true);
        // Re-enables the collider that SetBoca disables on the second pour.
        GetComponent<BoxCollider>().enabled = true;

        idPrvaBoca = -1;
        idDrugaBoca = -1;


        // Forgets the object each OnTriggerEnterEvent on kazan last recorded.
        foreach (OnTriggerEnterEvent o in kazan.GetComponents<OnTriggerEnterEvent>())
        {
            o.otherObj = null;
        }


        // Colliders stay off until FadeInBottle runs 2 s later and unlocks them 1 s after that.
        Invoke("FadeInBottle", 2f);

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WASHING_BOTTLE);
    }

    /// <summary>
    /// Only a selected object named pomesana1, pomesana2 or pomesana3 is handled, and the
    /// controller reset is the one that object references, which need not be this one.
    /// </summary>
    public void ResetOnClick()
    {
        if (Boca.selected != null)
        {
            if (Boca.selected.name.Equals("pomesana1") || Boca.selected.name.Equals("pomesana2") || Boca.selected.name.Equals("pomesana3"))
            {
                Boca.selected.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();

                Boca.selected = null;

            }
        }
    }

    /// <summary>
    /// Fires onOtherEnter on every OnTriggerEnterObj of bojaObjekat whose recorded object is the
    /// selection, with one achievement sound per match. When the name matches, the selection is
    /// cleared even if no component matched.
    /// </summary>
    public void FinalPlaseClick(GameObject bojaObjekat)
    {
        if (Boca.selected != null)
        {
            if (Boca.selected.name.Equals("pomesana1") || Boca.selected.name.Equals("pomesana2") || Boca.selected.name.Equals("pomesana3"))
            {
                foreach (OnTriggerEnterObj o in bojaObjekat.GetComponents<OnTriggerEnterObj>())
                {
                    if (o.otherObjEnter == Boca.selected)
                    {
                        o.onOtherEnter.Invoke();
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
                    }

                }

                Boca.selected = null;

            }
        }
    }

    /// <summary>
    /// Tells an entering Boca that this bottle is under it. On exit the Boca is cleared to null,
    /// whichever target it leaves.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Boca>() != null)
        {
            other.GetComponent<Boca>().SetEntered(true, this.gameObject);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Boca>() != null)
        {
            other.GetComponent<Boca>().SetEntered(false, null);
        }
    }

    Vector3 oldPosition;
    /// <summary>
    /// Records the pointer's world position on the bottle's depth plane. This must run before
    /// OnDraging, or the first displacement is measured from the zero vector.
    /// </summary>
    public void Pressed()
    {
        Vector3 max = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        oldPosition = Camera.main.ScreenToWorldPoint(max);
    }

    public void OnDraging()
    {
        // The camera-to-bottle z distance makes ScreenToWorldPoint land on the bottle's plane.
        Vector3 max = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(max);
        Vector3 displacement = worldPosition - oldPosition;

        // Dropping z keeps the bottle at its own depth, and adding only the step since the last
        // call keeps the grab offset. Example: the pointer moves from (1,2) to (1.5,2.2) in world
        // units, so the bottle moves by (0.5,0.2).
        displacement.z = 0f;

        transform.position += displacement;

        oldPosition = worldPosition;
    }

    public void ResetPosition()
    {
        transform.position = startPos;
    }


    /// <summary>
    /// Acts only for the bottle stored in selectedBocica. During a hint it skips locking colliders,
    /// the washing bottle and the delayed fade, but still hides the first child and calls Reset.
    /// </summary>
    public void ResetColor()
    {
        if (selectedBocica != null)
        {
            if (selectedBocica == this.gameObject)
            {
                Debug.Log("Clear bocica");
                prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;

                if (!HintWithAssets.instance.playHint)
                {
                    SetCollidersFalse();
                    washingBottle.gameObject.SetActive(true);

                    Invoke("FadeInBottle", 2f);

                    gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                Reset();

                selectedBocica = null;
            }
        }
    }

    /// <summary>
    /// Fades in the bottle and its first child, re-enables both renderers and unlocks colliders 1 s
    /// later.
    /// </summary>
    void FadeInBottle()
    {
        GetComponent<FadeInSpriteBetter>().FadeIn();
        transform.GetChild(0).GetComponent<FadeInSpriteBetter>().FadeIn();
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

        Invoke("SetCollidersTrue", 1f);
    }

    /// <summary>
    /// Selecting a bottle drops any Boca selection, so only one of the two selections is held at a
    /// time.
    /// </summary>
    public void ClickBocica()
    {
        selectedBocica = gameObject;
        Boca.selected = null;
    }
    public void ClearBocica()
    {
        selectedBocica = null;
    }

    public void ResetOnRelease()
    {
        Debug.Log("Clear bocica");
        // Nothing happens unless the SpriteRenderer on child index 1 holds a sprite.
        if (transform.GetChild(1).GetComponent<SpriteRenderer>().sprite != null)
        {
            SetCollidersFalse();
            prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
            washingBottle.gameObject.SetActive(true);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;



            Invoke("FadeInBottle", 2f);
            Reset();

            selectedBocica = null;
        }
    }

    /// <summary>
    /// Sets the persistent listener at that index to run only in play mode, or turns it off;
    /// indexes follow the listener order stored on onNextBoja.
    /// </summary>
    public void ActivateListeneronNextBoja(int index)
    {
        onNextBoja.SetPersistentListenerState(index, UnityEventCallState.RuntimeOnly);
    }
    public void DeactivateListeneronNextBoja(int index)
    {
        onNextBoja.SetPersistentListenerState(index, UnityEventCallState.Off);
    }
}
