/*
 * Combines the UV lamp with two batteries held in an AssetBar and switches the lamp on after two
 * combinations. There are three entry paths. CheckBatery handles a selected battery used on the
 * lamp. CheckUVLight handles the selected lamp used on a battery or, with nothing selected, a
 * battery touching the lamp. OnRelease handles the lamp dropped on a battery. Each path hides the
 * used battery, removes its slot, marks hint step 5 or 6 for battery1 or battery2, and reaches
 * CheckFinal directly or through Delay.
 */
using UnityEngine;

public class UVLampa : MonoBehaviour
{
    public void CheckBatery(GameObject obj)
    {
        if(AssetBar.selected != null)
        {
            // The selection is matched by exact object name, and battery1 and battery2 are then
            // told apart by reference.
            if(AssetBar.selected.name == "16.2.AB-baterija")
            {
                Debug.Log(AssetBar.selected + " " + battery1 + " " + battery2);
                if (AssetBar.selected == battery1)
                {
                    PointerPokret.SetActive(false);
                    HintWithAssets.instance.SetStepDone(5);
                }
                else if (AssetBar.selected == battery2)
                {
                    PointerPokret.SetActive(false);
                    HintWithAssets.instance.SetStepDone(6);
                }
                // The selected item is hidden, both highlights are cleared, its parent slot is
                // removed and the selection is cleared before counting.
                AssetBar.selected.SetActive(false);
                AssetBar.selected.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
                obj.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
                GetComponent<AssetBar>().RemoveFromAssets(AssetBar.selected.transform.parent.gameObject);
                AssetBar.selected = null;
                CheckFinal();
            }
        }
    }
    private UnityEngine.GameObject current;
    private UnityEngine.GameObject current2;
    public UnityEngine.GameObject battery1;
    public UnityEngine.GameObject battery2;
    public UnityEngine.GameObject off;
    public UnityEngine.GameObject on;
    public UnityEngine.GameObject ugasena;
    public UnityEngine.GameObject upaljena;
    public UnityEngine.GameObject trigger;
    public UnityEngine.GameObject PointerPokret;
    /// <summary>
    /// Number of CheckFinal calls so far; the lamp switches on at 2.
    /// </summary>
    private int x = 0;

