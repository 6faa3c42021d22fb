// Job 26: keypads and code locks, played through TouchController taps on the key colliders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What a level scene holds around a puzzle: sounds, camera with TouchController, background,
// level with its hint list, win helper. Shared by the puzzle jobs 26-30.
public abstract class PuzzleWorld : World
{
    protected Camera cam; protected Level level; protected HintWithAssets hint; protected GameObject nextBtn;
    /// <summary>
    /// Every test gets a fresh instance, so each one builds this scene again.
    /// </summary>
    protected PuzzleWorld()
    {
        Sounds();
        var lc = Add<LevelController>(Obj("LevelController"));
        // The static instance is set so that scripts reading LevelController.instance find this
        // controller.
        LevelController.instance = lc; lc.LevelUIDialogs = Obj("Dialogs");
        lc.useHintBtn = Add<Button>(Obj("hintBtn")); lc.useSkipBtn = Add<Button>(Obj("skipBtn"));
        HintWithAssets.useHintBtn = lc.useHintBtn;
        var c = Obj("Camera"); c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10);
        cam = Add<Camera>(c); Add<TouchController>(c); c.SetActive(true);
        var bg = Obj("Background"); Add<BoxCollider>(bg); bg.transform.position = new Vector3(50, 50, 5);   // away from the puzzles
        // The background's controller is disabled, and taps on puzzles miss its collider.
        Add<BackgroundController>(bg).enabled = false; bg.SetActive(true);
        var yw = Add<YouWinHelper>(Obj("YouWin")); yw.continueBtn = Obj("continue"); yw.freeHint = Obj("freeHint");
        var lg = Obj("Level"); level = Add<Level>(lg); level.enabled = false; level.id = 999; level.room = "Test";
        level.door = Obj("door", lg.transform); nextBtn = level.toNextLvl = Obj("toNextLvl");
        // doorAnimator is not public, so it is set by reflection with Flags.
        typeof(Level).GetField("doorAnimator", Flags).SetValue(level, Add<Animator>(level.door));
        hint = Add<HintWithAssets>(lg); hint.enabled = false;
        lg.SetActive(true);
        // These statics would otherwise carry values from one test into the next; two hint steps
        // is the default.
        Hints(2); Level.doorOpened = false; HintWithAssets.hintPlaying = -1; TouchController.interactable = true;
    }
    /// <summary>
    /// Static is not included, so static fields such as takenAssetSpace need it added by the
    /// caller.
    /// </summary>
    protected const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
    /// <summary>
    /// The four hint arrays are parallel with length n, so a test that reads stepsDone[6] must call
    /// Hints(7) or more first.
    /// </summary>
    protected void Hints(int n) { hint.stepsDone = new bool[n]; hint.stepsHint = new int[n]; hint.stepObject = new GameObject[n]; hint.steps = new UnityEngine.Events.UnityEvent[n]; }
    /// <summary>
    /// GetField looks up the runtime type by name; a wrong name gives null, and SetValue then
    /// throws.
    /// </summary>
    protected static void Set(object o, string f, object v) { o.GetType().GetField(f, Flags).SetValue(o, v); }
    protected static T Get<T>(object o, string f) { return (T)o.GetType().GetField(f, Flags).GetValue(o); }
    /// <summary>
    /// First throws when no sound has that id; the result is whether that clip is playing now.
    /// </summary>
    protected static bool Playing(SoundsController.SOUND_IDS id) { return SoundsController.soundsController.GameSounds.First(x => x.SoundID == id).Clip.isPlaying; }
    protected void Tap(GameObject g) { Click(cam.WorldToScreenPoint(g.transform.position)); }
    // A world object with a box collider at (x, y).
    protected static GameObject Box(string name, Transform parent, float x, float y)
    {
        var g = Obj(name, parent); Add<BoxCollider>(g); g.transform.position = new Vector3(x, y, 0); g.SetActive(true); return g;
    }
}

