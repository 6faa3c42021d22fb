// Job 35: ball and tilt games. Also holds the small level rig that jobs 35-41 share.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public abstract class LevelRig : World
{
    protected Camera cam;
    protected GameObject root, nextBtn;
    protected Level level;
    protected HintWithAssets hints;

    // Main camera with the TouchController (tap dispatch), sounds, and a level root holding Level
    // and HintWithAssets as a level prefab does (their Start needs the whole UI, so only Awake runs).
    protected void BuildRoom()
    {
        var c = Obj("Main Camera"); c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10);
        cam = Add<Camera>(c); Add<TouchController>(c); c.SetActive(true);
        var lc = Add<LevelController>(Obj("LevelController"));
        lc.LevelUIDialogs = Obj("dialogs"); lc.LevelUI = Obj("ui"); LevelController.instance = lc;
        Sounds();
        var yw = Add<YouWinHelper>(Obj("youWin")); yw.continueBtn = Obj("cont"); yw.freeHint = Obj("free");
        HintWithAssets.useHintBtn = Add<Button>(Obj("hintBtn"));
        Level.doorOpened = false;
        root = Obj("level");
        level = Add<Level>(root); level.id = 500; level.room = ""; level.toNextLvl = nextBtn = Obj("next");
        Set(level, "doorAnimator", Add<Animator>(Obj("door")));
        hints = Add<HintWithAssets>(root);
        hints.steps = new UnityEvent[] { new UnityEvent(), new UnityEvent() };
        hints.stepsHint = new int[2]; hints.stepObject = new GameObject[2]; hints.stepsDone = new bool[2];
    }
    protected void Open() { root.SetActive(true); level.enabled = false; hints.enabled = false; HintWithAssets.hintPlaying = -1; Engine.Frame(); }
    protected bool Finished => Level.doorOpened;
    public override void Dispose()
    {
        base.Dispose(); // the game's statics this rig set are put back for the next test
        LevelController.instance = null; BackgroundController.instance = null; HintWithAssets.instance = null;
        Level.doorOpened = false; TouchController.interactable = true; HintWithAssets.useHintBtn = null;
    }
    // As a scene gives it: serialized UnityEvent fields are never null.
    protected static new T Add<T>(GameObject go) where T : Component
    {
        var c = go.AddComponent<T>();
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null && !f.FieldType.IsAbstract)
                f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
        return c;
    }

    protected static GameObject Child(string name, Transform parent, Vector3 pos)
    {
        var g = Obj(name, parent); g.SetActive(true); g.transform.position = pos; return g;
    }
    protected static T Box<T>(GameObject g, bool trigger = true) where T : Collider
    {
        var c = Add<T>(g); c.isTrigger = trigger; return c;
    }
    protected static GameObject[] Masks(GameObject display, int n = 7)
    {
        var m = new GameObject[n];
        for (int i = 0; i < n; i++) m[i] = Child("m" + i, display.transform, Vector3.zero);
        display.AddComponent<DisplayNumber8Segments>().masks = m;
        return m;
    }
    protected Vector3 Screen(GameObject g) { return cam.WorldToScreenPoint(g.transform.position); }
    protected void Tap(GameObject g) { Click(Screen(g)); }
    // Pressed at g (or `grab` away from its centre), moved to `to`, released.
    protected void Drag(GameObject g, Vector3 to, Vector3 grab = default)
    {
        Input.mousePosition = cam.WorldToScreenPoint(g.transform.position + grab); Input.SetMouseButton(0, true); Engine.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(to); Engine.Frames(2);
        Input.SetMouseButton(0, false); Engine.Frame();
    }
    protected static void Set(object o, string f, object v)
    {
        o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, v);
    }
    protected static object Get(object o, string f)
    {
        return o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }
    protected static bool Playing(SoundsController.SOUND_IDS id)
    {
        foreach (var s in SoundsController.soundsController.GameSounds) if (s.SoundID == id) return s.Clip.isPlaying;
        return false;
    }
}

