/*
 * LevelWorld assembles the game scene's level part from code. It registers level prefabs under
 * their ids and clears the static singletons that survive between tests. It then wires systems,
 * music, canvas, win screen and camera, activating the camera last so the controllers start with
 * every reference in place, and waits until a level copy is live. The Job02 tests drive a level
 * through FinishLevel, ToYouWinScreen and GoToNextLvl. They check stored points, progress and the
 * level order, the next-level overlay, persistence across a simulated restart and the 'better
 * than' percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

// The game scene's level part, built as the scene holds it: main camera with LevelController and
// PlayerPrefsController, level order (RasporedNivoa), sounds, music, touch, help arrow, win screen.
public abstract class LevelWorld : World
{
    /// <summary>
    /// These fields are set by BuildScene; lc and ppc sit on the main camera and are the
    /// controllers the tests call.
    /// </summary>
    protected LevelController lc;
    protected PlayerPrefsController ppc;
    protected GameObject camGo, rooms, levelUI, youWin, pointsScreen, wellDone;

    protected static Text TextObj(string name, Transform parent) { var g = Obj(name, parent); var t = Add<Text>(g); g.SetActive(true); return t; }

    // A level prefab named by its id, as the editor puts it in Resources.
    protected static float levelPoints = 1000;
    protected static bool withHints;                  // rooms that carry their hint steps
    protected System.Action beforeStart;              // more of the scene, built before it starts
    /// <summary>
    /// Copies of the registered object appear under Rooms named by id plus '(Clone)', for example
    /// '0(Clone)' for id 0.
    /// </summary>
    protected static void LevelPrefab(int id)
    {
        var go = Obj("" + id);
        var lvl = Add<Level>(go);
        lvl.id = id; lvl.room = "Test"; lvl.points = levelPoints; lvl.maxTime = 100; lvl.tezina = 1;
        lvl.onFinishLevel = new UnityEngine.Events.UnityEvent();
        // The door carries an Animator and is switched on explicitly.
        lvl.door = Obj("door", go.transform); Add<Animator>(lvl.door); lvl.door.SetActive(true);
        lvl.toNextLvl = Obj("toNext", go.transform);
        if (withHints)
        {
            var h = Add<HintWithAssets>(go);
            h.steps = new UnityEngine.Events.UnityEvent[] { new UnityEngine.Events.UnityEvent() }; h.stepsHint = new[] { 0 };
            h.doAtTheStart = new UnityEngine.Events.UnityEvent(); h.DoAfterDoorOpen = new UnityEngine.Events.UnityEvent();
        }
        Resources.Register("" + id, go);
    }

    protected void BuildScene(params int[] levelIds)
    {
        // These statics keep their values between tests, so each build clears them before any
        // component can read a stale one.
        RasporedNivoa.instance = null; HintWithAssets.instance = null; HintWihtAssetLIST.instance = null;
        Level.doorOpened = false; LevelController.transformGivenID = false;
        LevelController.percentText = null; LanguageControllerNew.instance = null;
        // English is stored first, so localized strings such as the win screen's percent line come
        // out in English.
        UPrefs.SetString("language", "english");
        // Prefabs are registered before any system starts, so the first level lookup finds them.
        foreach (int id in levelIds) LevelPrefab(id);

        var sys = Obj("Systems");
        Add<RasporedNivoa>(sys);
        Add<Database>(sys);
        rooms = Obj("Rooms"); rooms.SetActive(true);
        Add<FontController>(sys).roomObj = rooms.transform;
        Add<LanguageControllerNew>(sys);
        var snd = Sounds(sys);
        Add<CommunicationController>(sys);
        Add<InterstitialController>(sys).onNextLevelInterstitial = new UnityEngine.Events.UnityEvent();
        sys.SetActive(true);
        // Two music objects are built, the main one and Music2, each with an active 'loop'
        // AudioSource child and a single Universal room entry, and both share the sound mixer.
        foreach (bool main in new[] { true, false })
        {
            var m = Obj(main ? "Music" : "Music2");
            Add<AudioSource>(Obj("loop", m.transform));
            var mc = Add<MusicController>(m);
            mc.mainOne = main; mc.mixer = snd.mixer;
            mc.room = new MusicController.RoomLevelFinal();
            mc.room.Add(new MusicController.RoomLevel { room = MusicController.Room.Universal, name = "u" });
            m.transform.GetChild(0).gameObject.SetActive(true);
            m.SetActive(true);
        }

        var canvas = Obj("Canvas");
        levelUI = Obj("LevelUI", canvas.transform);
        Events(Add<OnStart>(levelUI)).enabled = false;
        // LevelUI gets six active children, c0 to c5; the 'x' and 'coins' texts go under c5, the
        // last one.
        for (int i = 0; i < 6; i++) Obj("c" + i, levelUI.transform).SetActive(true);
        TextObj("x", levelUI.transform.GetChild(5)); TextObj("coins", levelUI.transform.GetChild(5));
        youWin = Obj("YouWin", canvas.transform);
        Events(Add<OnStart>(youWin)).enabled = false;
        var ywh = Add<YouWinHelper>(youWin);
        ywh.continueBtn = Obj("continue", youWin.transform); ywh.freeHint = Obj("freeHint", youWin.transform);
        pointsScreen = Obj("Points", youWin.transform); wellDone = Obj("WellDone", youWin.transform);
        var percentParent = Obj("PercentParent", youWin.transform);
        // Seventeen placeholders are added first, so the percent text becomes child 17 of
        // PercentParent.
        for (int i = 0; i < 17; i++) Obj("p" + i, percentParent.transform);
        var percent = TextObj("percent", percentParent.transform);
        var arrow = Obj("Arrow", canvas.transform);
        var ath = Add<ArrowToHelp>(arrow);
        ath.pointer = Obj("pointer", arrow.transform); ath.arrow = Obj("arrow", arrow.transform);
        var hint = Obj("hintBtn", canvas.transform); var skip = Obj("skipBtn", canvas.transform);
        levelUI.SetActive(true); arrow.SetActive(true); hint.SetActive(true); skip.SetActive(true);

        // Tagged MainCamera so that lookups of the main camera find it.
        camGo = Obj("Main Camera"); camGo.tag = "MainCamera";
        Add<Camera>(camGo);
        Add<TouchController>(camGo);
        lc = Add<LevelController>(camGo);
        lc.parentForlRooms = rooms.transform; lc.LevelUI = levelUI; lc.youWinScreen = youWin;
        lc.pointsScreen = pointsScreen; lc.wellDoneScreen = wellDone; lc.percentTextField = percent;
        lc.levelText = TextObj("levelText", canvas.transform).gameObject;
        lc.useHintBtn = Add<Button>(hint); lc.useSkipBtn = Add<Button>(skip);
        ppc = Add<PlayerPrefsController>(camGo);
        ppc.coins = TextObj("coinsMain", canvas.transform); ppc.numOfPointsField = TextObj("sum", canvas.transform);
        ppc.currentLevel = TextObj("currentLevel", canvas.transform); Add<LocalizedText>(ppc.currentLevel.gameObject);
        ppc.playButtonMainText = Obj("play", canvas.transform).transform;
        canvas.SetActive(true);
        // Runs after the canvas is up and before the camera, whose activation starts
        // LevelController and PlayerPrefsController.
        beforeStart?.Invoke();
        camGo.SetActive(true);
        Engine.Frame();               // Start: first-run bonus, level order fixed
        ppc.StartScreenLoad();        // the start screen asks for the last played level
        // Waits until the current Level copy is active in the hierarchy. Three more frames then
        // let its start-up finish before the test asserts that no error was logged.
        Engine.RunUntil(() => Level.instance != null && Level.instance.gameObject.activeInHierarchy);
        Engine.Frames(3);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }

    /// <summary>
    /// Fills OnStart's three event fields with empty events, as the inspector would.
    /// </summary>
    static OnStart Events(OnStart o) { o.onStart = new UnityEngine.Events.UnityEvent(); o.onEnable = new UnityEngine.Events.UnityEvent(); o.onDisable = new UnityEngine.Events.UnityEvent(); return o; }
    /// <summary>
    /// This is the stored points array. The tests index it by place in the level order, so
    /// Points[4] is the fifth place.
    /// </summary>
    protected int[] Points => PlayerPrefsX.GetIntArray("points");
}

public class Job02_LevelFlow : LevelWorld
{
    [Fact]
    public void Job02_LevelFlow_FinishSavesPointsAndProgress_NextLevelShown()
    {
        BuildScene(0, 1, 2);
        var timer = Add<LevelTimer>(TextObj("timer", levelUI.transform).gameObject);
        Assert.Equal("0(Clone)", Level.instance.name);
        // 2.1 seconds of play shows as '00:02' on the LevelTimer text.
        Engine.Seconds(2.1f);
        Assert.Equal("00:02", timer.GetComponent<Text>().text);

        Level.instance.FinishLevel();                 // the room's puzzle solved
        Engine.Seconds(1);
        Level.instance.ToYouWinScreen();              // the door animation's event
        Assert.True(youWin.activeSelf && pointsScreen.activeSelf);
        // Place 0 holds the full levelPoints of 1000, and progress moves from 0 to 1.
        Assert.Equal(1000, Points[0]);
        Assert.Equal(1, UPrefs.GetInt("progress"));

        Level.instance.GoToNextLvl();                 // "continue" on the win screen
        Engine.Frames(3);
        Assert.Equal(1, LevelController.currentLevelID);
        Assert.Equal("1(Clone)", Level.instance.name);
        // The finished room has been removed, leaving only the new level under Rooms.
        Assert.Equal(1, rooms.transform.childCount);

        lc.PreviousLevel();                           // back from the second level: the first one
        Engine.Frames(2);
        Assert.Equal("0(Clone)", Level.instance.name);
        var old = Level.instance.gameObject;
        lc.RestartLevel();
        Engine.Frames(2);
        Assert.Equal("0(Clone)", Level.instance.name);
        // Unity's == reports a destroyed object as null, so this shows that the restart destroyed
        // the old copy and built a new one.
        Assert.True(old == null);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }

    [Fact]
    public void NextLevel_FollowsTheLevelOrderById_PointsStoredByPlace()
    {
        UPrefs.SetInt("progress", 4);                 // a player who reached the fifth place
        BuildScene(4, 5, 55);
        Assert.Equal("4(Clone)", Level.instance.name);
        Level.instance.FinishLevel();
        Engine.Seconds(1);
        Level.instance.ToYouWinScreen();
        Assert.Equal(1000, Points[4]);
        Assert.Equal(5, UPrefs.GetInt("progress"));
        Level.instance.GoToNextLvl();                 // place 5 of the order holds level 55
        Engine.Frames(3);
        Assert.Equal(55, LevelController.currentLevelID);
        Assert.Equal("55(Clone)", Level.instance.name);
        // lastPlayed keeps the place, 5, not the level id 55.
        Assert.Equal(5, UPrefs.GetInt("lastPlayed"));
    }

    [Fact]
    public void ContinueOverlay_BuildsNextRoomThenSwapsIt_AndGivesZoomBack()
    {
        BuildScene(0, 1);
        Level.instance.FinishLevel();
        Engine.Seconds(1);
        // A Fade holder with an Animator, with the LoadNextLevel overlay under it holding a dim
        // image and a spinner.
        var holder = Obj("Fade"); Add<Animator>(holder);
        var overlay = Obj("LoadNextLevel", holder.transform);
        Add<Image>(Obj("dim", overlay.transform)); Obj("spinner", overlay.transform);
        var load = Add<LoadNextLevel>(overlay);
        // The 0.1-second delays keep both the change of level and the fade-out inside the 1.5
        // seconds waited below.
        load.onFadeOut = new UnityEngine.Events.UnityEvent(); load.changeLvlAfter = 0.1f; load.fadeOutAfter = 0.1f;
        // EndLoading is added as a persistent listener of InterstitialController's next-level
        // event.
        InterstitialController.interstitialController.onNextLevelInterstitial.AddPersistentListener(load, "EndLoading");
        holder.SetActive(true);
        overlay.SetActive(true);                      // "continue" shows the overlay
        Engine.Frames(3);
        // Zoom is off while the overlay is up; the assertions below show it back on once the new
        // room is in.
        Assert.False(TouchController.zoomEnabled);
        Engine.Seconds(1.5f);                         // no ad: straight on to the next level
        Assert.Equal("1(Clone)", Level.instance.name);
        Assert.Equal(1, rooms.transform.childCount);
        Assert.True(Level.instance.gameObject.activeInHierarchy);
        Assert.False(overlay.activeSelf);
        Assert.True(TouchController.zoomEnabled);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }

    [Fact]
    public void CoinsAndTheLevelOrder_KeptAcrossARestart()
    {
        BuildScene(0, 1);
        Level.instance.FinishLevel(); Engine.Seconds(1); Level.instance.ToYouWinScreen();
        ppc.CoinsPlus(70);
        // These are the level indices of the fixed order; place 5 holds level 55, the same order
        // NextLevel_FollowsTheLevelOrderById relies on.
        var order = RasporedNivoa.instance.finalList.ConvertAll(l => l.index);
        Assert.Equal(55, order[5]);
        Engine.Frame();
        // The data folder is kept so that the restarted game reads the same stored file.
        string folder = Application.persistentDataPath;
        Engine.Reset(false);                          // the game is closed ...
        Application.persistentDataPath = folder;      // ... and started again: the store is read from file
        BuildScene(0, 1);
        Assert.Equal(600L, PlayerPrefsX.GetLong("coins"));   // 500 first-run bonus (once) + 30 + 70
        Assert.Equal("600", ppc.coins.text);
        Assert.Equal(order, RasporedNivoa.instance.finalList.ConvertAll(l => l.index));
        // With progress at 1, the restarted game resumes at level 1.
        Assert.Equal("1(Clone)", Level.instance.name);
    }

    [Fact]
    public void BetterThanLine_ComputedFromDatabaseJson()
    {
        UPrefs.SetInt("progress", 4);
        // levelPoints is static, so the finally block sets it back to 1000 even if the build
        // throws; the 650 points are what the database.json bands are checked against.
        levelPoints = 650;
        try { BuildScene(4); } finally { levelPoints = 1000; }
        Level.instance.FinishLevel();
        Engine.Seconds(1);
        Level.instance.ToYouWinScreen();
        // database.json: 100 players in each band, so 650 points beat 300 + 100/2 of 700 players
        Assert.Equal("50", LevelController.percentText);
        // The line names the level at place 4 'Level 5' and inserts the 50 computed above.
        Assert.Equal("Level 5: Better than 50% of players!", lc.percentTextField.text);
        Assert.True(lc.percentTextField.enabled);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }
}