public class Job26_KeypadsAndCodeLocks : PuzzleWorld
{
    // Builds a keypad: a collider to bring it to front, child 0 holding keys 0-9 whose taps call method(digit).
    T Keypad<T>(string code, string method, out GameObject[] keys) where T : MonoBehaviour
    {
        var go = Obj("Keypad"); Add<BoxCollider>(go); Add<Animator>(go);
        var row = Obj("Keys", go.transform); row.SetActive(true);
        // Keys 0-9 sit at x = i - 4.5, from -4.5 to 4.5, on the row y = -2.
        keys = new GameObject[10];
        var kp = Add<T>(go);
        for (int i = 0; i < 10; i++)
        {
            keys[i] = Box(i.ToString(), row.transform, i - 4.5f, -2);
            // Steam methods get a space before the digit, so key 5 sends " 5" and not "5", which
            // matches codes written like " 5 1 9".
            Add<ObjectClickEvents>(keys[i]).onClick.AddPersistentListener(kp, method, method.Contains("Steam") ? " " + i : i.ToString());
        }
        // One entry per two code characters: " 5 1 9" has length 6, which gives 3 entries; other
        // methods get an empty array.
        Set(kp, "passCode", code); Set(kp, "codeTxtField", Add<TextMesh>(go)); Set(kp, "crticeZaSteamPunk", new GameObject[method.Contains("Steam") ? code.Length / 2 : 0]);
        if (method.Contains("Steam")) { var cs = Get<GameObject[]>(kp, "crticeZaSteamPunk"); for (int i = 0; i < cs.Length; i++) cs[i] = Obj("crtica" + i, go.transform); }
        // A tap on the keypad's own collider calls ToFront, and tests tap it before any key.
        Add<ObjectClickEvents>(go).onClick.AddPersistentListener(kp, "ToFront");
        go.SetActive(true); Engine.Frame();
        return kp;
    }