public class Job35_BallAndTiltGames : LevelRig
{
    // Catch the falling balls (BallsSpown, BallFalling, BoxController): the box is pressed and dragged
    // through TouchController; balls "fall" by the test setting their positions (no physics here).
    [Fact]
    public void Job35_BallAndTilt_CatchWantedBalls_FinishesLevel_MissRestarts()
    {
        UnityEngine.Random.InitState(35);   // the spawner drops balls at random places
        BuildRoom();
        var assets = Obj("assets"); // prefab templates: active objects outside the scene
        GameObject Ball(string n, bool wanted)
        {
            var b = Child(n, assets.transform, Vector3.zero);
            Box<SphereCollider>(b); Add<Rigidbody>(b); Add<SpriteRenderer>(b);
            Add<BallFalling>(b).wantedBall = wanted; return b;
        }
        var wantedPrefab = Ball("wanted", true); var otherPrefab = Ball("other", false);
        Box<BoxCollider>(Child("Pod", root.transform, new Vector3(0, -5, 0)), false).size = new Vector3(20, 1, 1);
        var sp = Child("spawner", root.transform, new Vector3(0, 3, 0));
        var display = Child("display", root.transform, new Vector3(5, 3, 0)); var masks = Masks(display);
        var spawner = Add<BallsSpown>(sp);
        spawner.ballsPrefabs = new[] { wantedPrefab, otherPrefab }; spawner.numOfWantedBall = 2; spawner.ballEverySec = 1f; spawner.displayNumber = display;
        var boxGo = Child("wooden-box", root.transform, new Vector3(0, -2.37f, 0)); boxGo.tag = "box7.4";
        Box<BoxCollider>(boxGo).size = new Vector3(1.5f, 1, 1);
        var box = Add<BoxController>(boxGo); box.ballSpowner = sp;
        box.ballsInside = new[] { Obj("in0", boxGo.transform), Obj("in1", boxGo.transform) };
        var clicks = Add<ObjectClickEvents>(boxGo);
        clicks.onPressedEvent.AddPersistentListener(box, "StartBalls");
        clicks.onDrag.AddPersistentListener(box, "OnMove");
        Open();

        // Miss first: press the box (spawning starts), a wanted ball lands on the floor → restart.
        Tap(boxGo);
        Assert.True(BallsSpown.startBalls);
        var first = sp.transform.GetChild(0).gameObject;
        first.transform.position = new Vector3(6, -4.8f, 0); Engine.Frames(2);
        Assert.True(Playing(SoundsController.SOUND_IDS.LOPTA_GRESKA));
        Assert.Equal(0, sp.transform.childCount);
        Assert.False(BallsSpown.startBalls);

        // Right play: press again, drag the box under each wanted ball, let the unwanted one land.
        Tap(boxGo);
        var w1 = sp.transform.GetChild(0).gameObject;
        Drag(boxGo, new Vector3(w1.transform.position.x, -2.37f, 0));
        Assert.Equal(Mathf.Clamp(w1.transform.position.x, -2.47f, 2.723f), boxGo.transform.position.x, 2);   // the box stops at the walls
        w1.transform.position = boxGo.transform.position; Engine.Frames(2);
        Assert.True(box.ballsInside[0].activeSelf);
        Assert.Equal(1, BallsSpown.collected);
        Engine.RunUntil(() => sp.transform.childCount == 1); // the unwanted ball
        var u = sp.transform.GetChild(0).gameObject;
        Assert.False(u.GetComponent<BallFalling>().wantedBall);
        u.transform.position = new Vector3(6, -4.8f, 0); Engine.Frames(2);
        Assert.Equal(1, BallsSpown.collected);
        Engine.RunUntil(() => sp.transform.childCount > 0 && sp.transform.GetChild(sp.transform.childCount - 1).GetComponent<BallFalling>().wantedBall);
        var w2 = sp.transform.GetChild(sp.transform.childCount - 1).gameObject;
        w2.transform.position = boxGo.transform.position; Engine.Frames(2);

        Assert.True(box.ballsInside[1].activeSelf);
        Assert.True(Finished);
        Assert.False(sp.activeSelf);
        Assert.False(boxGo.GetComponent<Collider>().enabled);
        Engine.Seconds(2);
        Assert.True(nextBtn.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // Basketball (PointCounter7_5, Ball7_5, callParentBall): the ball is pressed and dragged into the
    // hoop within 7 s; letting the time run out rebuilds the balls.
    [Fact]
    public void Job35_Basketball_PointInTime_FinishesAndHidesBalls_TimeoutRebuilds()
    {
        BuildRoom();
        var net = Child("mrezica", root.transform, new Vector3(3, 2, 0)); net.tag = "mrezica"; Add<Animator>(net);
        Box<BoxCollider>(Child("Kos", root.transform, new Vector3(3, 1, 0)));
        var display = Child("display", root.transform, new Vector3(-5, 3, 0)); Masks(display);
        var balls = Obj("balls", root.transform);
        var ball = Child("ball", balls.transform, new Vector3(-2, -2, 0));
        Box<SphereCollider>(ball, false); Add<SpriteRenderer>(ball);
        var b75 = Add<Ball7_5>(ball); b75.senka = Obj("senka", ball.transform); b75.localYGround = -3;
        var oce = Add<ObjectClickEvents>(ball);
        oce.onPressedEvent.AddPersistentListener(b75, "Pressed"); oce.onDrag.AddPersistentListener(b75, "OnMove");
        var pt = Child("pt", ball.transform, new Vector3(-2, -2, 0));
        Box<SphereCollider>(pt).radius = 0.2f; Add<callParentBall>(pt).pointer = Obj("pointer");
        var pc = Add<PointCounter7_5>(root); pc.points = 1; pc.balls = balls; pc.displayNumber = display;
        Open(); pc.enabled = true; Engine.Frame();

        // Wrong: the ball is pressed, then left until the 7 s run out.
        var inst = (GameObject)Get(pc, "ballsInstance");
        Tap(inst.transform.GetChild(0).gameObject);
        Assert.True(PointCounter7_5.count);
        Engine.Seconds(7.5f);
        Assert.True(inst == null);
        Assert.False(PointCounter7_5.count);
        Assert.False(Finished);

        // Right: press and drag the new ball into the hoop.
        inst = (GameObject)Get(pc, "ballsInstance");
        Drag(inst.transform.GetChild(0).gameObject, new Vector3(3, 1, 0));
        Engine.Frames(2);
        Assert.True(Finished);
        Assert.False(inst.activeSelf); // the spawned balls are hidden on the win
        Assert.Empty(Debug.errors);
    }

    // Ring of balls (BilogyLvl3_ballMove1, BiologyLvl3_Point, pulsballs, newCounter): tap a ball, then a
    // free neighbouring point; red balls belong on points 2 and 4, the others on 6 and 8.
    [Fact]
    public void Job35_BallRing_EveryBallOnItsColour_FinishesLevel_BlockedMoveRefused()
    {
        BuildRoom();
        Add<pulsballs>(Child("puls", root.transform, Vector3.zero));
        var front = Child("front", Child("mini", root.transform, Vector3.zero).transform, Vector3.zero); Add<Animator>(front).SetBool("Front", true);
        var cou = Add<newCounter>(Child("counter", front.transform, new Vector3(0, 0, 5))); cou.finishCounter = 4;
        int[] ring = { 6, 1, 4, 7, 2, 5, 8, 3 }; // the board's points in the order they are linked
        var pts = new BiologyLvl3_Point[8];
        for (int k = 0; k < 8; k++)
        {
            float a = k * Mathf.PI / 4;
            var go = Child("point" + ring[k], root.transform, new Vector3(2 * Mathf.Cos(a), 2 * Mathf.Sin(a), 0));
            Box<BoxCollider>(go, false).size = new Vector3(0.5f, 0.5f, 0.5f);
            var p = Add<BiologyLvl3_Point>(go); p.pointID = ring[k]; p.previousAndNextPointsID = new int[2];
            p.first = ring[(k + 7) % 8]; p.second = ring[(k + 1) % 8]; p.taken = ring[k] % 2 == 0;
            Add<ObjectClickEvents>(go).onClick.AddPersistentListener(p, "Click");
            pts[ring[k] - 1] = p;
        }
        var balls = new BilogyLvl3_ballMove1[4];
        int[] startAt = { 6, 8, 4, 2 };
        for (int b = 0; b < 4; b++)
        {
            var go = Child("ball" + b, root.transform, pts[startAt[b] - 1].transform.position + new Vector3(0, 0, -0.5f));
            Box<SphereCollider>(go, false).radius = 0.3f;
            var m = Add<BilogyLvl3_ballMove1>(go); m.red = b < 2; m.cou = cou; m.currentPoint = startAt[b];
            m.points = System.Array.ConvertAll(pts, p => p.gameObject);
            m.possibleMoves = new[] { pts[startAt[b] - 1].first, pts[startAt[b] - 1].second };
            Add<ObjectClickEvents>(go).onClick.AddPersistentListener(m, "Click");
            balls[b] = m;
        }
        Open();

        // Blocked: ball 0 (on 6) cannot reach 5 (not next to it) nor 8 (taken).
        Tap(balls[0].gameObject); Tap(pts[4].gameObject); Tap(balls[0].gameObject); Tap(pts[7].gameObject);
        Assert.Equal(6, balls[0].currentPoint);

        // Each ball goes four points round the ring, one step per turn for all balls.
        int[] at = { 0, 6, 2, 4 };
        for (int step = 1; step <= 4; step++)
            for (int b = 0; b < 4; b++)
            {
                Tap(balls[b].gameObject); Tap(pts[ring[(at[b] + step) % 8] - 1].gameObject);
                Engine.Frames(20);
            }
        Assert.Equal(new[] { 2, 4, 8, 6 }, System.Array.ConvertAll(balls, m => m.currentPoint));
        Assert.Equal(4, cou.counter);
        Engine.Seconds(1);
        Assert.True(Finished);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job35_BallRing_APointTwoKeepsItsNeighbours_AfterTheBallMovesOn()
    {
        BuildRoom();
        Add<pulsballs>(Child("puls", root.transform, Vector3.zero));
        var p1 = Add<BiologyLvl3_Point>(Child("point1", root.transform, new Vector3(-2, 0, 0))); p1.pointID = 1; p1.first = 7; p1.second = 3;
        var go2 = Child("point2", root.transform, new Vector3(2, 0, 0)); Add<BiologyLvl3_Point>(go2);
        var two = Add<BiologyLvl3_PointTwo>(go2); two.pointID = 2; two.previousAndNextPointsID = new[] { 1, 3 };
        var ball = Add<BilogyLvl3_ballMove1>(Child("ball", root.transform, new Vector3(-2, 0, -0.5f)));
        ball.cou = Add<newCounter>(Child("counter", root.transform, Vector3.zero)); ball.currentPoint = 1; ball.possibleMoves = new[] { 2, 8 };
        ball.points = new[] { p1.gameObject, go2 };
        Open();
        ball.Click(); two.Click();                             // onto the PointTwo
        ball.Click(); p1.Click();                              // and back
        Assert.Equal(new[] { 7, 3 }, ball.possibleMoves);
        Assert.Equal(new[] { 1, 3 }, two.previousAndNextPointsID);
    }

    // Sphere path (MoveSphere): tapping the next point of the path rolls the sphere there; a tap on a
    // mistake point sends it back to the start; fourteen steps finish the level.
    [Fact]
    public void Job35_SpherePath_FourteenSteps_FinishLevel_MistakeSendsBack()
    {
        BuildRoom();
        var board = Child("board", Child("a", root.transform, Vector3.zero).transform, Vector3.zero); Add<Animator>(board).SetBool("Front", true);
        var pathGo = Child("path", board.transform, Vector3.zero);
        var sphere = Child("sphere", pathGo.transform, new Vector3(-4, 1, 0));
        MoveSphere Point(string n, float x, float y, bool on)
        {
            var g = Child(n, pathGo.transform, new Vector3(x, y, 0)); var c = Box<SphereCollider>(g, false); c.radius = 0.25f; c.enabled = on;
            var m = Add<MoveSphere>(g); m.sphere = sphere; Add<ObjectClickEvents>(g).onClick.AddPersistentListener(m, "Activator"); return m;
        }
        var pts = new MoveSphere[16]; var mistakes = new MoveSphere[17];
        for (int i = 0; i < 16; i++) pts[i] = Point("p" + i, -3 + (i < 8 ? i : 15 - i) * 0.8f, i < 8 ? 1 : -1, i == 0);
        for (int j = 0; j < 17; j++) mistakes[j] = Point("m" + j, -3.4f + (j % 9) * 0.8f, j < 9 ? 2.5f : -2.5f, false);
        var pointGos = System.Array.ConvertAll(pts, m => m.gameObject); var mistakeGos = System.Array.ConvertAll(mistakes, m => m.gameObject);
        foreach (var m in pts) { m.points = pointGos; m.pointsMistake = mistakeGos; }
        foreach (var m in mistakes) { m.points = pointGos; m.pointsMistake = mistakeGos; }
        Open();

        void Step(GameObject g) { Tap(g); Engine.Seconds(0.6f); }
        Step(pointGos[0]);
        Assert.True(pointGos[0].transform.position == sphere.transform.position);
        Assert.True(mistakeGos[3].GetComponent<Collider>().enabled);
        Step(mistakeGos[3]);                     // wrong way: back to the start
        Engine.Seconds(0.5f);
        Assert.True(new Vector3(-4, 1, 0) == sphere.transform.position);
        Assert.False(pointGos[1].GetComponent<Collider>().enabled);
        Assert.True(pointGos[0].GetComponent<Collider>().enabled);

        for (int i = 0; i < 14; i++) Step(pointGos[i]);
        Assert.True(pointGos[13].transform.position == sphere.transform.position);
        Engine.Seconds(2);
        Assert.True(Finished);
        Assert.False(board.GetComponent<Animator>().GetBool("Front"));
        Assert.Empty(Debug.errors);
    }

    // Marble board (TerenController, BallAccelerometer, OnTriggerEnterEvent holes): the marble appears a
    // second after the board opens; a wrong hole or rolling off respawns it, the goal finishes the level.
    // The marble's rolling is physics (AddForce): here the test puts it where it would roll.
    [Fact]
    public void Job35_MarbleBoard_GoalFinishes_WrongHoleAndFallRespawn()
    {
        BuildRoom();
        var board = Child("board", Child("x", root.transform, Vector3.zero).transform, Vector3.zero); Add<Animator>(board).SetBool("Front", true);
        var mini = Obj("mini igrica", board.transform); var teren = Add<TerenController>(mini);
        var ball = Obj("Loptica"); ball.transform.position = new Vector3(0, 1, 0);
        Box<SphereCollider>(ball, false).radius = 0.2f; Add<Rigidbody>(ball); Add<BallAccelerometer>(ball).speed = 5;
        Engine.Prefab(ball); teren.ballPrefab = ball;
        var goalShown = Obj("goalShown", root.transform); teren.onGoal.AddPersistentListener(goalShown, "SetActive", true);
        void Hole(string n, Vector3 at, string method)
        {
            var h = Child(n, mini.transform, at); Box<BoxCollider>(h).size = new Vector3(0.3f, 0.3f, 1);
            var e = Add<OnTriggerEnterEvent>(h); e.otherName = "LopticaClone"; e.onOtherEnter.AddPersistentListener(teren, method);
        }
        Hole("hole", new Vector3(-2, 2, 0), "RestartMiniGame"); Hole("goal", new Vector3(2, 2, 0), "Gol");
        Open(); mini.SetActive(true);
        GameObject Marble() { var t = mini.transform.Find("LopticaClone"); return t == null ? null : t.gameObject; }
        Engine.Seconds(0.5f);
        Assert.Null(Marble());
        Engine.Seconds(0.6f);
        var m1 = Marble(); Assert.NotNull(m1);

        m1.transform.position = new Vector3(-2, 2, 0); Engine.Frames(2);   // into a wrong hole
        Assert.True(Playing(SoundsController.SOUND_IDS.MARBLE_IN_THE_HOLE));
        Assert.True(m1 == null);
        var m2 = Marble(); Assert.True(new Vector3(0, 1, 0) == m2.transform.position);
        m2.transform.localPosition = new Vector3(0, -0.5f, 0); Engine.Frames(2);   // off the board
        Assert.True(m2 == null);
        var m3 = Marble(); Assert.NotNull(m3);
        Assert.Single(mini.GetComponentsInChildren<BallAccelerometer>());

        m3.transform.position = new Vector3(2, 2, 0); Engine.Frames(2);    // into the goal
        Assert.True(goalShown.activeSelf);
        Engine.Seconds(1.5f);
        Assert.True(Finished);
        Assert.False(board.GetComponent<Animator>().GetBool("Front"));
        Engine.Seconds(1);
        Assert.False(mini.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // Balance bar (PointBallEnter, Accelerometer): the bar fills while the ball stays in the middle zone
    // and drains fast once it leaves the red bounds; a full bar stops the ball and finishes the level.
    // Tilting the ball is physics (AddForce): the test puts the ball where the tilt would take it.
    [Fact]
    public void Job35_BalanceBar_FullInZoneFinishes_OutsideDrains()
    {
        BuildRoom();
        var game = Child("game", root.transform, Vector3.zero);
        var ball = Child("ball", game.transform, Vector3.zero); Add<Rigidbody2D>(ball); var acc = Add<Accelerometer>(ball); acc.speed = 3;
        var mask = Child("mask", game.transform, new Vector3(5, 0, 0));
        var pb = Add<PointBallEnter>(game); pb.ball = ball; pb.progressBarMask = mask; pb.progressFullPosition = 2; pb.progressFullTime = 2;
        pb.leftLocalX = -1; pb.rightLocalX = 1; pb.leftRedLocalX = -2; pb.rightRedLocalX = 2;
        pb.onFullProgress.AddPersistentListener(level, "FinishLevel");
        Open();
        Engine.Seconds(1);
        Assert.InRange(mask.transform.localPosition.y, 0.9f, 1.1f);
        Assert.True(Playing(SoundsController.SOUND_IDS.PROGRES_BAR));
        ball.transform.localPosition = new Vector3(3, 0, 0); Engine.Seconds(0.1f);   // past the red bound
        Assert.InRange(mask.transform.localPosition.y, 0.4f, 0.6f);
        Assert.False(Playing(SoundsController.SOUND_IDS.PROGRES_BAR));
        ball.transform.localPosition = Vector3.zero; Engine.Seconds(1.2f);
        Assert.False(Finished);
        Engine.Seconds(0.5f);
        Assert.True(Finished);
        Assert.False(acc.enabled);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX, ball.GetComponent<Rigidbody2D>().constraints);
        Assert.Empty(Debug.errors);
    }

    // Tilt maze (MoveMove): the ball is rolled by tilt (AddForce: physics, not simulated); when it reaches
    // the exit trigger the maze closes and the level finishes.
    [Fact]
    public void Job35_TiltMaze_BallAtExit_ClosesMazeAndFinishes()
    {
        BuildRoom();
        var maze = Child("maze", Child("y", root.transform, Vector3.zero).transform, Vector3.zero); var mini = Add<MiniGameContrloller>(maze);
        Add<Animator>(maze).SetBool("Front", true); mini.onClose.AddPersistentListener(Add<SetAnimationBool>(maze), "setBoolFalse", "Front");
        var inner = Child("walls", Child("board", maze.transform, Vector3.zero).transform, Vector3.zero);
        var ball = Child("ball", inner.transform, new Vector3(-3, 0, 0)); Box<SphereCollider>(ball, false).radius = 0.2f;
        var rb = Add<Rigidbody>(ball); var mm = Add<MoveMove>(ball); mm.speed = 10; mm.maxForce = 5;
        var exit = Child("exit", inner.transform, new Vector3(3, 0, 0)); Box<BoxCollider>(exit).size = new Vector3(0.5f, 0.5f, 1);
        var e = Add<OnTriggerEnterEvent>(exit); e.otherName = "ball"; e.onOtherEnter.AddPersistentListener(mm, "Finish");
        Open();
        ball.transform.position = exit.transform.position; Engine.Frames(2);
        Assert.True(rb.isKinematic);
        Engine.Seconds(1.4f);
        Assert.False(maze.GetComponent<Animator>().GetBool("Front"));
        Assert.False(Finished);
        Engine.Seconds(0.5f);
        Assert.True(Finished);
        Assert.Empty(Debug.errors);
    }
    // Step ring (BilogyLvl3_ballMove, BiologyLvl3_Point): each tap slides the ball to the next point if
    // it is free. The slide must end when the lerp factor reaches 1 (x alone may never match exactly),
    // else the next step jumps without sliding.
    [Fact]
    public void Job35_StepRing_EachTapSlidesToTheNextFreePoint_TakenPointBlocks()
    {
        BuildRoom();
        var ring = Child("ring", root.transform, new Vector3(0.3f, 0.1f, 0)); ring.transform.localScale = new Vector3(0.7f, 0.7f, 1);
        var pts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            float a = i * Mathf.PI / 2 + 0.3f;
            pts[i] = Child("p" + i, ring.transform, Vector3.zero); pts[i].transform.localPosition = new Vector3(1.37f * Mathf.Cos(a), 1.37f * Mathf.Sin(a), 0);
            Add<BiologyLvl3_Point>(pts[i]).previousAndNextPointsID = new int[2];
        }
        BiologyLvl3_Point P(int i) { return pts[i].GetComponent<BiologyLvl3_Point>(); }
        P(0).taken = P(2).taken = true;                                  // the ball on 0, another on 2
        var ball = Child("ball", ring.transform, pts[0].transform.position); Box<SphereCollider>(ball, false).radius = 0.3f;
        var m = Add<BilogyLvl3_ballMove>(ball); m.points = pts;
        Add<ObjectClickEvents>(ball).onClick.AddPersistentListener(m, "MoveToNextPoint");
        Open();

        Tap(ball); Engine.Seconds(0.5f);
        Assert.True(ball.transform.position == pts[1].transform.position);
        Assert.False(P(0).taken); Assert.True(P(1).taken);
        Tap(ball); Engine.Seconds(0.5f);                                 // 2 is taken: no move
        Assert.True(ball.transform.position == pts[1].transform.position);
        P(2).taken = false;
        Tap(ball); Engine.Frames(3);
        Assert.InRange(Vector3.Distance(ball.transform.position, pts[1].transform.position), 0.1f, 1f);   // still sliding
        Engine.Seconds(0.5f);
        Assert.True(ball.transform.position == pts[2].transform.position);
        Assert.Empty(Debug.errors);
    }
}
