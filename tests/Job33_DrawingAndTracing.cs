/*
 * Drives four drawing and tracing mini-games with simulated mouse input and frame steps. Each test
 * checks that a wrong stroke is rejected with the error sound, and that a correct one shows its
 * result, marks hint steps and finishes the level. Every test builds its scene in code, activates
 * it and runs a frame so components start before any input. Strokes are fed as a press on the
 * first point, one frame per further point, then a release. The Heard and Drag helpers serve the
 * later tests, while the first test uses Playing and its own local Stroke.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class Job33_DrawingAndTracing : PairsRoom
{
    [Fact]
    public void Job33_JoinTheDots_BothShapesInAnyOrder_ShowTheDrawings()
    {
        // The hint arrays are sized to 40 so the highest index checked below, 22, is in range.
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[40]; hint.stepsHint = new int[40]; hint.stepObject = new GameObject[40];
        var game = Obj("MiniGame", level.transform); Add<MiniGameContrloller>(game).onClose = new UnityEvent();
        for (int i = 0; i < 7; i++) game.GetComponent<MiniGameContrloller>().onClose.AddPersistentListener(game, "SetActive", true);
        var board = Obj("Board", game.transform); Add<Animator>(board); Add<SetAnimationBool>(board);
        var drawer = Obj("Drawer", board.transform); var d = Add<DrawObject>(drawer); Obj("Lines", drawer.transform).SetActive(true);
        d.lineRendererPrefab = Obj("Line"); Add<LineRenderer>(d.lineRendererPrefab);
        d.pointerDrag = Obj("pd"); d.pointerClick = Obj("pc");
        // Index 0 stays unused so dots[i] is the dot whose ID is i.
        var dots = new GameObject[7];
        for (int i = 1; i <= 6; i++)
        {
            // Dots form two rows of three: x = (i-1)%3*2-2 gives -2, 0, 2, and y is 1 for dots 1
            // to 3 and -2 for dots 4 to 6, so dot 5 lands at (0, -2, 0).
            dots[i] = Tappable("Dot" + i, drawer.transform, new Vector3((i - 1) % 3 * 2 - 2, i <= 3 ? 1 : -2, 0), null, null);
            var k = Add<KugliceInformatika>(dots[i]); k.ID = i;
            dots[i].GetComponent<ObjectClickEvents>().onPressedEvent.AddPersistentListener(k, "Press"); dots[i].SetActive(true);
        }
        // Each shape adds a finished-drawing entry with its line IDs and one hint step, and its
        // drawing starts inactive so the assertions can tell it was revealed.
        GameObject Shape(int[] lines, int step) { var s = Obj("Drawing"); Add<SpriteRenderer>(s); var f = Add<FadeInSpriteBetter>(s); f.onFadeIn = new UnityEvent(); f.onFadeOut = new UnityEvent(); s.SetActive(false);
            d.finishedDrawings.Add(new DrawObject.FinishedDrawings { finishedLines = lines.ToList(), steps = new[] { step }, finishedDrawing = s }); return s; }
        // The line IDs join two dot IDs, as the strokes below show: 12, 23 and 13 close the top
        // triangle traced 1-2-3-1, and 45, 56 and 46 the bottom one traced 4-5-6-4.
        var top = Shape(new[] { 12, 23, 13 }, 1); var bottom = Shape(new[] { 45, 56, 46 }, 2);
        game.SetActive(true); board.SetActive(true); drawer.SetActive(true);
        Engine.Frame();
        // After the release it waits 1.5 s so the game's response has played out before the
        // checks.
        void Stroke(params int[] path)
        {
            Input.mousePosition = cam.WorldToScreenPoint(dots[path[0]].transform.position); Input.SetMouseButton(0, true); Engine.Frame();
            foreach (int p in path.Skip(1)) { Input.mousePosition = cam.WorldToScreenPoint(dots[p].transform.position); Engine.Frame(); }
            Input.SetMouseButton(0, false); Engine.Frame(); Engine.Seconds(1.5f);
        }
        Stroke(1, 2, 5);                                   // a wrong stroke: error, lines wiped
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.Empty(d.lines);
        Stroke(4, 5, 6, 4);                                // the second shape drawn first
        // Finishing the bottom shape is expected to mark hint steps 2 and 22 together.
        Assert.True(bottom.activeSelf && hint.stepsDone[2] && hint.stepsDone[22]);
        Stroke(1, 2, 3, 1);
        // allFinished is expected to be true only now that both entries are drawn.
        Assert.True(top.activeSelf && hint.stepsDone[1] && d.allFinished);
        // The achievement sound and the board's Front flag are checked one second after the last
        // shape.
        Engine.Seconds(1f);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.False(board.GetComponent<Animator>().GetBool("Front"));
    }

    /// <summary>
    /// Reads whether the clip of the first GameSounds entry with this ID is playing; First throws
    /// if no entry has that ID.
    /// </summary>
    bool Heard(SoundsController.SOUND_IDS id) { return snd.GameSounds.First(x => x.SoundID == id).Clip.isPlaying; }
    /// <summary>
    /// Same press, one-frame-per-point, release sequence as the first test's Stroke, but on world
    /// points and with no wait afterwards.
    /// </summary>
    void Drag(Vector3[] path)
    {
        Input.mousePosition = cam.WorldToScreenPoint(path[0]); Input.SetMouseButton(0, true); Engine.Frame();
        foreach (var p in path.Skip(1)) { Input.mousePosition = cam.WorldToScreenPoint(p); Engine.Frame(); }
        Input.SetMouseButton(0, false); Engine.Frame();
    }

    [Fact]
    public void Job33_CrossOutline_TracingTheRingBackToItsStart_FinishesTheLevel()
    {
        cam.gameObject.name = "Main Camera";
        // currentStep is static, so it is reset to 0 here rather than carried over from another
        // test.
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint; HintWithAssets.currentStep = 0;
        hint.stepsDone = new bool[5]; hint.stepsHint = new int[5]; hint.stepObject = new GameObject[5];
        var grand = Obj("Computer", level.transform); Add<BoxCollider>(grand).enabled = false;
        var screen = Obj("Screen", grand.transform); var anim = Add<Animator>(screen); anim.SetBool("Front", true);
        var table = Obj("DrawingTable", screen.transform); Add<BoxCollider>(table).enabled = false;
        var d = Add<DrawLineCross>(Obj("Cross", level.transform)); d.DrawingTable = table; d.levelScript = level;
        d.background = Add<BoxCollider>(Obj("Background")); d.lineR = Add<LineRenderer>(Obj("Line"));
        d.redDot = new Sprite { name = "red" }; d.normalDot = new Sprite { name = "normal" }; d.innerDot = new Sprite(); d.outerDot = new Sprite();
        // The dot prefab carries a collider and a sprite renderer, and 25 copies of it are
        // expected under the drawing table once it is shown.
        d.dotPrefab = Obj("dot"); Add<BoxCollider>(d.dotPrefab); Add<SpriteRenderer>(d.dotPrefab); Engine.Prefab(d.dotPrefab);
        grand.SetActive(true); screen.SetActive(true); table.SetActive(true); d.gameObject.SetActive(true); Engine.Frame();
        d.ShowDrawingTable(); Engine.Seconds(1.2f);
        Assert.Equal(25, table.transform.childCount);
        // Looks dots up by their dot_ name, so the ring below is written as name suffixes.
        Vector3 Dot(string n) { return table.transform.Find("dot_" + n).position; }
        Drag(new[] { Dot("01"), Dot("12"), Dot("03") });   // an open stroke: error, path cleared
        Assert.True(Heard(SoundsController.SOUND_IDS.ERROR));
        // One second after the error the path is expected to be cleared, leaving the line renderer
        // disabled.
        Engine.Seconds(1f);
        Assert.False(d.lineR.enabled);
        // Twelve distinct dots with the first repeated at the end, so the stroke closes; reversing
        // it checks that direction does not matter.
        var ring = new[] { "01", "12", "03", "14", "23", "34", "43", "32", "41", "30", "21", "10", "01" };
        Drag(ring.Reverse().Select(Dot).ToArray());       // the whole ring, traced backwards
        Engine.Seconds(3f);
        Assert.Equal(1, finished);
        Assert.False(anim.GetBool("Front"));
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }

    [Fact]
    public void Job33_TraceShape_ATrailThroughEveryCheckpoint_ShowsThePictureAndZoomsOut()
    {
        var zoomer = Obj("LevelAnim"); zoomer.tag = "level"; var za = Add<Animator>(zoomer); zoomer.SetActive(true);
        // The board sits at z = 1 with a 10 by 10 collider, so every drag point below, all at z =
        // 1, lands on it.
        var board = Tappable("Board", level.transform, new Vector3(0, 0, 1), null, null); board.GetComponent<BoxCollider>().size = new Vector3(10, 10, 0.1f);
        var lines = Add<Lines>(board); lines.linePrefab = Obj("trail"); Add<MeshRenderer>(lines.linePrefab);
        // Each trail piece gets a 0.2 collider so it can reach the checkpoint triggers.
        Add<BoxCollider>(lines.linePrefab).size = Vector3.one * 0.2f; Engine.Prefab(lines.linePrefab);
        var ev = board.GetComponent<ObjectClickEvents>();
        ev.onPressedEvent.AddPersistentListener(lines, "OnPress"); ev.onDrag.AddPersistentListener(lines, "OnMove"); ev.onRelesedEvent.AddPersistentListener(lines, "OnRelese");
        var shape = Add<LineShape>(Obj("Shape", level.transform)); shape.pieces = 1; shape.slika = Obj("Picture");
        // Three trigger checkpoints at x = -2, 0 and 2 on y = 1, z = 0.99, just in front of the
        // board, each calling shape.Enter for an object matching otherName line.
        shape.colliders = Enumerable.Range(0, 3).Select(i => { var c = Obj("Check" + i, shape.transform); c.transform.position = new Vector3(i * 2 - 2, 1, 0.99f);
            Add<BoxCollider>(c).isTrigger = true; var o = Add<OnTriggerEnterEvent>(c); o.otherName = "line"; o.onOtherEnter.AddPersistentListener(shape, "Enter"); c.SetActive(true); return c; }).ToArray();
        board.SetActive(true); shape.gameObject.SetActive(true); Engine.Frame();
        // The drag runs from x = -3 to 2 along y = 1, passing the three checkpoints in order.
        Drag(new[] { new Vector3(-3, 1, 1), new Vector3(-2, 1, 1), new Vector3(-1, 1, 1), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(2, 1, 1) });
        Engine.Frames(2);
        Assert.True(shape.slika.activeSelf);
        Assert.False(shape.colliders[2].GetComponent<OnTriggerEnterEvent>().otherObj.activeSelf);   // the trail is hidden
        // The zoomOut flag is read from the animator on the object tagged level.
        Assert.True(za.GetBool("zoomOut")); Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job33_Chalk_CrossingAWrongItemResetsTheBoard_CrossingAllRightOnesFinishes()
    {
        cam.transform.position = Vector3.zero;                                  // the chalk reads its z as the depth from the camera
        // The chalk starts at (0, -3, 10), ten units in front of the camera.
        var chalk = Tappable("Kreda", level.transform, new Vector3(0, -3, 10), null, null); Add<SpriteRenderer>(chalk); Add<Animator>(chalk);
        var k = Add<Kreda>(chalk); k.lvl = level; k.anim = Add<Animator>(level.gameObject); k.anim.SetBool("Front", true);
        // oldPlace records the start so the chalk's return can be checked against it.
        k.oldPlace = Obj("ChalkPlace").transform; k.oldPlace.position = chalk.transform.position;
        k.tabla = Add<BoxCollider>(Obj("Tabla")); k.background = Add<BoxCollider>(Obj("Background"));
        // Board and background colliders are put at (50, 50, 10), well away from the chalk and
        // every item.
        k.tabla.transform.position = k.background.transform.position = new Vector3(50, 50, 10);
        var o = Add<OnTriggerEnterEvent>(chalk); o.otherName = "item";
        var ev = chalk.GetComponent<ObjectClickEvents>();
        ev.onPressedEvent.AddPersistentListener(k, "OnPress"); ev.onDrag.AddPersistentListener(k, "OnDrag"); ev.onRelesedEvent.AddPersistentListener(k, "Release");
        // Items stand at x = -3, 0 and 3 on y = 2; only items 0 and 2 get a sprite renderer and a
        // mask child, which is what sets them apart from item 1.
        var items = Enumerable.Range(0, 3).Select(i => { var it = Obj("item", level.transform); it.transform.position = new Vector3(i * 3 - 3, 2, 10);
            Add<BoxCollider>(it).isTrigger = true; Add<Animator>(it);
            if (i != 1) { Add<SpriteRenderer>(it); var m = Obj("mask", it.transform); Add<SpriteMask>(m); m.SetActive(true); }   // item 1 is not to be crossed
            it.SetActive(true); return it; }).ToArray();
        k.colliders = items.Select(x => x.GetComponent<BoxCollider>()).ToArray();
        chalk.SetActive(true); Engine.Frame();
        // Presses on the chalk and holds 8 frames, moves to the item offset by (0.8, -0.7) for 3
        // frames, then releases.
        void Stroke(GameObject item)
        {
            Input.mousePosition = cam.WorldToScreenPoint(chalk.transform.position); Input.SetMouseButton(0, true); Engine.Frames(8);
            Input.mousePosition = cam.WorldToScreenPoint(item.transform.position + new Vector3(0.8f, -0.7f, 0)); Engine.Frames(3);
            Input.SetMouseButton(0, false); Engine.Frames(2);
        }
        Stroke(items[0]);
        Assert.False(items[0].GetComponent<BoxCollider>().enabled);          // crossed
        Stroke(items[1]);                                                     // a wrong item
        Assert.True(Heard(SoundsController.SOUND_IDS.ERROR));
        Engine.Seconds(1.5f);
        Assert.True(items[0].GetComponent<BoxCollider>().enabled);           // the crossed one is open again
        Stroke(items[0]); Stroke(items[2]);
        // After the last right item the chalk is expected back on its start place.
        Assert.Equal(chalk.transform.position, k.oldPlace.position);
        Engine.Seconds(2.5f);
        Assert.Equal(1, finished);
        Assert.False(k.anim.GetBool("Front"));
        Assert.True(Heard(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }
}
