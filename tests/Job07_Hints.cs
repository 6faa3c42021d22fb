/*
 * Tests of the hint flow. HintedRoom builds a room with a help screen, a drawer registered as a
 * mini-game, a second collider, a pointer animation and a HintWithAssets object that parents both
 * colliders. Step 0 of that hint places the pointer on the drawer, and clicking the drawer marks
 * step 0 done and hides the pointer. The tests spend hints through UseHint and check several
 * things: that colliders are disabled and restored, that a sphere-path puzzle undoes hint steps
 * after a wrong move, that crane drags mark steps 4 and 6, and that a book-shelf hint list can be
 * followed through its stored order. Each test sets "hintsLeft" in PlayerPrefs before hints are
 * spent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job07_Hints : World
{
    // A room with one hinted mini-game ("drawer") and a hint whose step 0 points at it.
    internal static HintWithAssets HintedRoom(out LevelController lc, out GameObject drawer, out PointerAnim pointer, int steps = 1)
    {
        lc = Job04_RoomAndTouch.Room(out var cam, out var bc);
        var help = Obj("help"); var hs = Add<HelpScreen>(help);
        hs.repeatHintObj = Obj("repeat"); hs.askUsObject = Obj("askUs");
        drawer = Obj("drawer"); drawer.transform.position = new Vector3(1, 0.5f, 8);
        Add<BoxCollider>(drawer);
        var ev = Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(drawer));
        bc.miniGames = new[] { drawer };
        var other = Obj("other"); other.transform.position = new Vector3(-2, 0, 8); Add<BoxCollider>(other);
        var pGo = Obj("pointer"); Add<SpriteRenderer>(pGo);
        pointer = Add<PointerAnim>(pGo); pointer.pressedSprite = new Sprite { name = "pressed" }; pointer.relesedSprite = new Sprite { name = "released" };
        var hGo = Obj("hints");
        // Reparenting with worldPositionStays keeps both positions. Tests later reach "other"
        // through hint.transform.Find, and the collider checks concern children of this object.
        drawer.transform.SetParent(hGo.transform, true); other.transform.SetParent(hGo.transform, true);
        var hint = Add<HintWithAssets>(hGo);
        hint.bc = bc;
        // All three per-step arrays are sized by steps, and stepsHint[i] = i gives each step its
        // own hint index until a test overrides it.
        hint.steps = new UnityEvent[steps]; hint.stepsHint = new int[steps]; hint.stepObject = new GameObject[steps];
        hint.repeatableHints = new bool[0]; hint.repeatableHintMiniGame = new GameObject[0];
        for (int i = 0; i < steps; i++) { hint.steps[i] = new UnityEvent(); hint.stepsHint[i] = i; }
        // Start and destination are both the drawer, so the pointer ends on the drawer's position,
        // which the first test asserts.
        hint.steps[0].AddPersistentListener(pointer, "SetStartTransform", drawer.transform);
        hint.steps[0].AddPersistentListener(pointer, "SetDestinationTransform", drawer.transform);
        hint.stepObject[0] = drawer;
        // Listeners run in order: step 0 is marked done first, and then the pointer object is
        // hidden.
        ev.onClick.AddPersistentListener(hint, "SetStepDone", 0);
        ev.onClick.AddPersistentListener(pGo, "SetActive", false);
        Level.instance.id = 7;
        // The one frame lets the activated objects start before the hint is used.
        drawer.SetActive(true); other.SetActive(true); pGo.SetActive(true); hGo.SetActive(true); Engine.Frame();
        return hint;
    }

    [Fact]
    public void Job07_Hints_UseHintSpendsOneShowsPointerAndTheTapFinishesTheStep()
    {
        var hint = HintedRoom(out var lc, out var drawer, out var pointer);
        PlayerPrefs.SetInt("hintsLeft", 3);
        var hintBtn = lc.useHintBtn.gameObject;
        lc.useHintBtn.onClick = new Button.ButtonClickedEvent();
        // UseHint gets a null GameObject argument here, just as the other tests call UseHint(null)
        // directly.
        lc.useHintBtn.onClick.AddPersistentListener(lc, "UseHint", (GameObject)null);
        hintBtn.SetActive(true);

        Press(hintBtn);
        Engine.Seconds(1);
        // Pressing the button spent one hint: 3 becomes 2.
        Assert.Equal(2, PlayerPrefs.GetInt("hintsLeft"));
        Assert.True(pointer.gameObject.activeSelf);
        Assert.Equal(drawer.transform.position, pointer.transform.position);
        Assert.False(hint.transform.Find("other").GetComponent<Collider>().enabled); // only the hinted object answers
        // Waits until the pointer's renderer shows pressedSprite, or fails once the limit of 3
        // passes.
        Assert.True(Engine.RunUntil(() => pointer.GetComponent<SpriteRenderer>().sprite == pointer.pressedSprite, 3)); // the pointer presses

        var cam = Camera.main;
        Click(cam.WorldToScreenPoint(drawer.transform.position));
        Engine.Frame();
        Assert.True(hint.stepsDone[0]);
        Assert.True(hint.allDone);
        Assert.False(pointer.gameObject.activeSelf);
        Assert.True(hint.transform.Find("other").GetComponent<Collider>().enabled);
        // The count is still 2 after the tap, so finishing the step did not spend a second hint.
        Assert.Equal(2, PlayerPrefs.GetInt("hintsLeft"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Hints_ACollider2DTheHintOnceRestoredStaysOffOnceThePuzzleTurnsItOff()
    {
        // Two steps keep the hint unfinished after step 0, so restoring colliders after one step
        // can be told apart from the final completion.
        var hint = HintedRoom(out var lc, out var drawer, out var pointer, steps: 2);
        var piece = Obj("piece2D", hint.transform); var col = Add<BoxCollider2D>(piece); piece.SetActive(true);
        PlayerPrefs.SetInt("hintsLeft", 3);
        // Half a second after the hint is used, the 2D collider under the hint object is expected
        // to be off.
        lc.UseHint(null); Engine.Seconds(0.5f);
        Assert.False(col.enabled);
        hint.SetStepDone(0); Engine.Frame();
        Assert.True(col.enabled);
        col.enabled = false;            // the puzzle is solved: its piece no longer answers
        // This completes the last step, and the collider that the puzzle turned off must stay off
        // rather than be restored.
        hint.SetStepDone(1); Engine.Frame();
        Assert.True(hint.allDone);
        Assert.False(col.enabled);
    }

    /// <summary>
    /// The y - 2 offset puts a point placed at y = 0 on the sphere's height of -2. For example, p1
    /// at (1.5, 0) lands at (1.5, -2, 8).
    /// </summary>
    static MoveSphere1 Point(string name, Transform path, float x, float y)
    {
        var go = Obj(name, path); go.transform.position = new Vector3(x, y - 2, 8); Add<SphereCollider>(go);
        var p = Add<MoveSphere1>(go); p.onMove = new UnityEvent(); p.onMistake = new UnityEvent(); p.speed = 5;
        return p;
    }

    [Fact]
    public void Hints_SpherePath_ARightDragMovesOnAWrongOneResetsAndMarksTheHintSteps()
    {
        var hint = HintedRoom(out var lc, out _, out _, steps: 4);
        // Steps 2 and 3 share hint index 2.
        hint.stepsHint = new[] { 0, 1, 2, 2 };
        var sc = Sounds();
        var path = Obj("path");
        var sphere = Obj("sphere", path.transform); sphere.transform.position = new Vector3(0, -2, 8);
        Add<SphereCollider>(sphere); var ball = Add<MoveBall>(sphere);
        var ev = Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(sphere));
        ev.onPressedEvent.AddPersistentListener(ball, "OnPress"); ev.onDrag.AddPersistentListener(ball, "OnDrag");
        MoveSphere1 p0 = Point("p0", path.transform, 0, 0), p1 = Point("p1", path.transform, 1.5f, 0),
            p2 = Point("p2", path.transform, 1.5f, 1.5f), wrong = Point("wrong", path.transform, -1.5f, 0);
        var all = new[] { p0, p1, p2, wrong };
        // Every point shares the sphere, the start p0 and the route p1 then p2. Each point gets
        // eight empty mistake slots, indexed by direction as the comments below show.
        foreach (var p in all) { p.sphere = sphere; p.startPoint = p0.gameObject; p.points = new[] { p1.gameObject, p2.gameObject }; p.pointsMistake = new GameObject[8]; }
        p0.pointsMistake[2] = p1.gameObject; p0.pointsMistake[6] = wrong.gameObject;   // right, left
        p1.pointsMistake[0] = p2.gameObject;                                            // up
        // Mistakes are counted from p0 and from the wrong point.
        int mistakes = 0; p0.onMistake.AddListener(() => mistakes++); wrong.onMistake.AddListener(() => mistakes++);
        path.SetActive(true); foreach (var p in all) p.gameObject.SetActive(true); sphere.SetActive(true);
        Engine.Frame();
        // Called on p0 before the first drag, just as it is called on p1 before the second drag.
        p0.MistakeActive();
        var cam = Camera.main;

        // Presses at the sphere's screen position, moves by the given screen offset within one
        // frame, then releases.
        void DragSphere(Vector3 by)
        {
            var at = cam.WorldToScreenPoint(sphere.transform.position);
            Input.mousePosition = at; Input.SetMouseButton(0, true); Engine.Frame();
            Input.mousePosition = at + by; Engine.Frame();
            Input.SetMouseButton(0, false); Engine.Frame();
        }
        // A 100-pixel drag to the right should bring the sphere to p1 after one second.
        DragSphere(new Vector3(100, 0, 0));
        Engine.Seconds(1);
        Assert.Equal(p1.transform.position, sphere.transform.position);
        Assert.True(sc.GameSounds[(int)SoundsController.SOUND_IDS.MOVING_BALL_COMPAS].Clip.isPlaying);
        // ball.gore is expected to be p2, the next point on the route after p1.
        Assert.Same(p2.gameObject, ball.gore);

        // Steps 2 and 3 are set by hand so that the wrong drag can be seen clearing them while
        // step 0 stays set.
        hint.stepsDone[2] = hint.stepsDone[3] = true;
        // p1 gets the wrong point in direction slot 6 (left) and is set up with MistakeActive
        // before dragging left.
        p1.pointsMistake[6] = wrong.gameObject; p1.MistakeActive();
        DragSphere(new Vector3(-100, 0, 0));   // a wrong point: back to the start, the path's hint steps undone
        Engine.Seconds(1);
        Assert.Equal(p0.transform.position, sphere.transform.position);
        // Only one mistake is counted, even though both p0 and the wrong point carry a counting
        // listener.
        Assert.Equal(1, mistakes);
        Assert.Equal(new[] { true, false, false, false }, hint.stepsDone);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Hints_Crane_DraggingItOverThePalletAndLiftingTheHookMarkSteps4And6()
    {
        var hint = HintedRoom(out var lc, out _, out _, steps: 8);
        PlayerPrefs.SetInt("hintsLeft", 3);
        // With steps 0 to 3 done, the hint used below starts at step 4, as the assertion after it
        // checks.
        for (int i = 0; i < 4; i++) hint.SetStepDone(i);
        var rig = Obj("rig"); var crane = Obj("crane", rig.transform); var hook = Obj("hook", crane.transform);
        crane.transform.position = new Vector3(0, 0, 8); hook.transform.localPosition = new Vector3(0, -1, 0);
        var pointerDrag = Obj("pointerDrag");
        // The crane and the hook each carry their own DizalicaNew, and both share one pointerDrag
        // object.
        DizalicaNew c = Add<DizalicaNew>(crane), k = Add<DizalicaNew>(hook);
        c.pointerDrag = k.pointerDrag = pointerDrag; Add<Animator>(crane);
        Add<BoxCollider>(crane).size = new Vector3(1, 0.4f, 0.1f); Add<BoxCollider>(hook).size = new Vector3(0.4f, 0.4f, 0.1f);
        var ce = Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(crane)); ce.onPressedEvent.AddPersistentListener(c, "Press"); ce.onDrag.AddPersistentListener(c, "Drag");
        var he = Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(hook)); he.onPressedEvent.AddPersistentListener(k, "PressKuka"); he.onDrag.AddPersistentListener(k, "DragKuka");
        rig.SetActive(true); crane.SetActive(true); hook.SetActive(true); pointerDrag.SetActive(true);
        Engine.Seconds(1.5f);
        c.DestroyAnimator(); c.CheckWhereItComesFrom();
        lc.UseHint(null); Engine.Frame();
        Assert.Equal(4, HintWithAssets.currentStep);
        var cam = Camera.main;

        // Unlike DragSphere, this spreads the move over ten frames, each adding a tenth of the
        // offset.
        void Drag(GameObject o, Vector3 by)
        {
            var at = cam.WorldToScreenPoint(o.transform.position);
            Input.mousePosition = at; Input.SetMouseButton(0, true); Engine.Frame();
            for (int i = 1; i <= 10; i++) { Input.mousePosition = at + by * (i / 10f); Engine.Frame(); }
            Input.SetMouseButton(0, false); Engine.Frame();
        }
        // A 300-pixel drag to the right is expected to mark step 4, leave the crane at x 1.12 (to
        // three decimals) and hide the drag pointer.
        Drag(crane, new Vector3(300, 0, 0));
        Assert.True(hint.stepsDone[Hint.STEP_IDS.STEP_4]);
        Assert.Equal(1.12f, crane.transform.position.x, 3);
        Assert.False(pointerDrag.activeSelf);

        // Step 5 is marked by hand, and the hook hint is set up with the pointer shown again
        // before the hook is dragged 400 pixels up.
        hint.SetStepDone(Hint.STEP_IDS.STEP_5);
        k.SetKukaHint(); pointerDrag.SetActive(true);
        Drag(hook, new Vector3(0, 400, 0));
        Assert.True(hook.transform.position.y > 1f);
        Assert.True(hint.stepsDone[Hint.STEP_IDS.STEP_6]);
        Assert.False(pointerDrag.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // The book shelves (level 5_3) with their hint list: a hint points each move of the stored order in turn, a drop on
    // another shelf is refused while it waits, and following all 67 moves stacks the books on the middle shelf.
    [Fact]
    public void Hints_BookShelfHintList_PointsEveryMoveOfTheOrder_AndFollowingItSolvesTheShelves()
    {
        var lc = Job04_RoomAndTouch.Room(out var cam, out var bc); Sounds();
        var board = Obj("Board"); board.transform.position = new Vector3(0, 0, 8);
        var shelves = new Plocice5_3[3];
        // Shelf x positions follow s * 3 - 3, which gives -3, 0 and 3.
        for (int s = 0; s < 3; s++) { shelves[s] = Add<Plocice5_3>(Obj("Shelf" + s, board.transform)); shelves[s].positionXForLocalBooks = s * 3 - 3; }
        var pGo = Obj("pointer", board.transform); Add<SpriteRenderer>(pGo); var pointer = Add<PointerAnim>(pGo);
        var books = new GameObject[7]; var evs = new ObjectClickEvents[6];
        for (int v = 1; v <= 6; v++)                       // the level's layout: books 1 and 4, 2 and 5, 3 and 6 on shelves 1, 2, 3
        {
            // For example, book 4 gives shelf (4 - 1) % 3 = 0 and slot (4 - 1) / 3 = 1.
            int shelf = (v - 1) % 3, slot = (v - 1) / 3;
            var b = books[v] = Obj("Book" + v, board.transform); b.transform.localPosition = new Vector3(shelf * 3 - 3, Plocice5_3.positionsY[slot], 0);
            Add<BoxCollider>(b).size = new Vector3(1, 0.3f, 1); Add<SpriteRenderer>(b);
            var ev = evs[v - 1] = Add<ObjectClickEvents>(b);
            var k = Add<Book5_3>(b); k.velicina = v; k.ploca1 = shelves[0].gameObject; k.ploca2 = shelves[1].gameObject; k.ploca3 = shelves[2].gameObject;
            // Every book shares the evs array. The loop fills it as it goes, so all six entries
            // are set once the loop ends.
            k.currnetPloca = shelves[shelf].gameObject; shelves[shelf].positionsTaken[slot] = b; k.pointerMove = pointer; k.allBooksIEvents = evs;
            ev.onPressedEvent.AddPersistentListener(k, "Press"); ev.onDrag.AddPersistentListener(k, "Drag"); ev.onRelesedEvent.AddPersistentListener(k, "MouseUp");
        }
        var hl = Add<HintWihtAssetLIST>(Obj("HintList", board.transform));
        // The hint list starts from book 6, which is where the pointer is first expected to stand.
        hl.knjiga = books[6].GetComponent<Book5_3>(); hl.pointer = pointer; hl.bc = bc;
        hl.pointerClick = Add<OnEnableOnDisable>(Obj("click", board.transform)); hl.nextLevel = Obj("door").transform; hl.nextLevel.position = new Vector3(4, 2, 8);
        // Activates the board and every descendant, including inactive ones, before the single
        // start frame.
        foreach (var x in board.GetComponentsInChildren<Transform>(true)) x.gameObject.SetActive(true);
        Engine.Frame();
        PlayerPrefs.SetInt("hintsLeft", 3);
        // Presses the top book of shelf from and moves it to the point above shelf to at x = to *
        // 3 - 3, y = 1. After release it waits 0.2 seconds and reports whether the book left its
        // start position.
        bool Move(int from, int to)
        {
            var book = shelves[from].GetTopPosition(); var start = book.transform.position;
            Input.mousePosition = cam.WorldToScreenPoint(start); Input.SetMouseButton(0, true); Engine.Frame();
            Input.mousePosition = cam.WorldToScreenPoint(new Vector3(to * 3 - 3, 1, 8)); Engine.Frame();
            Input.SetMouseButton(0, false); Engine.Seconds(0.2f);
            return book.transform.position != start;
        }
        lc.UseHint(null); Engine.Seconds(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("hintsLeft"));
        Assert.True(pGo.activeSelf); Assert.Equal(books[6].transform.position, pointer.transform.position);
        Assert.False(Move(2, 1));                          // the hint waits for shelf 1
        // Reads the hint list's private move order through reflection.
        var order = (int[])typeof(HintWihtAssetLIST).GetField("redosledListnera", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(hl);
        // Each move m is a two-digit code: from = m / 10 - 1 and to = m % 10 - 1. So 31 moves the
        // top book of shelf index 2 to shelf index 0, and that move is played before the stored
        // order.
        foreach (int m in new[] { 31 }.Concat(order)) Assert.True(Move(m / 10 - 1, m % 10 - 1), "move " + m);
        Assert.Equal(67, HintWihtAssetLIST.currentStep);
        // The middle shelf, index 1, should have every slot filled.
        Assert.All(shelves[1].positionsTaken, b => Assert.NotNull(b));
        Assert.False(pGo.activeSelf);                      // the last step points at the door instead
        Assert.True(hl.pointerClick.gameObject.activeSelf); Assert.Equal(hl.nextLevel.position, hl.pointerClick.transform.position);
        Assert.Empty(Debug.errors);
    }
}