    [Fact]
    public void Job26_KeypadsAndCodeLocks_WrongCodeBuzzesAndClears_RightCodeOpensBox()
    {
        var kc = Keypad<KeypadController>("372", "addTxt", out var keys);
        var box = Obj("OpenedBox");
        kc.onCorrect.AddPersistentListener(box, "SetActive", true);
        kc.onCorrect.AddPersistentListener(hint, "SetStepDone", 0);
        Tap(kc.gameObject);                      // brought to front: keys enabled
        Assert.True(kc.GetComponent<Animator>().GetBool("Front"));
        // "123" is not "372", so this entry is judged wrong.
        foreach (var d in new[] { 1, 2, 3 }) Tap(keys[d]);
        Assert.Equal("123", kc.codeTxtField.text);
        // The wrong-code sound and the clearing come only after a delay, so time is run forward
        // before checking.
        Engine.Seconds(1.5f);
        Assert.True(Playing(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_WRONG_CODE));
        Assert.Equal("", kc.codeTxtField.text);
        foreach (var d in new[] { 3, 7, 2 }) Tap(keys[d]);
        Engine.Seconds(1.5f);
        Assert.True(box.activeSelf);
        Assert.True(hint.stepsDone[0]);
        // A correct code also takes the keypad out of the front.
        Assert.False(kc.GetComponent<Animator>().GetBool("Front"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void KeypadControllerReverse_ClearThenRightCode_Opens()
    {
        var kr = Keypad<KeypadControllerReverse>(" 5 1 9", "AddTextSteamPunk", out var keys);
        var box = Obj("OpenedBox");
        kr.onCorrect.AddPersistentListener(box, "SetActive", true);
        Tap(kr.gameObject);
        Tap(keys[5]); Tap(keys[1]);
        Assert.Equal(" 5 ?", kr.codeTxtField.text);   // hidden digit shown as "?"
        // SteamPunkClear has no key here, so it is called directly.
        kr.SteamPunkClear();
        foreach (var d in new[] { 5, 1, 9 }) Tap(keys[d]);
        Engine.Seconds(1.5f);
        Assert.True(box.activeSelf);
    }

    // --- The other keypads and code locks of the job ---

    // A mini-game under a closing MiniGameContrloller with n close listeners (indexes the scripts switch off).
    static MiniGameContrloller Closer(GameObject g, int n) { var m = Add<MiniGameContrloller>(g); for (int i = 0; i < n; i++) m.onClose.AddPersistentListener(g, "SetActive", true); return m; }
    /// <summary>
    /// Key builds a box collider whose tap calls method on target with the fixed argument arg.
    /// </summary>
    static GameObject Key(string name, Transform parent, float x, float y, UnityEngine.Object target, string method, object arg)
    { var k = Box(name, parent, x, y); Add<ObjectClickEvents>(k).onClick.AddPersistentListener(target, method, arg); return k; }

    [Fact]
    public void KeypadMorePass_AnyListedCodeOpens_WrongCodeClears()
    {
        var go = Obj("Keypad"); Add<BoxCollider>(go); Add<Animator>(go);
        var row = Obj("Keys", go.transform); row.SetActive(true);
        var kp = Add<KeypadMorePass>(go); kp.passCode = new[] { "123", "456" }; kp.codeTxtField = Add<TextMesh>(go);
        // The keys use the same layout and argument form as the ones Keypad builds for addTxt.
        var keys = Enumerable.Range(0, 10).Select(i => Key(i.ToString(), row.transform, i - 4.5f, -2, kp, "addTxt", i.ToString())).ToArray();
        Add<ObjectClickEvents>(go).onClick.AddPersistentListener(kp, "ToFront");
        var box = Obj("OpenedBox"); kp.onCorrect.AddPersistentListener(box, "SetActive", true);
        go.SetActive(true); Engine.Frame();
        // The keypad is brought to the front first, as in the other keypad tests.
        Tap(go);
        foreach (var d in new[] { 7, 8, 9 }) Tap(keys[d]);
        Engine.Seconds(1.5f);
        Assert.True(Playing(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_WRONG_CODE));
        Assert.Equal("", kp.codeTxtField.text);
        foreach (var d in new[] { 4, 5, 6 }) Tap(keys[d]);   // the second listed code
        Engine.Seconds(1.5f);
        Assert.True(box.activeSelf);
        Assert.False(go.GetComponent<Animator>().GetBool("Front"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void KeyControl_SteamPunkBackspaceAndWrongCode_ThenRightCodeOpens()
    {
        var kc = Keypad<KeyControl>(" 5 1 9", "AddTextSteamPunk", out var keys);
        var box = Obj("OpenedBox"); kc.onCorrect.AddPersistentListener(box, "SetActive", true);
        Tap(kc.gameObject);
        Tap(keys[5]); Tap(keys[2]);
        // After the second digit, the second mark is no longer active.
        Assert.False(kc.crticeZaSteamPunk[1].activeSelf);
        kc.BackSpaceSteamPunk();                          // the wrong " 2" taken back, its mark shown again
        Assert.Equal(" 5", kc.codeTxtField.text); Assert.True(kc.crticeZaSteamPunk[1].activeSelf);
        Tap(keys[1]); Tap(keys[8]);                        // wrong: cleared after the delay
        Engine.Seconds(1.5f);
        Assert.Equal("", kc.codeTxtField.text);
        foreach (var d in new[] { 5, 1, 9 }) Tap(keys[d]);
        Engine.Seconds(1.5f);
        Assert.True(box.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void KontrolnaKutija_DialsSetTo15405_LightGoesGreenAndLevelFinishes()
    {
        // The front starts with its Front bool set and zoomed in, so the test can check that
        // solving clears it.
        var front = Obj("KutijaFront"); Add<Animator>(front).SetBool("Front", true); Add<SetAnimationBool>(front);
        var zoom = Add<ZoomAnimation>(front); zoom.objectForFade = front; zoom.isActive = true; zoom.alpha = 1;   // as its zoom-in animation leaves it
        // strelice holds one counter per dial, starting at zero.
        var go = Obj("Kutija", front.transform); var k = Add<KontrolnaKutija>(go); k.strelice = new int[5];
        var dials = Enumerable.Range(0, 5).Select(i => { var d = Box("dial" + i, go.transform, i * 2 - 4, 0); var e = Add<ObjectClickEvents>(d).onClick;
            // Each dial tap calls Click with the dial and then StrelicePlus with its index, in
            // that order.
            e.AddPersistentListener(k, "Click", d); e.AddPersistentListener(k, "StrelicePlus", i); return d; }).ToArray();
        k.pointer = Obj("pointer"); k.crvenaLampica = Obj("red"); k.zelenaLampica = Obj("green"); k.crvenaLampicaScena = Obj("red2"); k.zelenaLampicaScena = Obj("green2");
        // The closer has five listeners because the scripts switch some of them off by index.
        var kutija = Obj("KontrolnaKutijaScene"); k.kontrolnaKutija = Add<BoxCollider>(kutija); Closer(kutija, 5);
        k.razvodnaKutija = Add<BoxCollider>(Obj("Razvodna")); k.background = Add<BoxCollider>(Obj("bgBox"));
        var bar = Obj("AssetBar"); var ab = Add<AssetBar>(bar); AssetBar.instance = ab; ab.assets = new GameObject[1];
        var slot = Obj("slot0", bar.transform); Add<UnityEngine.UI.Image>(slot); var item = Obj("item", slot.transform);
        var abi = Add<AssetBarItem>(item); abi.backgroundColor = Obj("bgColor", item.transform); Add<UnityEngine.UI.Image>(abi.backgroundColor); ab.assets[0] = slot;
        // takenAssetSpace is static and not public, so Static is added to Flags and null is passed
        // as the target.
        typeof(AssetBar).GetField("takenAssetSpace", Flags | System.Reflection.BindingFlags.Static).SetValue(null, new bool[1]);
        go.SetActive(true); front.SetActive(true); Engine.Frame();
        // Dials 0, 1, 2 and 4 get 1, 5, 4 and 5 taps and dial 3 gets none, so strelice becomes {1,
        // 5, 4, 0, 5}.
        foreach (var (dial, n) in new[] { (0, 1), (1, 5), (2, 4), (4, 5) }) for (int i = 0; i < n; i++) Tap(dials[dial]);
        Engine.Seconds(2);
        Assert.True(k.zelenaLampicaScena.activeSelf); Assert.False(k.crvenaLampicaScena.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TablicaMiniGame_BothLettersRight_LockOpensAfterClose()
    {
        var root = Obj("TablicaMini"); Add<BoxCollider>(root); Closer(root, 4);
        var mid = Obj("Holder", root.transform); var go = Obj("Tablica", mid.transform); var t = Add<TablicaMiniGame>(go);
        // The four sprites are told apart by name; the targets are L2 on the left and L3 on the
        // right, with hint steps 0 and 1.
        t.abc = Enumerable.Range(0, 4).Select(i => new Sprite { name = "L" + i }).ToArray(); t.finalLeft = 2; t.finalRight = 3; t.leftHintID = 0; t.rightHintID = 1;
        // Each letter has an Animator and two child sprites, and the assertion reads the sprite of
        // child 1.
        GameObject Letter(string n) { var l = Obj(n, go.transform); Add<Animator>(l); for (int i = 0; i < 2; i++) Add<SpriteRenderer>(Obj("s" + i, l.transform)).gameObject.SetActive(true); l.SetActive(true); return l; }
        t.leftLetter = Letter("left"); t.rightLetter = Letter("right");
        t.openObj = Obj("OpenedBin"); t.pointer = Obj("pointer"); t.background = BackgroundController.instance;
        // The left button passes true and the right one passes false to ChangeLetter.
        var l = Key("leftBtn", go.transform, -2, -2, t, "ChangeLetter", true); var r = Key("rightBtn", go.transform, 2, -2, t, "ChangeLetter", false);
        mid.SetActive(true); go.SetActive(true); root.SetActive(true); Engine.Frame();
        // Two taps take the left letter to L2, and two taps leave the right letter one short of
        // its target.
        Tap(l); Tap(l); Tap(r); Tap(r);
        Assert.Equal("L2", t.leftLetter.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(t.openObj.activeSelf);
        Tap(r);                                            // right letter reaches 3: solved
        Assert.False(TouchController.interactable);
        Engine.Seconds(2.5f);
        Assert.True(t.openObj.activeSelf);
        Assert.True(TouchController.interactable);
        Assert.True(hint.stepsDone[0] && hint.stepsDone[1]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void KalendarMiniGame_DaysMarkedInPattern_BoxShown()
    {
        var root3 = Obj("KalendarMini"); Closer(root3, 2);
        var root2 = Obj("Front", root3.transform); Add<Animator>(root2).SetBool("Front", true); Add<SetAnimationBool>(root2);
        var zoom = Add<ZoomAnimation>(root2); zoom.objectForFade = root2; zoom.isActive = true; zoom.alpha = 1;
        var root1 = Obj("Days", root2.transform); var go = Obj("Kalendar", root1.transform); var k = Add<KalendarMiniGame>(go);
        // calendar gets nine close listeners, which are read by index as with the other closers.
        k.pressed = new bool[10]; k.box = Obj("Box"); k.pointerClick = Obj("pointer"); k.calendar = Obj("Calendar"); Closer(k.calendar, 9);
        var days = Enumerable.Range(0, 10).Select(i => { var d = Key("day" + i, go.transform, i - 4.5f, 1, k, "Click", i); Add<SpriteRenderer>(d).enabled = false; return d; }).ToArray();
        root1.SetActive(true); go.SetActive(true); root2.SetActive(true); root3.SetActive(true); Engine.Frame();
        // Days 0, 3, 5, 6 and 9 are the pattern; day 1 is the extra.
        foreach (var d in new[] { 0, 3, 1, 5, 6, 9 }) Tap(days[d]);
        Assert.True(days[1].GetComponent<SpriteRenderer>().enabled);
        Engine.Seconds(3);
        Assert.False(k.box.activeSelf);                     // day 1 is wrong
        Tap(days[1]);                                      // taken off: the pattern is right
        Engine.Seconds(3);
        Assert.True(k.box.activeSelf);
        // Solving closes the outer root.
        Assert.False(root3.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Tasteri_SequenceWithMistakes_RestartsThenFinishesLevel()
    {
        // This puzzle has six hint steps.
        Hints(6);
        // redosled is the order the keys must be pressed in: 2, 1, 2, 3.
        var t = Add<Tasteri>(level.gameObject); t.pointer = Obj("pointer"); t.redosled = new[] { 2, 1, 2, 3 };
        var keys = Enumerable.Range(0, 5).Select(i => Key("taster" + i, null, i * 2 - 4, -2, t, "TasterPressed", i)).ToArray();
        Engine.Frame();
        foreach (var i in new[] { 2, 1, 3 }) Tap(keys[i]);   // wrong third key: back to the start
        Tap(keys[2]); Tap(keys[2]);                          // wrong, but it is the first key: counts as one
        // Key 2 already counts as the first step, so 1 and 2 reach step three of four.
        Tap(keys[1]); Tap(keys[2]);
        Assert.False(Level.doorOpened);
        Tap(keys[3]);
        Assert.True(Level.doorOpened);
        // The achievement sound is checked after a short wait.
        Engine.Seconds(0.3f);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Taster_BothButtonsPressed_FinishesLevel()
    {
        GameObject Button(string n, float x, string method)
        { var b = Obj(n, level.transform); Add<BoxCollider>(b); b.transform.position = new Vector3(x, 0, 0); Obj("cap", b.transform).SetActive(true);
          var t = Add<Taster>(b); Add<ObjectClickEvents>(b).onClick.AddPersistentListener(t, method); b.SetActive(true); return b; }
        var down = Button("TasterDown", -2, "PressDown"); var up = Button("TasterUp", 2, "PressUp");
        Engine.Frame();
        Tap(down); Tap(down);
        // After two taps on the down button its cap's y scale is asserted, and the door is still
        // closed.
        Assert.Equal(0.4625f, down.transform.GetChild(0).localScale.y);
        Assert.False(Level.doorOpened);
        Tap(up);
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }
}
