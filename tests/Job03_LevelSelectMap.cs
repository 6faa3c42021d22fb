/*
 * Builds a 140-slot level-select map on top of the level scene. Stored points mark place 0 scored,
 * place 1 skipped and place 2 scored, and progress is at place 5. After one frame the test checks
 * that the buttons show those states, slots past the progress are locked, and the current place is
 * highlighted and scrolled into view. It then checks that a locked slot plays the locked sound,
 * and that choosing place 2 and pressing Play loads level 2 and hides the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

public class Job03_LevelSelectMap : LevelWorld
{
    [Fact]
    public void Job03_LevelSelectMap_ButtonsStyledByStoredPoints_SelectedLevelPlayed()
    {
        // -1 marks every place unplayed before three of them are set.
        var stored = new int[140];
        for (int i = 0; i < stored.Length; i++) stored[i] = -1;
        stored[0] = 1000; stored[1] = -2; stored[2] = 800;          // scored, skipped, scored
        PlayerPrefsX.SetIntArray("points", stored);
        UPrefs.SetInt("progress", 5);
        BuildScene(2, 55);
        Assert.Equal("55(Clone)", Level.instance.name);              // place 5 of the order

        // The map: a scroll view whose content holds one slot per level: [button, lock overlay].
        var startScreen = Obj("StartScreen"); startScreen.SetActive(true);
        var screen = Obj("LevelsScreen");
        var view = Obj("ScrollView", screen.transform); Add<ScrollRect>(view);
        var content = Obj("Content", Obj("Viewport", view.transform).transform);
        Add<RectTransform>(content); var sp = Add<ScrollProgress>(content);
        sp.left = Obj("left", screen.transform); sp.right = Obj("right", screen.transform);
        sp.oneFieldWidth = 328.32f; sp.currentLvlPlace = 1; sp.velocity = 500;
        var choose = Add<LevelChoese>(screen);
        choose.startScreen = startScreen; choose.levelsScreen = screen;
        var slots = new GameObject[140];
        for (int i = 0; i < 140; i++)
        {
            slots[i] = Obj("slot" + i, content.transform);
            Add<LevelsHelper>(slots[i]);
            var b = Obj("button" + i, slots[i].transform); b.tag = "LevelButton";
            // Each button gets children c0 to c10, with only c4 and c6 active. The assertions read
            // c2 as scored, c3 as skipped, c7 as the current level and c9 as selected.
            for (int c = 0; c <= 10; c++) Obj("c" + c, b.transform).SetActive(c == 4 || c == 6);
            Add<Outline>(b.transform.GetChild(5).gameObject); Add<Text>(b.transform.GetChild(5).gameObject);
            // c5 carries the label and outline; c6 holds the button that calls SelectLevel with
            // the slot's index.
            Add<Button>(b.transform.GetChild(6).gameObject).onClick.AddPersistentListener(choose, "SelectLevel", i);
            // Child 1 of each slot is its lock overlay, which starts switched on.
            Obj("lock", slots[i].transform).SetActive(true);
            b.SetActive(true); slots[i].SetActive(true);
        }
        var play = Obj("Play", screen.transform);
        Add<Button>(play).onClick.AddPersistentListener(choose, "PlaySelected");
        foreach (var g in new[] { view, content.transform.parent.gameObject, content, play }) g.SetActive(true);
        screen.SetActive(true);
        Engine.Frame();

        Transform Btn(int i) => slots[i].transform.GetChild(0);
        Assert.True(Btn(0).GetChild(2).gameObject.activeSelf);          // scored
        Assert.True(Btn(1).GetChild(3).gameObject.activeSelf);          // skipped
        Assert.False(Btn(4).GetChild(2).gameObject.activeSelf);         // unplayed, open
        Assert.False(slots[5].transform.GetChild(1).gameObject.activeSelf);
        Assert.True(slots[6].transform.GetChild(1).gameObject.activeSelf);   // beyond progress: locked
        Assert.True(Btn(5).GetChild(7).gameObject.activeSelf);          // current level highlighted
        // Content x is -5 × 328.32 + 328.32 = -1313.28, checked to two decimals. That is place 5
        // scrolled to, less the one field set by currentLvlPlace.
        Assert.Equal(-5 * 328.32f + 328.32f, content.transform.localPosition.x, 2);
        Assert.True(sp.left.activeSelf && sp.right.activeSelf);

        Press(slots[6]);                                               // locked slot: locked sound
        Assert.True(System.Array.Find(SoundsController.soundsController.GameSounds, x => x.SoundID == SoundsController.SOUND_IDS.LOCKED_ITEM).Clip.isPlaying);
        Press(Btn(2).GetChild(6).gameObject);
        // Choosing place 2 marks its c9 and clears place 5's current-level c7.
        Assert.True(Btn(2).GetChild(9).gameObject.activeSelf);
        Assert.False(Btn(5).GetChild(7).gameObject.activeSelf);
        Press(play);
        Engine.Frames(2);
        Assert.Equal(2, LevelController.currentLevelID);
        Assert.Equal("2(Clone)", Level.instance.name);
        Assert.False(startScreen.activeSelf);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }
}
