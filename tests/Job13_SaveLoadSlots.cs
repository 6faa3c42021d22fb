// Job 13: save and load slots — SaveLoadSlot buttons, SaveLoadControll.SaveGame/LoadGame, LoadingScreenHelper labels.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Job13_SaveLoadSlots : World
{
    // A slot as the prefab has it: child 1 "empty" label, 2 device, 3 time, 5 stats panel (texts at 7..10).
    static SaveLoadSlot Slot(string name, int id, GameObject dialogs)
    {
        var go = Obj(name);
        // Six children are made first so that child 5 exists before the next loop parents objects
        // under GetChild(5).
        for (int i = 0; i < 6; i++) { var c = Obj("c" + i, go.transform); Add<Text>(c); c.SetActive(true); }
        // Eleven children under child 5 give indices 0..10, which covers the stats texts at 7, 8
        // and 9 that the assertions read.
        for (int i = 0; i < 11; i++) { var c = Obj("s" + i, go.transform.GetChild(5)); Add<Text>(c); c.SetActive(true); }
        Add<Button>(go);
        var s = Add<SaveLoadSlot>(go);
        s.id = id;
        // The dialogs object must have at least four children, at indices 0..3; the test gives it
        // exactly four.
        s.progressSyncDialog = dialogs.transform.GetChild(0).gameObject; s.overwriteDialog = dialogs.transform.GetChild(1).gameObject;
        s.successfullySavedDialog = dialogs.transform.GetChild(2).gameObject; s.loadConfirmDialog = dialogs.transform.GetChild(3).gameObject;
        s.closeBtn = s.overwriteBtn = s.overwriteBtnNO = s.loadBtn = go.GetComponent<Button>();
        go.SetActive(true);
        return s;
    }

    [Fact]
    public void Job13_SaveLoadSlots_SlotWrittenLabelledAndRestored()
    {
        SceneManager.RegisterScene("Splash", () => { });
        SceneManager.RegisterScene("Game", () => { });
        SceneManager.RegisterScene("Loading", () => { });
        // Clears the static controller reference so that a value left by an earlier test does not
        // carry over.
        SaveLoadControll.control = null;
        // The assertion after PodesiLoadSaveEkranNaPocetku compares against this exact string.
        SaveLoadSlot.empty_slot = "Empty slot";
        var ctrlGo = Obj("SaveLoad"); var ctrl = Add<SaveLoadControll>(ctrlGo); ctrlGo.SetActive(true);
        var commGo = Obj("Comm"); Add<CommunicationController>(commGo); commGo.SetActive(true);
        var dialogs = Obj("Dialogs"); for (int i = 0; i < 4; i++) Obj("d" + i, dialogs.transform); dialogs.SetActive(true);

        var helperGo = Obj("Loading"); var helper = Add<LoadingScreenHelper>(helperGo);
        var saveSlot = Slot("save1", 1, dialogs); var loadSlot = Slot("load1", 1, dialogs); var empty2 = Slot("save2", 2, dialogs);
        helper.saveSlotsStartSettings = new[] { saveSlot, empty2 };
        helper.loadSlotsStartSettings = new[] { loadSlot, Slot("load2", 2, dialogs) };
        helper.saveSlotsLevelSettings = new[] { Slot("lsave1", 1, dialogs), Slot("lsave2", 2, dialogs) };
        helper.loadSlotsLevelSettings = new[] { Slot("lload1", 1, dialogs), Slot("lload2", 2, dialogs) };
        helperGo.SetActive(true);
        // This runs only after all four slot arrays are filled and the helper is active. No save
        // exists yet, so slot 1 is expected to show the empty label.
        ctrl.PodesiLoadSaveEkranNaPocetku(0);
        Assert.Equal("Empty slot", saveSlot.transform.GetChild(1).GetComponent<Text>().text);

        // The player's progress, kept through the game's PlayerPrefs wrapper.
        PlayerPrefs.SetInt("progress", 7); PlayerPrefs.SetInt("hintsLeft", 3); PlayerPrefs.SetInt("skipsLeft", 2);
        PlayerPrefs.SetString("language", "english"); PlayerPrefs.SetFloat("vol", 0.5f);
        PlayerPrefsX.SetLong("coins", 860); PlayerPrefsX.SetBool("music", false);

        // The slot button saves on the empty slot, then the save completes (the native callback).
        saveSlot.GetComponent<Button>().onClick.AddPersistentListener(saveSlot, "SaveOnSlot");
        // One button now has two listeners, SaveOnSlot and then SaveGame with argument 1. The file
        // checked next is named with that slot id: playerInfo1.dat.
        saveSlot.GetComponent<Button>().onClick.AddPersistentListener(ctrl, "SaveGame", 1);
        Press(saveSlot.gameObject);
        Assert.True(File.Exists(Application.persistentDataPath + "/playerInfo1.dat"));
        // Stands in for the native success callback with an empty string. After it, loadSlot, a
        // separate slot object with the same id 1, is expected to show the new save too.
        CommunicationController.communicationController.UspesnoSnimljenoNaClaud("");
        Assert.True(saveSlot.successfullySavedDialog.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("brojSacuvanihProgresa"));
        Assert.Equal(SystemInfo.deviceModel, saveSlot.transform.GetChild(2).GetComponent<Text>().text);
        // Only the year is compared, so the check does not depend on the rest of the time text.
        Assert.Contains(System.DateTime.Now.Year.ToString(), loadSlot.transform.GetChild(3).GetComponent<Text>().text);
        // Stats texts 7, 8 and 9 carry the progress 7, coins 860 and hints 3 set above.
        Assert.Equal("7", loadSlot.transform.GetChild(5).GetChild(7).GetComponent<Text>().text);
        Assert.Equal("860", loadSlot.transform.GetChild(5).GetChild(8).GetComponent<Text>().text);
        Assert.Equal("3", loadSlot.transform.GetChild(5).GetChild(9).GetComponent<Text>().text);
        // Slot 2 has no save, so its device label stays hidden.
        Assert.False(empty2.transform.GetChild(2).gameObject.activeSelf);

        // The cloud copy of the same progress labels its slot the same way.
        ctrl.SetPlayerData(ctrl.GetPlayerData());
        // The static value 2 picks the key suffix, which is why the keys read back end in "2".
        SaveLoadControll.brojZaUcitavanjeVremenaFajla = 2; ctrl.Zapamti_U_Player_PrefsNaPocetku();
        Assert.Equal("7", PlayerPrefs.GetString("TrenutniLevelZaLoadSave2"));
        Assert.Equal(SystemInfo.deviceModel, PlayerPrefs.GetString("imeUredjaja2"));

        // Later play changes the progress; loading slot 1 brings the saved one back.
        PlayerPrefs.SetInt("progress", 20); PlayerPrefs.SetInt("hintsLeft", 0); PlayerPrefs.SetString("language", "deutsch");
        PlayerPrefsX.SetLong("coins", 999); PlayerPrefsX.SetBool("music", true);
        loadSlot.GetComponent<Button>().onClick.AddPersistentListener(loadSlot, "LoadSlot");
        Press(loadSlot.gameObject);
        Assert.True(loadSlot.loadConfirmDialog.activeSelf);
        // Loads the slot id that pressing loadSlot is expected to have stored in
        // CommunicationController.slotID.
        ctrl.LoadGame(CommunicationController.slotID);
        // Polls until the active scene's build index is 1, with a limit of 5. The assert fails if
        // that never happens.
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 5));
        Assert.Equal(7, PlayerPrefs.GetInt("progress"));
        Assert.Equal(3, PlayerPrefs.GetInt("hintsLeft"));
        Assert.Equal("english", PlayerPrefs.GetString("language"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("vol"));
        // GetBool is given a default of true, so a false result shows that the stored false was
        // restored rather than defaulted.
        Assert.Equal(860, PlayerPrefsX.GetLong("coins")); Assert.False(PlayerPrefsX.GetBool("music", true));

        // Loading a slot with no save file keeps the current progress.
        PlayerPrefs.SetInt("progress", 20);
        // Slot 2 has no save file. One second passes so that any scene load has time to run.
        ctrl.LoadGame(2); Engine.Seconds(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(20, PlayerPrefs.GetInt("progress")); Assert.Equal("english", PlayerPrefs.GetString("language"));
        // No error may have been logged at any point in the whole run.
        Assert.Empty(Debug.errors);
    }
}