    private UnityEngine.GameObject oteeObj;
    public void CheckUVLight(UnityEngine.GameObject obj)
    {
        if(AssetBar.selected != null)
        {
            if (AssetBar.selected.name == "16.1.AB-UV Lampa")
            {
                if (obj == battery1)
                {
                    PointerPokret.SetActive(false);
                    HintWithAssets.instance.SetStepDone(5);
                }
                else if (obj == battery2)
                {
                    PointerPokret.SetActive(false);
                    HintWithAssets.instance.SetStepDone(6);
                }
                Debug.Log(obj.name + " " + AssetBar.selected.name, obj);
                // The lamp is kept in current so Delay can select it again 0.02 s later, after the
                // battery's slot has been removed.
                current = AssetBar.selected;
                GetComponent<AssetBar>().RemoveFromAssets(obj.transform.parent.gameObject);
                obj.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
                obj.GetComponent<AssetBarItem>().backgroundColor.SetActive(false);
                obj.GetComponent<AssetBarItem>().backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 0);
                // The lamp's own highlight is set to half alpha, while the battery's is made fully
                // transparent.
                if (AssetBar.selected != null && AssetBar.selected.GetComponent<AssetBarItem>() != null)
                {
                    AssetBar.selected.GetComponent<AssetBarItem>().backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 0.5f);
                }
                obj.SetActive(false);
                Invoke("Delay", 0.02f);
            }
        }
        else
        {
            // With nothing selected, the object the battery is touching, read from its
            // OnTriggerEnterEvent, is treated as the lamp and selected.
            if (obj.GetComponent<OnTriggerEnterEvent>().otherObj != null)
            {
                if (obj == battery1)
                {
                    HintWithAssets.instance.SetStepDone(5);
                    PointerPokret.SetActive(false);
                }
                else if (obj == battery2)
                {
                    HintWithAssets.instance.SetStepDone(6);
                    PointerPokret.SetActive(false);
                }
                current = obj.GetComponent<OnTriggerEnterEvent>().otherObj;
                AssetBar.selected = current;
                GetComponent<AssetBar>().RemoveFromAssets(obj.transform.parent.gameObject);
                obj.GetComponent<AssetBarItem>().TurnOffBackgroundColor();
                obj.GetComponent<AssetBarItem>().backgroundColor.SetActive(false);
                obj.GetComponent<AssetBarItem>().backgroundColor.GetComponent<UnityEngine.UI.Image>().color = new Color(255f, 255f, 255f, 0);
                obj.SetActive(false);
                // Kept so Delay can clear its contact again; clearing otherObj here stops the same
                // contact from being combined twice.
                oteeObj = obj;
                obj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
                Invoke("Delay", 0.02f);
            }
        }
    }

    private void Delay()
    {
        // Requires current to be non-null and to carry an OnTriggerEnterEvent; the lamp's contact
        // is cleared before this combination is counted.
        AssetBar.selected = current;
        AssetBar.selected.GetComponent<OnTriggerEnterEvent>().otherObj = null;
        if(oteeObj != null)
        {
            if (oteeObj.GetComponent<OnTriggerEnterEvent>() != null)
            {
                if (oteeObj.GetComponent<OnTriggerEnterEvent>().otherObj != null)
                {
                    oteeObj.GetComponent<OnTriggerEnterEvent>().otherObj = null;
                }
            }
        }
        if(AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }
        // Both CheckUVLight paths are counted here, 0.02 s after the battery was used.
        CheckFinal();
    }

    private void Delay2()
    {
        AssetBar.selected = current2;
        if (AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }
    }
    public void OnRelease(OnTriggerEnterEvent otee)
    {
        if(AssetBar.selected != null)
        {
            if (AssetBar.selected.name == "16.1.AB-UV Lampa")
            {
                // Stored for Delay2, which selects the lamp again 0.02 s later and deactivates it.
                current2 = AssetBar.selected;
                if (otee.otherObj != null)
                {
                    if (otee.otherObj == battery1)
                    {
                        HintWithAssets.instance.SetStepDone(5);
                        PointerPokret.SetActive(false);
                    }
                    else if (otee.otherObj == battery2)
                    {
                        HintWithAssets.instance.SetStepDone(6);
                        PointerPokret.SetActive(false);
                    }
                    otee.otherObj.SetActive(false);
                    GetComponent<AssetBar>().RemoveFromAssets(otee.otherObj.transform.parent.gameObject);
                    otee.otherObj = null;
                    if (AssetBar.selected != null)
                    {
                        if (AssetBar.selected.GetComponent<OnTriggerEnterEvent>() != null)
                        {
                            if (AssetBar.selected.GetComponent<OnTriggerEnterEvent>().otherObj != null)
                            {
                                AssetBar.selected.GetComponent<OnTriggerEnterEvent>().otherObj = null;
                            }
                        }
                    }
                    // Counted at once here, unlike CheckUVLight, which counts in Delay.
                    CheckFinal();
                    Invoke("Delay2", 0.02f);
                }
            }
        }
    }

    private void DeselectItem()
    {
        if(AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }
    }

    public void CheckFinal()
    {
        // x counts calls, not distinct batteries: any two successful combinations switch the lamp
        // on, and later calls repeat the same switch.
        x++;
        // When called from OnRelease, this 0.03 s deselect runs after the 0.02 s Delay2 selection,
        // so the lamp ends up deactivated.
        Invoke("DeselectItem", 0.03f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
        if (x >= 2)
        {
            off.SetActive(false);
            on.SetActive(true);
            ugasena.SetActive(false);
            upaljena.SetActive(true);
            trigger.SetActive(true);
        }
    }

}
