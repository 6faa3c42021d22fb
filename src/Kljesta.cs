/*
 * Runs a wire-cutting puzzle in which each wire object carries a Kljesta and wires must be cut in
 * matching pairs. The static firstWire, shared by every instance, holds the first wire of the
 * current pair. A matching second cut completes the pair, and any mismatch calls Restart, which
 * restores every wire in colliders. Clicks (Cut) and pliers releases over a touched wire
 * (CutRelease) both pass the wire to KljestaSecenje.PreseciZicu, whose follow-up hides it and
 * calls CheckZice, which finishes once every wire except the whole red and blue ones is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Kljesta : MonoBehaviour
{
    public UnityEvent onRestart;
    public MiniGameContrloller kuciste;
    public HintWithAssets hintWithAssets;
    public BoxCollider background;
    public BoxCollider[] colliders;
    public AssetBarItem kljestaAsset;

    /// <summary>
    /// Null means no wire of the current pair is cut yet. It is cleared after a completed pair, in
    /// Restart, and by KljestaStart.
    /// </summary>
    public static GameObject firstWire;

    public OnTriggerEnterEvent otee;

    private bool finish;


    //Kada zavrsis minigajm 
    public UnityEvent onFinish;

    /// <summary>
    /// Optional; shown together with par once this wire's pair is completed.
    /// </summary>
    public GameObject numberToShow;

    public GameObject par;

    public KljestaSecenje kljestaAnimacijaCut;

    public Vector3 kljestaAnimacijaPozicija;

    public SpriteRenderer ugasenaCrvena;
  
    public SpriteRenderer ugasenaPlava;

    //Kada je selektovano mesto
    public void Cut()
    {
  
       // Second cut of a pair: the selected asset must be named "Kljesta Asset" and firstWire must
       // be another wire. Clicking the wire already stored in firstWire matches neither branch and
       // does nothing.
       if(AssetBar.selected != null && AssetBar.selected.name == "Kljesta Asset" && firstWire !=null && firstWire!=gameObject)
        {
            // A pair matches only when both wires use the same sprite name and both have children,
            // which hold the cut halves that PreseciZicu and Restart reorder.
            if (firstWire.GetComponent<SpriteRenderer>().sprite.name == GetComponent<SpriteRenderer>().sprite.name && firstWire.transform.childCount != 0 && transform.childCount != 0)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
                //Secas zicu
                GetComponent<BoxCollider>().enabled = false;

                kljestaAnimacijaCut.PreseciZicu(kljestaAnimacijaPozicija,gameObject);
                //Animacija secenja zice

                if (numberToShow != null)
                {               
                    // Called by name, so renaming UpaliBrojeve silently stops the number from
                    // appearing; it shows 1 s after the cut, after the 0.3 s hide in PreseciZicu.
                    Invoke("UpaliBrojeve",1f);
                    ZiceChecker.instance.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                }


                firstWire = null;
            }
            else
            {
         
                // Wrong second wire: the whole puzzle is reset, not just this pair.
                Restart();

           
            }
        }
        else if(AssetBar.selected != null && AssetBar.selected.name == "Kljesta Asset" && firstWire ==null)
        {
            //Ukoliko je prvi put kliknuto na mesto
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
            // First cut of a pair: this wire is stored and cut at once, and the pair is judged on
            // the next cut.
            firstWire = gameObject;
            firstWire.GetComponent<BoxCollider>().enabled = false;
            //Animacija secenja zice
            kljestaAnimacijaCut.PreseciZicu(firstWire.GetComponent<Kljesta>().kljestaAnimacijaPozicija,firstWire);
        }
    }

    public void UpaliBrojeve()
    {
        numberToShow.SetActive(true);
        par.SetActive(true);
    }

    public void CutRelease()
    {
        // Works on the wire this object's OnTriggerEnterEvent last touched, not on this object, so
        // that wire must carry its own Kljesta.
        if (GetComponent<OnTriggerEnterEvent>().otherObj != null)
        {
            // Touching a whole wire, by these exact sprite names, leads to RedCut or BlueCut,
            // which reset the puzzle one second later.
            if (GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<SpriteRenderer>().sprite.name == "zica plava cela")
            {
                RedCut();
            }
            else if (GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<SpriteRenderer>().sprite.name == "zica crvena cela")
            {
                BlueCut();
            }
            else if(gameObject.GetComponent<OnTriggerEnterEvent>().otherObj != null && firstWire == null)
            {
     

                firstWire = GetComponent<OnTriggerEnterEvent>().otherObj;
                //Ukoliko je prvi put kliknuto na mesto
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
                //Secanje zice
                firstWire.GetComponent<BoxCollider>().enabled = false;
                kljestaAnimacijaCut.PreseciZicu(firstWire.GetComponent<Kljesta>().kljestaAnimacijaPozicija,firstWire);
                otee.otherObj = null;

                // Keeps the pliers selected and highlighted after the cut; SelectPliers repeats
                // both assignments after a short delay.
                AssetBar.selected = kljestaAsset.gameObject;
                kljestaAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 153f);

                Invoke("SelectPliers", 0.001f);

            }
            else if (gameObject.GetComponent<OnTriggerEnterEvent>().otherObj != null && firstWire !=null)
            {
             

                // Same matching rule as in Cut, applied to firstWire and the touched wire.
                if (firstWire.GetComponent<SpriteRenderer>().sprite.name == gameObject.GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<SpriteRenderer>().sprite.name && firstWire.transform.childCount !=0  && gameObject.GetComponent<OnTriggerEnterEvent>().otherObj.transform.childCount != 0)
                {
                

                    //Secas zicu
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
                    // Unlike Cut, the pair's number is shown at once rather than after a second.
                    if( GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<Kljesta>().numberToShow != null )
                    {
                   
                        GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<Kljesta>().numberToShow.SetActive(true);
                        GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<Kljesta>().par.SetActive(true);

                        
                        ZiceChecker.instance.transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
                    }

                    GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<BoxCollider>().enabled = false;

                   
                    kljestaAnimacijaCut.PreseciZicu(GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<Kljesta>().kljestaAnimacijaPozicija, GetComponent<OnTriggerEnterEvent>().otherObj);
                    // Pair done: the shared first wire and both touched-object references are
                    // cleared before the next cut.
                    firstWire = null;
                    otee.otherObj = null;
                    GetComponent<OnTriggerEnterEvent>().otherObj = null;

                    AssetBar.selected = kljestaAsset.gameObject;
                    kljestaAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 153f);

                    Invoke("SelectPliers", 0.001f);

                }
            
                else if(GetComponent<OnTriggerEnterEvent>().otherObj != null)
                {

                    Restart();
            

                }
            }
            }
    }



    private void SelectPliers()
    {
        AssetBar.selected = kljestaAsset.gameObject;
        kljestaAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 153f);
    }
   
    /// <summary>
    /// Returns the puzzle to its first state: resets ZiceChecker's number, fires onRestart,
    /// deselects the pliers, clears the pending wire references, re-enables every wire and sends
    /// hint progress back to step 1.
    /// </summary>
    public void Restart()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        ZiceChecker.instance.ResetNumber();
        onRestart.Invoke();
        ClearClick(); 
        firstWire = null;
        
        otee.otherObj = null;

        foreach (BoxCollider c in colliders)
        {
            c.enabled = true;
            c.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            if(c.gameObject.transform.childCount !=0)
            {
                // Sorting order -5 undoes the 8 set when a wire is cut; wires with children need
                // at least two.
                c.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -5;
                c.gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = -5;
            }
            
        }

        //vratim se na prvi step
        hintWithAssets.SetKypadStepsNotDone(1);
    }


    /// <summary>
    /// Shows the wire at colliders[10] as cut, locks every wire and the background collider, and
    /// restarts after 1 s via RestartDelay; colliders needs at least 11 entries.
    /// </summary>
    public void BlueCut()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "Kljesta Asset")
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
            foreach (BoxCollider c in colliders)
            {
                c.enabled = false;
            }
            colliders[10].gameObject.GetComponent<SpriteRenderer>().enabled = false;

            colliders[10].gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;
            colliders[10].gameObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;

            background.enabled = false;

            Invoke("RestartDelay",1f);
          
        }
    }

    /// <summary>
    /// Same as BlueCut but for colliders[11], so colliders needs at least 12 entries.
    /// </summary>
    public void RedCut()
    {

        if (AssetBar.selected != null && AssetBar.selected.name == "Kljesta Asset")
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WIRE_CUT);
            foreach (BoxCollider c in colliders)
            {
                c.enabled = false;
            }
            colliders[11].gameObject.GetComponent<SpriteRenderer>().enabled = false;
            colliders[11].gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;
            colliders[11].gameObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 8;

            background.enabled = false;

            Invoke("RestartDelay", 1f);


        }
    }

    /// <summary>
    /// Re-enables the background collider that BlueCut or RedCut turned off, then resets.
    /// </summary>
    private void RestartDelay()
    {
        background.enabled = true;
        Restart();
    }


    public void ClearClick()
    {
        kljestaAsset.Deactivate();
        otee.otherObj = null;
    }

    /// <summary>
    /// Disables the collider of every wire whose sprite is hidden, so already cut wires cannot be
    /// cut again; Kuciste.Click calls it when opening.
    /// </summary>
    public void CheckCollider()
    {
        foreach (BoxCollider c in colliders)
        {
            if (!c.gameObject.GetComponent<SpriteRenderer>().enabled)
            {
                c.enabled = false;
            }
        }
    }


    /// <summary>
    /// Whole red and blue wire sprites are skipped. Each other hidden wire marks hint step a + 3
    /// (index 0 gives step 3, index 4 gives step 7), and any wire still visible keeps finish false.
    /// </summary>
    public void CheckZice()
    {
        finish = true;
        for (int a = 0; a < colliders.Length; a++)
        {
            if (colliders[a].gameObject.GetComponent<SpriteRenderer>().sprite.name != "zica plava cela" && colliders[a].gameObject.GetComponent<SpriteRenderer>().sprite.name != "zica crvena cela")
            {
                if (!colliders[a].gameObject.GetComponent<SpriteRenderer>().enabled)
                {
                    hintWithAssets.SetStepDone(a + 3);
                }
                else
                {
                    finish = false;
                }
            }

        }


        if (finish == true)
        {

            // Turns off the persistent listener at index 3 of kuciste.onClose, counted in
            // inspector order.
            kuciste.onClose.SetPersistentListenerState(3, UnityEventCallState.Off);


            onFinish.Invoke();
            StartCoroutine(FinishAnim());



            // Clears the highlight before the asset bar item and its item are destroyed below.
            kljestaAsset.backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 0f);

            kljestaAsset.Deactivate();

            Destroy(kljestaAsset.GetComponent<AssetBarItem>().item);

            Destroy(kljestaAsset.gameObject);




        }
    }

    /// <summary>
    /// After 1 s the achievement sound plays and both renderers switch between sorting order 8 and
    /// -8 three times, 0.5 s apart, ending at -8; ZiceChecker.Finish runs 3.5 s after the start.
    /// </summary>
    private IEnumerator FinishAnim()
    {

        yield return new WaitForSeconds(1f);

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        ugasenaCrvena.sortingOrder = 8;
        ugasenaPlava.sortingOrder = 8;
        yield return new WaitForSeconds(0.5f);
        ugasenaCrvena.sortingOrder = -8;
        ugasenaPlava.sortingOrder = -8;

        yield return new WaitForSeconds(0.5f);

        ugasenaCrvena.sortingOrder = 8;
        ugasenaPlava.sortingOrder = 8;
        yield return new WaitForSeconds(0.5f);
        ugasenaCrvena.sortingOrder = -8;
        ugasenaPlava.sortingOrder = -8;

        yield return new WaitForSeconds(0.5f);

        ugasenaCrvena.sortingOrder = 8;
        ugasenaPlava.sortingOrder = 8;
        yield return new WaitForSeconds(0.5f);
        ugasenaCrvena.sortingOrder = -8;
        ugasenaPlava.sortingOrder = -8;

        ZiceChecker.instance.Finish();

        yield return new WaitForSeconds(0.5f);

    }
}
