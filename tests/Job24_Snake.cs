/*
 * Builds the snake mini-game, the room's level and its HUD by hand, then plays whole rounds with
 * an automatic thumb. Build wires every object and waits until the board exists; Room adds the
 * room whose intro turns the snake screen to the front. Steer reads the board, head and heading
 * from private fields of the game through Get and presses an arrow button when a turn is needed.
 * One test eats fifteen apples and follows the level's win sequence; the other bites itself,
 * checks the rebuilt round, then declines a revive and banks the coins on the end screen.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job24_Snake : World
{
    /// <summary>
    /// Board size; Free wraps coordinates by these.
    /// </summary>
    const int W = 12, H = 12;
    KontrolaMatriceExpert km; SnakeHelper helper; SoundsController sc; Level level; Camera hud;
    KontrolaProtokaKrozEkraneZmija flow;
    GameObject up, down, left, right, pause, revive, end;
    /// <summary>
    /// Ten digit sprites, compared by reference to see which digit a counter shows.
    /// </summary>
    Sprite[] digits = new Sprite[10];

    /// <summary>
    /// Clears every static instance and flag the test set, then calls base.Dispose.
    /// </summary>
    public override void Dispose()   // game statics this test pointed at its own objects
    {
        HintWithAssets.instance = null; LevelController.instance = null; HelpScreen.instance = null;
        Tutorial.instance = null; LevelCanvas.instance = null; BackgroundController.instance = null; ArrowToHelp.instance = null; Level.doorOpened = false; base.Dispose();
    }
    /// <summary>
    /// Reads a private instance field by name through reflection; Board and Steer depend on these
    /// field names.
    /// </summary>
    static object Get(object o, string f) { return o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
    /// <summary>
    /// An active child with a SpriteRenderer; Tm likewise makes an active child with a MeshRenderer
    /// and TextMesh.
    /// </summary>
    static GameObject Sr(string name, Transform parent) { var g = Obj(name, parent); Add<SpriteRenderer>(g); g.SetActive(true); return g; }
    static TextMesh Tm(string name, Transform parent) { var g = Obj(name, parent); Add<MeshRenderer>(g); var t = Add<TextMesh>(g); g.SetActive(true); return t; }
    /// <summary>
    /// A button whose click calls the named method on km, so km must exist before the arrow pad is
    /// built.
    /// </summary>
    GameObject Btn(string name, Transform parent, string method)
    {
        var g = Obj(name, parent); Add<Button>(g).onClick.AddPersistentListener(km, method); g.SetActive(true); return g;
    }
    /// <summary>
    /// A collider placed at y -3 in front of the HUD camera, so Tap can hit it.
    /// </summary>
    GameObject HudButton(string name, Transform parent, float x)
    {
        var g = Obj(name, parent); g.transform.position = new Vector3(x, -3, 0); Add<BoxCollider>(g); g.SetActive(true); return g;
    }
    /// <summary>
    /// Projects the object's world position to a screen point through the HUD camera and clicks
    /// there.
    /// </summary>
    void Tap(GameObject g) { Click(hud.WorldToScreenPoint(g.transform.position)); }

    void Build()
    {
        // A fixed random seed makes apple placement, and so both rounds, repeat from run to run.
        Level.doorOpened = false; KomunikacijaZmija.Chartboost = false; Random.InitState(7);
        sc = Sounds();
        var camGo = Obj("HudCamera"); camGo.tag = "MainCamera"; camGo.transform.position = new Vector3(0, 0, -10); hud = Add<Camera>(camGo); camGo.SetActive(true);
        Add<TouchController>(camGo).enabled = false;     // the room's zoom: only its zoom-out is used here
        Add<KomunikacijaZmija>(Obj("KomunikacijaZmija")).gameObject.SetActive(true);
        // Six sources, looked up by index; the test expects index 1 to play for a button press.
        var zv = Add<ZvuciSveZmija>(Obj("ZvuciSveZmija")); zv.zvuciSvi = new AudioSource[6];   // the snake's screen sounds, by index
        for (int i = 0; i < 6; i++) { zv.zvuciSvi[i] = Add<AudioSource>(zv.gameObject); zv.zvuciSvi[i].clip = new AudioClip(); zv.zvuciSvi[i].playOnAwake = false; }
        zv.gameObject.SetActive(true);
        var hint = Obj("Hint"); HintWithAssets.instance = Add<HintWithAssets>(hint); HintWithAssets.instance.stepsDone = new bool[5]; HintWithAssets.instance.stepsHint = new int[5];
        var win = Obj("YouWin"); var yw = Add<YouWinHelper>(win); yw.continueBtn = Obj("Continue"); yw.freeHint = Obj("FreeHint");

        // The room's level: its win sequence runs when the snake's exit is taken.
        var lvl = Obj("130(Clone)"); level = Add<Level>(lvl); level.enabled = false; level.id = 130; level.room = "";
        level.onFinishLevel = new UnityEvent(); level.door = Obj("Door", lvl.transform); level.toNextLvl = Obj("ToNext", lvl.transform);
        // The level's private doorAnimator is set through reflection to an Animator on the door.
        typeof(Level).GetField("doorAnimator", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level, Add<Animator>(level.door));
        lvl.SetActive(true);

        // One board cell: 39 pieces, one shown at a time.
        var cell = Obj("Parce"); var pt = Add<ParceTableExpert>(cell);
        // All 39 piece slots point at the same cell object.
        Add<SpriteRenderer>(cell); pt.Deca = new GameObject[39]; for (int i = 0; i < 39; i++) pt.Deca[i] = cell;
        pt.bojeSve = new Color[11]; cell.SetActive(true);

        var root = Obj("SnakeGame");
        var hs = Obj("SnakeHelper", root.transform); helper = Add<SnakeHelper>(hs); Add<BoxCollider>(hs);
        for (int i = 0; i < 10; i++) digits[i] = new Sprite { name = "d" + i };
        helper.secondNumberOfApples = digits; helper.tenApples = new Sprite { name = "ten" }; helper.twentyApples = new Sprite { name = "twenty" };
        helper.greenExit = new Sprite { name = "green" }; helper.redExit = new Sprite { name = "red" };
        helper.firstNumber = Sr("first", hs.transform); helper.secondNumber = Sr("second", hs.transform);
        helper.exitHolder = Obj("Exit", hs.transform); Sr("sprite", helper.exitHolder.transform); helper.exitHolder.SetActive(true);
        helper.HintObj = Obj("HintCloud"); helper.anim = Add<Animator>(hs); helper.levelScript = level; helper.snakeScreen = root;
        hs.SetActive(true);

        var game = Obj("Matrica", root.transform); km = Add<KontrolaMatriceExpert>(game);
        km.onAppleCollect = new UnityEvent(); km.onFinish = new UnityEvent();
        km.sirinaMatrice = W; km.visinaMatrice = H; km.parceTablePrefab = cell; km.snakeHelper = helper;
        km.drzacTable = Obj("Tabla", game.transform).transform; km.drzacTable.gameObject.SetActive(true);
        km.background = Add<BoxCollider>(game); km.HudCamera = hud;
        km.trenutanbrojCoina = Tm("Coins", game.transform); km.scoreText = Tm("Score", game.transform); km.vremeSpec = Tm("Spec", game.transform);
        km.objasnjenjePocetak = Obj("Intro", root.transform); km.objasnjenjePocetak.SetActive(true);
        km.gameplayPocetak = Obj("Gameplay", root.transform); km.odbrojavanjeGame = Obj("Countdown", root.transform);
        km.kontrolaSpec = Add<SpecijalkeTreca>(Obj("Spec", root.transform)); km.kontrolaSpec.pozadina = Obj("SpecBg"); km.kontrolaSpec.Deca = new GameObject[0];
        game.SetActive(true);

        // HUD: arrow pad chosen by the stored control type; pause, revive and end screens.
        var hudGo = Obj("HUD", root.transform);
        var pad = Obj("Arrows", hudGo.transform);
        up = Btn("Up", pad.transform, "ClickUp"); down = Btn("Down", pad.transform, "ClickDown");
        left = Btn("Left", pad.transform, "ClickLeft"); right = Btn("Right", pad.transform, "ClickRight");
        // One control type only, the arrow pad.
        Add<Upravljanjekontrola>(hudGo).tipoviKontrola = new[] { pad };
        var labels = Add<xmlSnake>(hudGo); labels.Tekstovi = new TextMesh[10];
        for (int i = 0; i < 10; i++) labels.Tekstovi[i] = Tm("Label" + i, hudGo.transform);
        hudGo.SetActive(true);
        var screens = Obj("Ekrani", root.transform); var ekrani = Add<KontrolaEkranaZmija>(screens);
        revive = Obj("Revive", screens.transform); var rv = Add<ReviveEkran>(revive); rv.HudCamera = hud; rv.ceoHUD = hudGo;
        HudButton("NoDugme", revive.transform, 0);
        end = Obj("Kraj", screens.transform); var kraj = Add<KrajIgrice>(end); kraj.loader = Obj("Loader"); kraj.KlikZvuk = Add<AudioSource>(end);
        HudButton("QuitDugme", end.transform, 2);
        // The screen order here is revive, then end.
        ekrani.Ekrani = new[] { revive, end }; screens.SetActive(true);
        var dialogs = Obj("Dijalozi", root.transform); var dz = Add<KontrolaDijalogaZmija>(dialogs);
        pause = Obj("Pauza", dialogs.transform); var pe = Add<PauzaEkran>(pause); pe.HudCamera = hud; pe.kontrolaExpert = km; pe.ceoHUD = hudGo;
        HudButton("ResumeDugme1", pause.transform, -2);
        dz.dijaloziSvi = new[] { pause }; dialogs.SetActive(true);
        var fl = Obj("KontrolaProtokaKrozEkraneZmija", root.transform); flow = Add<KontrolaProtokaKrozEkraneZmija>(fl);
        flow.teme = new[] { Obj("Tema", root.transform) }; flow.kontroleSve = pad; flow.ekrani = ekrani; flow.dijalozi = dz; flow.kontrolaExpert = km;
        flow.Muzika = Obj("Muzika"); flow.ceoHUD = hudGo;
        flow.brojOsvojenihCoina = Tm("WonCoins", end.transform); flow.brojOsvojenihPoena = Tm("WonPoints", end.transform); flow.highscorePoena = Tm("Best", end.transform);
        fl.SetActive(true);
        root.SetActive(true);
        // The board appears a second after the game opens; Steer and Board need it.
        Engine.Seconds(1.1f);  // the board is built a second after the game opens
    }

    // The room around the snake's screen: its intro turns the screen to the front, then hands the room back.
    SnakeDelay Room()
    {
        // The arrow's instance is set before the room starts.
        ArrowToHelp.instance = Add<ArrowToHelp>(Obj("Arrow"));
        var room = Obj("Room"); room.transform.position = new Vector3(100, 100, 0); Add<BoxCollider>(room);
        var clicks = Add<ObjectClickEvents>(room); clicks.onPressedEvent = new UnityEvent(); clicks.onRelesedEvent = new UnityEvent();
        clicks.onClick = new UnityEvent(); clicks.onDrag = new UnityEvent();
        var screen = Obj("SnakeScreen"); screen.transform.position = new Vector3(-100, 100, 0); Add<BoxCollider>(screen);
        Add<MiniGameContrloller>(screen).onClose = new UnityEvent(); screen.SetActive(true);
        Add<BackgroundController>(room).miniGames = new[] { screen };
        // The intro's targets: the snake screen, the helper's animator, the snake camera and the
        // sound.
        var intro = Add<SnakeDelay>(room); intro.Snake = screen; intro.SnakeAnim = helper.gameObject;
        intro.SnakeCam = Obj("SnakeCam"); intro.sound = Obj("SnakeSound");
        room.SetActive(true);
        return intro;
    }

    int[][] Board() { return (int[][])Get(km, "matricaPolja"); }
    /// <summary>
    /// Indices wrap: with W 12, x -1 reads column 11 and x 12 reads column 0. Empty cells (0) and
    /// values of 71 or more, 71 being what Steer takes as the apple, count as free.
    /// </summary>
    bool Free(int x, int y) { int v = Board()[(x + W) % W][(y + H) % H]; return v == 0 || v >= 71; }

    // The player's thumb: turn towards the apple when in line with it, or away from the body ahead.
    void Steer()
    {
        // Scans every cell for 71, keeping the last match; fx and fy stay -1 if no apple is on the
        // board.
        var m = Board(); int hx = (int)Get(km, "pozicijaGlaveX"), hy = (int)Get(km, "pozicijaGlaveY"), fx = -1, fy = -1;
        for (int i = 0; i < W; i++) for (int j = 0; j < H; j++) if (m[i][j] == 71) { fx = i; fy = j; }
        var dir = (SmerKretanja)Get(km, "prethodniSmerKretanja");
        bool horizontal = dir == SmerKretanja.Desno || dir == SmerKretanja.Levo;
        // The step one move ahead: Desno +1 x, Levo -1 x, Gore +1 y, Dole -1 y.
        int dx = dir == SmerKretanja.Desno ? 1 : dir == SmerKretanja.Levo ? -1 : 0, dy = dir == SmerKretanja.Gore ? 1 : dir == SmerKretanja.Dole ? -1 : 0;
        GameObject a, b; int ax, ay, bx, by; // the two turns
        // a is the preferred turn, towards the apple's side. Heading Desno from (3,4) with the
        // apple at (7,2): fy 2 is below 4, so a becomes down to (3,3) and b up to (3,5).
        if (horizontal) { a = up; ax = hx; ay = hy + 1; b = down; bx = hx; by = hy - 1; if (fy != -1 && fy < hy) { (a, b) = (b, a); (ay, by) = (by, ay); } }
        else { a = right; ax = hx + 1; ay = hy; b = left; bx = hx - 1; by = hy; if (fx != -1 && fx < hx) { (a, b) = (b, a); (ax, bx) = (bx, ax); } }
        // In line means the apple lies straight across the heading: same column when moving
        // sideways, same row when moving up or down.
        bool aligned = fx != -1 && (horizontal ? hx == fx : hy == fy);
        // Turns only when in line with a free turn, or when the cell ahead is blocked; then a if
        // free, else b. Otherwise it keeps its heading.
        if ((aligned && Free(ax, ay)) || !Free(hx + dx, hy + dy)) Press(Free(ax, ay) ? a : b);
    }

    [Fact]
    public void Job24_Snake_FifteenApplesEaten_LevelFinished()
    {
        Build();
        var intro = Room(); Engine.Frame();
        Assert.True(helper.anim.GetBool("Front") && !intro.Snake.GetComponent<BoxCollider>().enabled);
        Engine.Seconds(2.1f);
        Assert.True(intro.SnakeCam.activeSelf && intro.sound.activeSelf && intro.Snake.GetComponent<BoxCollider>().enabled);
        Assert.Null(BackgroundController.instance.opened);
        Assert.True(up.activeInHierarchy);                // stored control type 0: the arrow pad
        var labels = flow.ceoHUD.GetComponent<xmlSnake>().Tekstovi;  // from MiniIgrice/Engleski.xml
        Assert.Equal(new[] { "Paused", "Play", "Snake", "Game over" }, new[] { labels[0].text, labels[5].text, labels[8].text, labels[9].text });
        // A tap at an arbitrary screen point starts the game.
        Click(new Vector3(10, 10, 0));                     // tap to start
        Assert.False(km.objasnjenjePocetak.activeSelf);

        flow.UpaliPauzaDijalog();                          // pause button: HUD hidden until resumed
        Assert.True(pause.activeSelf && !flow.ceoHUD.activeSelf);
        Tap(GameObject.Find("ResumeDugme1"));
        Assert.True(!pause.activeSelf && flow.ceoHUD.activeSelf);
        Assert.True(GameObject.Find("ZvuciSveZmija").GetComponent<ZvuciSveZmija>().zvuciSvi[1].isPlaying);   // the button's sound

        int buzzes = Handheld.vibrations;
        // Frame cap of 20000, so the test fails rather than hangs if the exit is never taken.
        for (int f = 0; f < 20000 && !km.didExit; f++) { Steer(); Engine.Frame(); }
        Assert.True(km.didExit);
        Assert.True(Handheld.vibrations > buzzes);         // each turn vibrates
        // 15 apples at 5 points each give 75; the second test sees 10 after two and 5 after one.
        Assert.Equal("15", km.trenutanbrojCoina.text);
        Assert.Equal("75", km.scoreText.text);
        Assert.False(helper.firstNumber.activeSelf);
        Assert.Same(digits[0], helper.secondNumber.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(helper.greenExit, helper.exitHolder.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        // Waits for the win sequence: door open and the achievement sound.
        Engine.Seconds(1.5f);
        Assert.True(Level.doorOpened);                     // the room's level is finished
        Assert.True(sc.GameSounds[(int)SoundsController.SOUND_IDS.ACHIEVEMENT].Clip.isPlaying);
        Engine.Seconds(4f);
        // After the further 4 s the helper's collider is expected gone.
        Assert.Null(helper.GetComponent<BoxCollider>());   // the snake board is closed
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }

    [Fact]
    public void Job24_Snake_BitesItself_RoundRestarts_EndScreenBanksCoins()
    {
        Build();
        Click(new Vector3(10, 10, 0));
        // Steers until two apples are eaten.
        for (int f = 0; f < 5000 && km.trenutanbrojCoina.text != "2"; f++) { Steer(); Engine.Frame(); }
        Assert.Equal("10", km.scoreText.text);
        // Three turns the same way round: the head runs into the body.
        var dir = (SmerKretanja)Get(km, "prethodniSmerKretanja");
        // Three turns in one direction make a U that brings the head back into its own body.
        if (dir == SmerKretanja.Desno || dir == SmerKretanja.Levo) { Press(up); Press(dir == SmerKretanja.Desno ? left : right); Press(down); }
        else { Press(right); Press(dir == SmerKretanja.Gore ? down : up); Press(left); }
        Engine.Seconds(0.7f);                              // one grace step, then the round is lost and rebuilt
        Assert.True(sc.GameSounds[(int)SoundsController.SOUND_IDS.ERROR].Clip.isPlaying);
        Assert.Equal(0, (int)Get(km, "brojKoina"));
        // The counter shows 15 again as the ten sprite plus digit 5.
        Assert.Same(helper.tenApples, helper.firstNumber.GetComponent<SpriteRenderer>().sprite);  // 15 apples to go again
        Assert.Same(digits[5], helper.secondNumber.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new[] { "0", "0" }, new[] { km.trenutanbrojCoina.text, km.scoreText.text });   // the lost round is gone
        Click(new Vector3(10, 10, 0));
        for (int f = 0; f < 5000 && km.trenutanbrojCoina.text != "1"; f++) { Steer(); Engine.Frame(); }
        Assert.Equal("5", km.scoreText.text);

        // The phone answers the revive question: a video is there; the player says no.
        GameObject.Find("KomunikacijaZmija").SendMessage("ProverioReklame", "ima");
        Assert.True(revive.activeSelf && !flow.ceoHUD.activeSelf && !flow.kontroleSve.activeSelf);
        // Declining shows the end screen, which shows 1 coin and 5 points and stores them under
        // brojKoina and highscoreZmija.
        Tap(GameObject.Find("NoDugme"));
        Assert.True(end.activeSelf && !revive.activeSelf);
        Assert.Equal("1", flow.brojOsvojenihCoina.text);
        Assert.Equal("5", flow.brojOsvojenihPoena.text);
        Assert.Equal(1, PlayerPrefs.GetInt("brojKoina"));
        Assert.Equal(5, PlayerPrefs.GetInt("highscoreZmija"));
        Tap(GameObject.Find("QuitDugme"));
        Assert.True(end.GetComponent<KrajIgrice>().loader.activeSelf);
        Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
    }
}
