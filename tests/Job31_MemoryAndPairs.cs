/*
 * Each test builds one pairs or memory puzzle in a level room: a LevelController singleton, a
 * sound bank, a main camera with the tap dispatcher, and a Level that counts onFinishLevel calls
 * in finished. The PairsRoom constructor builds this room before each test body, and it resets the
 * statics that would otherwise carry over from earlier tests. Tests wire tappable objects with
 * Tappable and tap them through the camera's screen projection. They advance engine time and then
 * check animator states, collider flags, playing sounds and the finished count.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// A level room as the game's scene holds it: the tap dispatcher (TouchController on the main camera),
// the sound bank (every SOUND_IDS in enum order) and a Level whose FinishLevel the puzzles call.
public abstract class PairsRoom : World
{
    protected Camera cam; protected SoundsController snd; protected Level level; protected int finished;
    protected PairsRoom()
    {
        // The singleton is assigned straight away so that puzzle components created later can
        // reach it.
        var lc = Add<LevelController>(Obj("LevelController")); lc.LevelUIDialogs = Obj("Dialogs"); LevelController.instance = lc;
        // These values are static and outlive a single test, so each room sets them back to a
        // neutral start.
        HintWithAssets.instance = null; HintWithAssets.hintPlaying = -1; TouchController.interactable = true;
        snd = Sounds();
        // The camera sits at z = -10 and looks at the z = 0 plane, where every tappable is placed;
        // Tap projects through it.
        var cg = Obj("Camera"); cg.tag = "MainCamera"; cam = Add<Camera>(cg); cg.transform.position = new Vector3(0, 0, -10);
        Add<TouchController>(cg); cg.SetActive(true);
        // The Level component is disabled, so only its events and statics take part; door state is
        // a static and is reset here.
        var lg = Obj("Level"); level = Add<Level>(lg); level.enabled = false; level.id = 500; Level.doorOpened = false;
        // Each finish adds one to finished, which lets tests tell one finish from two.
        level.onFinishLevel = new UnityEvent(); level.onFinishLevel.AddListener(() => finished++); lg.SetActive(true);
    }
    /// <summary>
    /// The sound is looked up by its enum value used as an index.
    /// </summary>
    protected bool Playing(SoundsController.SOUND_IDS id) { return snd.GameSounds[(int)id].Clip.isPlaying; }
    // A scene object the player taps: a collider and ObjectClickEvents.onClick wired to target.method.
    protected static GameObject Tappable(string name, Transform parent, Vector3 pos, UnityEngine.Object target, string method)
    {
        var go = Obj(name, parent); go.transform.position = pos; Add<BoxCollider>(go);
        var ev = Add<ObjectClickEvents>(go);
        // Each event is created fresh, so wiring a listener never meets a missing event.
        ev.onPressedEvent = new UnityEvent(); ev.onRelesedEvent = new UnityEvent(); ev.onDrag = new UnityEvent(); ev.onClick = new UnityEvent();
        // With a null target nothing is wired, and the caller adds its own listener afterwards.
        if (target != null) ev.onClick.AddPersistentListener(target, method);
        return go;
    }
    protected void Tap(GameObject go) { Click(cam.WorldToScreenPoint(go.transform.position)); }
    /// <summary>
    /// Only layer 0 of the Animator is checked, and the object must have an Animator.
    /// </summary>
    protected static bool Shows(GameObject go, string state) { return go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
}

public class Job31_MemoryAndPairs : PairsRoom
{
    // Level > Room > Board(Animator, Blocks) > Row > 16 cubes, pairs "Pi a"/"Pi b" naming each other in match1.
    (Blocks, GameObject[]) Board()
    {
        var room = Obj("Room", level.transform); var board = Obj("Board", room.transform); Add<Animator>(board);
        var blocks = Add<Blocks>(board); var row = Obj("Row", board.transform);
        var cubes = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            // The name is "P" + pair number + a/b, and match1 names the partner: i = 5 gives "P2b"
            // matching "P2a". Positions fill a 4 × 4 grid with x and y in -3, -1, 1, 3.
            var c = Tappable("P" + i / 2 + (i % 2 == 0 ? "a" : "b"), row.transform, new Vector3(i % 4 * 2 - 3, i / 4 * 2 - 3, 0), null, "MemoryGame");
            c.tag = "MemoryGameCube"; Add<Animator>(c);
            var m = Add<MemoryGameCube1>(c); m.pic = Obj("pic", c.transform);
            m.match1 = "P" + i / 2 + (i % 2 == 0 ? "b" : "a"); m.match2 = m.match3 = m.locked = "";   // serialized strings are "" in a scene
            c.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(c.GetComponent<MemoryGameCube1>(), "MemoryGame");
            c.SetActive(true); cubes[i] = c;
        }
        room.SetActive(true); board.SetActive(true); row.SetActive(true);
        // One frame lets the cubes start before EnableButtons is called.
        Engine.Frame();
        blocks.EnableButtons();
        return (blocks, cubes);
    }

    [Fact]
    public void Job31_MemoryBoard_PreviewThenEightPairsFinishTheLevel_AgainOnReplay()
    {
        var (blocks, cubes) = Board();
        // Cubes 0 and 2 are P0a and P1a, which do not match.
        Tap(cubes[0]); Tap(cubes[2]);                     // a wrong pair stays open...
        Tap(cubes[4]);                                    // ...until a third cube flips it back
        Assert.True(Shows(cubes[0], "MemoryGameCubeBack") && Shows(cubes[2], "MemoryGameCubeBack") && Shows(cubes[4], "MemoryGameCube"));
        // Cubes 4 and 5 form pair 2.
        Tap(cubes[5]);                                    // pair 2 matched and locked
        Assert.Equal("locked", cubes[5].GetComponent<MemoryGameCube1>().locked);

        blocks.ShowAndHide();                             // preview: unmatched cubes flip for 2 s, then back
        Engine.Seconds(0.3f);
        Assert.False(cubes[0].GetComponent<Collider>().enabled);
        Engine.Seconds(1f);
        Assert.True(Shows(cubes[0], "MemoryGameCube") && Shows(cubes[1], "MemoryGameCube"));
        Engine.Seconds(2f);
        Assert.True(Shows(cubes[0], "MemoryGameCubeBack") && Shows(cubes[4], "MemoryGameCube"));
        Assert.True(cubes[0].GetComponent<Collider>().enabled);

        // Tapping i + 1 and then i matches the seven pairs other than pair 2; with pair 2 that
        // makes eight, and the level finishes once.
        foreach (int i in new[] { 0, 2, 6, 8, 10, 12, 14 }) { Tap(cubes[i + 1]); Tap(cubes[i]); }
        Assert.Equal(1, finished);
        // The cube's grandparent is the board, which should be in its toBack state.
        Assert.True(Shows(cubes[0].transform.parent.parent.gameObject, "toBack"));

        // The level played again: a fresh board must again take all eight pairs.
        level.transform.GetChild(0).gameObject.SetActive(false); Level.doorOpened = false;
        (_, cubes) = Board();
        // Seven pairs on the new board must not finish again; only the eighth raises finished to
        // 2.
        for (int i = 0; i < 14; i += 2) { Tap(cubes[i]); Tap(cubes[i + 1]); }
        Assert.Equal(1, finished);
        Tap(cubes[14]); Tap(cubes[15]);
        Assert.Equal(2, finished);
    }

    [Fact]
    public void Job31_HistoryBoard_AMistakeTurnsOnlyTheWrongPairBack_AndTheBoardStillFinishes()
    {
        var room = Obj("Room", level.transform); var board = Obj("Board", room.transform); Add<Animator>(board);
        var row = Obj("Row", board.transform); var bl = Add<BlocksIstorija>(board);
        bl.onAllRotate = new UnityEvent(); bl.background = Add<BoxCollider>(Obj("Bg", room.transform)); bl.background.center = new Vector3(0, 0, 50);
        var cubes = new MemoryGameCubeIstorija[16];
        for (int i = 0; i < 16; i++)
        {
            // Both cubes of a pair share one name, "Pair" + i / 2.
            var c = Tappable("Pair" + i / 2, row.transform, new Vector3(i % 4 * 2 - 3, i / 4 * 2 - 3, 0), null, null);
            c.tag = "MemoryGameCube"; Add<Animator>(c); Obj("pic", c.transform);
            cubes[i] = Add<MemoryGameCubeIstorija>(c); cubes[i].locked = "";
            c.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(cubes[i], "MemoryGame");
        }
        foreach (var m in cubes)
        {
            // Every cube sees the full list of cube colliders.
            m.bl = bl; m.background = bl.background; m.tabla = Add<BoxCollider>(board); m.bc = cubes.Select(x => x.GetComponent<BoxCollider>()).ToArray();
            m.gameObject.SetActive(true);
        }
        room.SetActive(true); board.SetActive(true); row.SetActive(true); bl.background.gameObject.SetActive(true);
        Engine.Frame();
        // The first tap on the board starts the preview, and the wait of 4.5 s outlasts it.
        Tap(cubes[0].gameObject);                        // the first tap shows the board
        Assert.True(Shows(cubes[5].gameObject, "MemoryGameCube"));
        Engine.Seconds(4.5f);
        Tap(cubes[0].gameObject); Tap(cubes[1].gameObject);   // pair 0 matched
        Tap(cubes[2].gameObject); Tap(cubes[4].gameObject);   // a mistake
        Engine.Frame();
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Engine.Seconds(3f);
        // After the mistake only cube 2's wrong pair turns back, while matched pair 0 stays shown.
        Assert.True(Shows(cubes[2].gameObject, "MemoryGameCubeBack") && Shows(cubes[0].gameObject, "MemoryGameCube"));
        Tap(cubes[2].gameObject); Engine.Seconds(4.5f);       // rotated was cleared: this tap shows the board again
        // Pairs 1 to 7 are tapped in order, so with pair 0 all eight are matched.
        for (int i = 2; i < 16; i += 2) { Tap(cubes[i].gameObject); Tap(cubes[i + 1].gameObject); }
        Engine.Seconds(3f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Job31_BirdSequence_PlaysEachBirdsOwnSound_ThenFreesTheBirds()
    {
        var go = Obj("Radio"); Add<BoxCollider>(go); var z = Add<MemoryZvuk>(go); z.delay = 1; z.Particle = Obj("Particle");
        // The owl collider is the bird the test watches; it is off while the sequence plays and on
        // again afterwards.
        z.birds = new[] { Add<BoxCollider>(Obj("Owl")) }; go.SetActive(true);
        z.Play();
        Engine.Seconds(3.5f);                              // the fourth bird: the owl
        Assert.True(Playing(SoundsController.SOUND_IDS.OWL));
        Engine.Seconds(1f);                                // the fifth: the parrot
        Assert.True(Playing(SoundsController.SOUND_IDS.PARROT) && !Playing(SoundsController.SOUND_IDS.OWL));
        Assert.False(z.birds[0].enabled);
        Engine.Seconds(8f);
        Assert.True(z.birds[0].enabled && go.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Job31_DelayedTiles_AMistakeTurnsTheMatchedPairsBack_EightPairsThenFinish()
    {
        // The background's collider is centred at z = 50, far behind the tiles, and is checked to
        // be off while taps are blocked.
        var bg = Obj("Background"); Add<BoxCollider>(bg).center = new Vector3(0, 0, 50); Add<BackgroundController>(bg).enabled = false; bg.SetActive(true);
        var room = Obj("Room", level.transform); var board = Obj("Board", room.transform); Add<Animator>(board); var row = Obj("Row", board.transform);
        var t = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            t[i] = Tappable("T" + i / 2 + (i % 2 == 0 ? "a" : "b"), row.transform, new Vector3(i % 4 * 2 - 3, i / 4 * 2 - 3, 0), null, null);
            // A disabled SpriteRenderer means the tile is face down, and Up reads exactly that
            // flag.
            Add<SpriteRenderer>(t[i]).enabled = false; var m = Add<MemoryGameDelay>(t[i]); m.match1 = "T" + i / 2 + (i % 2 == 0 ? "b" : "a");
            t[i].GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(m, "MemoryGame"); t[i].SetActive(true);
        }
        room.SetActive(true); board.SetActive(true); row.SetActive(true); Engine.Frame();
        bool Up(int i) => t[i].GetComponent<SpriteRenderer>().enabled;
        Tap(t[0]); Tap(t[0]); Assert.False(Up(0));            // the same tile twice: face down again
        Tap(t[0]); Tap(t[1]); Assert.True(Up(0) && Up(1));     // a pair stays up
        // Tiles 2 and 4 are T1a and T2a, a wrong pair; the test expects taps to be blocked at once
        // and every tile, including matched pair 0, to turn back after the wait.
        Tap(t[2]); Tap(t[4]);                                  // a mistake: taps blocked, then all face down
        Assert.False(t[6].GetComponent<BoxCollider>().enabled || bg.GetComponent<BoxCollider>().enabled);
        Engine.Seconds(1.2f);
        Assert.True(!Up(0) && !Up(1) && !Up(2) && !Up(4) && t[6].GetComponent<BoxCollider>().enabled);
        for (int i = 0; i < 16; i += 2) { Tap(t[i]); Tap(t[i + 1]); }
        // Finishing waits for a timer: no finish straight after the eighth pair, and one after 1.5
        // s.
        Assert.Equal(0, finished);
        Engine.Seconds(1.5f);
        Assert.Equal(1, finished); Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }

    [Fact]
    public void Job31_PicturePairs_AMistakeResetsEveryPiece_AllPairsRaiseAllCorrect()
    {
        var h = Add<HintWithAssets>(Obj("Hint")); h.enabled = false; h.gameObject.SetActive(true); HintWithAssets.useHintBtn = Add<UnityEngine.UI.Button>(Obj("hintBtn"));
        // Seven hint slots cover the IDstep values 0 to 5 given below.
        h.stepsDone = new bool[7]; h.stepsHint = new int[7]; h.stepObject = new GameObject[7]; h.steps = new UnityEvent[7];
        var sel = Add<SelectionController>(Obj("Pairs", level.transform)); sel.numOfPairs = 3; int all = 0; sel.onAllCorrect.AddListener(() => all++);
        var row = Obj("Row", sel.transform);
        var p = new MatchPair[6];
        for (int i = 0; i < 6; i++)
        {
            var go = Tappable("Pic" + i, row.transform, new Vector3(i * 2 - 5, 0, 0), null, null); go.tag = "pair";
            Add<SpriteRenderer>(go); p[i] = Add<MatchPair>(go); p[i].IDstep = i;
            go.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(p[i], "Select"); go.SetActive(true);
        }
        // i ^ 1 pairs each piece with its neighbour: 0↔1, 2↔3 and 4↔5.
        for (int i = 0; i < 6; i++) p[i].matchPairObject = p[i ^ 1].gameObject;
        sel.gameObject.SetActive(true); row.SetActive(true); Engine.Frame();
        Tap(p[0].gameObject); Tap(p[1].gameObject);             // pair 0 matched: both switched off
        Assert.False(p[0].GetComponent<BoxCollider>().enabled || p[1].GetComponent<BoxCollider>().enabled);
        // Piece 0 is already matched and switched off, so piece 2 stays the first selection.
        Tap(p[2].gameObject); Tap(p[0].gameObject);             // a switched-off piece cannot be picked
        Assert.Equal(p[2].gameObject, sel.firstSelected);
        Tap(p[2].gameObject); Assert.Null(sel.firstSelected); // picked again: deselected
        // Pieces 2 and 4 do not match; the test expects every collider back on, the pair count at
        // 0, no selection, and piece 2's colour white again.
        Tap(p[2].gameObject); Tap(p[4].gameObject);             // a wrong pair: every piece back, the count restarts
        Engine.Frame(); Assert.True(Playing(SoundsController.SOUND_IDS.PLOCICE_GRESKA_RESTART));
        Assert.True(p.All(x => x.GetComponent<BoxCollider>().enabled) && sel.connectedPairs == 0 && sel.firstSelected == null);
        Assert.Equal(Color.white, p[2].GetComponent<SpriteRenderer>().color);
        // All three pairs are matched, so onAllCorrect fires once and the achievement sound
        // follows within 0.5 s.
        for (int i = 0; i < 6; i += 2) { Tap(p[i + 1].gameObject); Tap(p[i].gameObject); }
        Assert.Equal(1, all); Engine.Seconds(0.5f); Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Empty(Debug.errors);
    }
}
