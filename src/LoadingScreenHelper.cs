/*
 * Fills the save and load slot widgets on both the start and level settings screens from
 * PlayerPrefs. Slot keys are numbered from 1 while the arrays are indexed from 0, and a slot
 * counts as filled only when its "TrenutniLevelZaLoadSave" key exists.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingScreenHelper : MonoBehaviour
{
    public static LoadingScreenHelper instance;

    public SaveLoadSlot[] saveSlotsStartSettings;
    public SaveLoadSlot[] loadSlotsStartSettings;
    public SaveLoadSlot[] saveSlotsLevelSettings;
    public SaveLoadSlot[] loadSlotsLevelSettings;

    private void Awake()
    {
        instance = this;
    }
    public void SetujSlotoveZaSaveLoad()
    {
        // All four arrays are indexed up to the length of saveSlotsStartSettings, so each needs at
        // least that many entries.
        for (int i = 1; i <= saveSlotsStartSettings.Length; i++)
        {
            if (PlayerPrefs.HasKey("TrenutniLevelZaLoadSave" + i))
            {
                // The same six stored strings for slot i go, in the same order, to all four
                // widgets; e.g. i = 1 reads the keys ending in 1 into element 0.
                saveSlotsStartSettings[i-1].SetData(PlayerPrefs.GetString("imeUredjaja"+i),PlayerPrefs.GetString("VremeCuvanja" + i),PlayerPrefs.GetString("TrenutniLevelZaLoadSave" + i), PlayerPrefs.GetString("brojKoinaZaLoadSave" + i), PlayerPrefs.GetString("brojHintovaZaLoadSave" + i), PlayerPrefs.GetString("brojSkipovaZaLoadSave" + i));
                loadSlotsStartSettings[i-1].SetData(PlayerPrefs.GetString("imeUredjaja" + i), PlayerPrefs.GetString("VremeCuvanja" + i), PlayerPrefs.GetString("TrenutniLevelZaLoadSave" + i), PlayerPrefs.GetString("brojKoinaZaLoadSave" + i), PlayerPrefs.GetString("brojHintovaZaLoadSave" + i), PlayerPrefs.GetString("brojSkipovaZaLoadSave" + i));


                saveSlotsLevelSettings[i-1].SetData(PlayerPrefs.GetString("imeUredjaja" + i), PlayerPrefs.GetString("VremeCuvanja" + i), PlayerPrefs.GetString("TrenutniLevelZaLoadSave" + i), PlayerPrefs.GetString("brojKoinaZaLoadSave" + i), PlayerPrefs.GetString("brojHintovaZaLoadSave" + i), PlayerPrefs.GetString("brojSkipovaZaLoadSave" + i));
                loadSlotsLevelSettings[i-1].SetData(PlayerPrefs.GetString("imeUredjaja" + i), PlayerPrefs.GetString("VremeCuvanja" + i), PlayerPrefs.GetString("TrenutniLevelZaLoadSave" + i), PlayerPrefs.GetString("brojKoinaZaLoadSave" + i), PlayerPrefs.GetString("brojHintovaZaLoadSave" + i), PlayerPrefs.GetString("brojSkipovaZaLoadSave" + i));
            }
            else
            {
                // Without a saved level, the slot is shown empty on all four screens.
                saveSlotsStartSettings[i-1].SetEmpty(true);
                loadSlotsStartSettings[i-1].SetEmpty(true);

                saveSlotsLevelSettings[i - 1].SetEmpty(true);
                loadSlotsLevelSettings[i-1].SetEmpty(true);
            }
        }
    }
}
