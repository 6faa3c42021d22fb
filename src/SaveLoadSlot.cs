/*
 * Drives one save/load slot in a menu. SetEmpty and SetData fill the slot's child UI elements, and
 * SaveOnSlot or LoadSlot store this slot's id in CommunicationController.slotID and open the
 * matching dialog. Saving to an empty slot locks the close button and raises a static wait flag. A
 * later WaitForSuccessfulSave call consumes that flag to show the success dialog, and it
 * re-enables all four buttons either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadSlot : MonoBehaviour
{
    public GameObject progressSyncDialog;
    public GameObject overwriteDialog;
    public GameObject successfullySavedDialog;
    public GameObject loadConfirmDialog;

    public int id;

    /// <summary>
    /// Set only by SetEmpty; it decides whether SaveOnSlot asks to overwrite and whether LoadSlot
    /// does anything.
    /// </summary>
    private bool empty;

    public Button closeBtn;
    public Button overwriteBtn;
    public Button overwriteBtnNO;
    public Button loadBtn;


    public static SaveLoadSlot currentSaveSlot;


    public static string empty_slot;

    /// <summary>
    /// Static, so the flag is shared by all slots and is consumed by whichever slot's
    /// WaitForSuccessfulSave runs first.
    /// </summary>
    private static bool waitForSuccessfulSave;

    public void SetEmpty(bool empty)
    {
        this.empty = empty;
        // Child 1 shows only for an empty slot, and children 2, 3 and 5 only for a filled one.
        transform.GetChild(1).gameObject.SetActive(empty);
        transform.GetChild(2).gameObject.SetActive(!empty);
        transform.GetChild(3).gameObject.SetActive(!empty);
        transform.GetChild(5).gameObject.SetActive(!empty);
        transform.GetChild(1).GetComponent<Text>().text = CheckAutosaveName();
    }

    public void SetData(string uredjaj, string vreme, string level, string coin, string hintovi, string skipovi)
    {
        SetEmpty(false);
        // For an Autosave entry, child 2 keeps the text it already had.
        if (uredjaj != "Autosave")
        {
            transform.GetChild(2).GetComponent<Text>().text = uredjaj;
        }
        transform.GetChild(3).GetComponent<Text>().text = vreme;
        // The level, coin, hint and skip values go into children 7 to 10 of child 5.
        transform.GetChild(5).GetChild(7).GetComponent<Text>().text = level;
        transform.GetChild(5).GetChild(8).GetComponent<Text>().text = coin;
        transform.GetChild(5).GetChild(9).GetComponent<Text>().text = hintovi;
        transform.GetChild(5).GetChild(10).GetComponent<Text>().text = skipovi;
    }

    public string CheckAutosaveName()
    {
        return empty_slot;
    }

    public void SaveOnSlot()
    {
        currentSaveSlot = this;
        // An empty slot saves without confirmation; a filled slot first shows the overwrite
        // dialog.
        if (empty)
        {
            closeBtn.interactable = false;
            CommunicationController.slotID = id;
            SetWaitforSuccessfulSave(true);
        }
        else
        {
            CommunicationController.slotID = id;
            overwriteDialog.SetActive(true);
            progressSyncDialog.SetActive(false);
        }
    }



    public void SetButtonInteractable(bool b)
    {
        closeBtn.interactable = b;
        overwriteBtn.interactable = b;
        overwriteBtnNO.interactable = b;
        loadBtn.interactable = b;
    }

    public void SetWaitforSuccessfulSave(bool b)
    {
        waitForSuccessfulSave = b;
    }

    public void WaitForSuccessfulSave()
    {

        if (waitForSuccessfulSave)
        {
            waitForSuccessfulSave = false;
            successfullySavedDialog.SetActive(true);
            progressSyncDialog.SetActive(false);
            overwriteDialog.SetActive(false);
        }

        SetButtonInteractable(true);
    }


    public void LoadSlot()
    {
        if (!empty)
        {
            CommunicationController.slotID = id;
            loadConfirmDialog.SetActive(true);
            progressSyncDialog.SetActive(false);
        }
    }
}
