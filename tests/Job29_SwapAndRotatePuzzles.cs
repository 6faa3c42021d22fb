// Job 29: swap puzzle (Puzzle3_3). Two taps swap two pieces; each place's trigger reports its own
// piece; with every place filled the picture is shown assembled and the level finishes.
using System.Linq;
using UnityEngine;
using Xunit;

public class Job29_SwapAndRotatePuzzles : PuzzleWorld
{
    [Fact]
    public void Job29_SwapAndRotatePuzzles_WrongSwapLeavesItOpen_RightSwapsFinishLevel()
    {
        // Front's Animator bool Front starts true; the solved puzzle is expected to clear it.
        var room = Obj("Room", level.transform); var front = Obj("Front", room.transform); Add<Animator>(front).SetBool("Front", true);
        var pz = Obj("Puzzle", front.transform); var p = Add<Puzzle3_3>(pz);
        // The three arrays are sized to the piece count before the loops fill places and
        // colliders.
        p.places = new GameObject[3]; p.colliders = new BoxCollider[3]; p.oldPlaces = new Vector3[3];
        p.potrait = Add<BoxCollider>(front); p.potrait.enabled = false;   // off while the puzzle is in front
        p.background = Add<BoxCollider>(Obj("bg")); p.sastavljeno = Obj("assembled"); p.rastureno = Obj("scattered");
        var pieces = new GameObject[3];
        int[] startAt = { 1, 2, 0 };                      // piece i starts on place startAt[i]
        for (int i = 0; i < 3; i++)
        {
            // Places stand at x -2, 0 and 2, at z 0.6 behind the pieces. Place i's trigger waits
            // for a piece named P<i>, reports it on enter and reports its loss on exit.
            var place = Obj("Place" + i, pz.transform); place.transform.position = new Vector3(i * 2 - 2, 0, 0.6f);
            var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 0.2f);
            var ev = Add<OnTriggerEnterEvent>(place); ev.otherName = "P" + i;
            ev.onOtherEnter.AddPersistentListener(p, "onCorrectPosition"); ev.onOtherExit.AddPersistentListener(p, "onIncorrectPosition");
            p.places[i] = place; place.SetActive(true);
        }
        for (int i = 0; i < 3; i++)
        {
            // From startAt, P0 starts at x 0 (place 1), P1 at x 2 (place 2) and P2 at x -2 (place
            // 0), so no piece starts home.
            pieces[i] = Obj("P" + i, pz.transform); pieces[i].transform.position = new Vector3(startAt[i] * 2 - 2, 0, 0);
            // The `selected` child, GetChild(0), is the mark the first tap shows. Each piece's
            // collider goes into colliders[i].
            Add<SpriteRenderer>(pieces[i]); p.colliders[i] = Add<BoxCollider>(pieces[i]); Obj("selected", pieces[i].transform);
            // SelectPiece receives the piece itself; two selections in a row make a swap.
            Add<ObjectClickEvents>(pieces[i]).onClick.AddPersistentListener(p, "SelectPiece", pieces[i]);
            pieces[i].SetActive(true);
        }
        // Two frames let the triggers register the start layout before any tap.
        pz.SetActive(true); front.SetActive(true); room.SetActive(true); Engine.Frames(2);

        Tap(pieces[0]);
        Assert.True(pieces[0].transform.GetChild(0).gameObject.activeSelf);   // selected piece is marked
        Tap(pieces[2]);                                    // P0 home, P2 now on place 1: not done
        Assert.Equal(new Vector3(-2, 0, 0), pieces[0].transform.position);
        Engine.Seconds(2);
        Assert.False(p.sastavljeno.activeSelf);
        Assert.False(Level.doorOpened);

        // Swapping P2 (at x 0) with P1 (at x 2) puts P2 on place 2 and P1 on place 1, so every
        // place holds its own piece.
        Tap(pieces[2]); Tap(pieces[1]);
        // The assembled picture and the level finish are expected within two seconds.
        Engine.Seconds(2);
        Assert.True(p.sastavljeno.activeSelf);
        Assert.False(p.rastureno.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.True(Level.doorOpened);
        Assert.True(nextBtn.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // Level > Room > Front(Animator "Front") > puzzle object, as the level prefabs nest these puzzles.
    GameObject Front(out GameObject front)
    {
        // Room and Front are activated here. The returned puzzle object is activated by each
        // caller once its components are set.
        var room = Obj("Room", level.transform); front = Obj("Front", room.transform); Add<Animator>(front).SetBool("Front", true);
        room.SetActive(true); front.SetActive(true); return Obj("Puzzle", front.transform);
    }
    void Drag(GameObject g, Vector3 to)
    {
        // Unlike the stepped Drag of the jigsaw tests, this one presses, jumps straight to the
        // target, holds two frames and then releases.
        Input.mousePosition = cam.WorldToScreenPoint(g.transform.position); Input.SetMouseButton(0, true); Engine.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(to); Engine.Frames(2);
        Input.SetMouseButton(0, false); Engine.Frame();
    }

    [Fact]
    public void Job29_PuzzleBio_ADragAndTapSwapsPutTheIdsInOrder_FinishesLevel()
    {
        var pz = Front(out var front); var p = Add<PuzzleBio>(pz);
        // The collider on Front starts disabled. bc2 is a separate close object with its own
        // collider and click events.
        p.bc = Add<BoxCollider>(front); p.bc.enabled = false; p.bc2 = Obj("close"); Add<BoxCollider>(p.bc2); Add<ObjectClickEvents>(p.bc2);
        p.background = Add<BoxCollider>(Obj("bg")); p.positions = new Vector3[6]; p.pieces = new GameObject[6];
        int[] ids = { 0, 2, 4, 5, 3, 1 };                  // the ids RestartMiniGame gives the start layout
        for (int i = 0; i < 6; i++)
        {
            // Slots are 1.5 apart from x -3.75 to 3.75; the asserts read a piece's slot back
            // through its localPosition.
            p.positions[i] = new Vector3(i * 1.5f - 3.75f, 0, 0);
            var g = p.pieces[i] = Obj("P" + i, pz.transform); Add<BoxCollider>(g).isTrigger = true;
            // Each piece carries its id on Pulsing, a trigger BoxCollider, and a newDrag limited
            // to x -5..5, y -1..1.
            var pu = Add<Pulsing>(g); pu.currentPositionId = ids[i];
            var d = Add<newDrag>(g); d.selected = g; d.xMin = -5; d.xMax = 5; d.yMin = -1; d.yMax = 1;
            var ev = Add<ObjectClickEvents>(g);
            // Press and release reach both Pulsing and newDrag, in that order. A click goes only
            // to Pulsing and a drag only to newDrag.
            ev.onPressedEvent.AddPersistentListener(pu, "Pressed"); ev.onPressedEvent.AddPersistentListener(d, "Pressed");
            ev.onRelesedEvent.AddPersistentListener(pu, "Relesed"); ev.onRelesedEvent.AddPersistentListener(d, "Relese");
            ev.onClick.AddPersistentListener(pu, "Clicked"); ev.onDrag.AddPersistentListener(d, "draging");
            g.SetActive(true);
        }
        pz.SetActive(true); Engine.Frames(2);
        GameObject P(int i) => p.pieces[i];

        // Reading ids as the asserts do: P1 held id 2 and P5 held id 1. After the swap P1 sits at
        // positions[1] and P5 at positions[2], so the ids by piece read 0,1,4,5,3,2.
        Drag(P(1), P(5).transform.position);               // dropped on P5: the two swap
        Assert.Equal(p.positions[1], P(1).transform.localPosition);
        Assert.Equal(p.positions[2], P(5).transform.localPosition);
        Tap(P(2)); Assert.True(P(2).GetComponent<Pulsing>().puls);
        // Taps swap in pairs. P2 with P5 gives 0,1,2,5,3,4; then P3 with P4 gives 0,1,2,3,5,4.
        Tap(P(5)); Tap(P(3)); Tap(P(4));
        Engine.Seconds(3);
        Assert.False(Level.doorOpened);                    // ids 0,1,2,3,5,4: not yet in order
        // Swapping P4 and P5 exchanges the last two ids, giving 0 to 5 in order.
        Tap(P(4)); Tap(P(5));
        Engine.Seconds(3);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_PuzzleLevel4_SwapPutsBothPiecesOnTheirPlaces_FinishesLevel()
    {
        // numOfPieces 2 matches the two places built below.
        var pz = Front(out var front); var p = Add<PuzzleLevel4>(pz); p.numOfPieces = 2;
        var pieces = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Places stand at x -1 and 1, at z 0.6, each trigger waiting for P<i>.
            var place = Obj("Place" + i, pz.transform); place.transform.position = new Vector3(i * 2 - 1, 0, 0.6f);
            var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 0.2f);
            var ev = Add<OnTriggerEnterEvent>(place); ev.otherName = "P" + i;
            ev.onOtherEnter.AddPersistentListener(p, "onCorrectPosition"); ev.onOtherExit.AddPersistentListener(p, "onIncorrectPosition");
            place.SetActive(true);
            // P0 starts at x 1 and P1 at x -1, each on the other's place, so a single swap puts
            // both home.
            pieces[i] = Obj("P" + i, pz.transform); pieces[i].transform.position = new Vector3(1 - i * 2, 0, 0);
            Add<BoxCollider>(pieces[i]); Add<ObjectClickEvents>(pieces[i]).onClick.AddPersistentListener(p, "SelectPiece", pieces[i]);
            pieces[i].SetActive(true);
        }
        pz.SetActive(true); Engine.Frames(2);
        Tap(pieces[0]); Tap(pieces[1]);
        Engine.Seconds(2);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_Replace_LockedPieceIgnored_SwapLocksAllSixteen_FinishesLevel()
    {
        // Places live under B and pieces under C inside B, both named P<i>; B going inactive hides
        // the whole puzzle.
        var a = Obj("A", level.transform); var b = Obj("B", a.transform); Add<Animator>(b); var c = Obj("C", b.transform);
        var pieces = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            // A 4 by 4 grid, 1.2 apart, from -1.8 to 1.8; for example, i 5 gives (-0.6, -0.6).
            var at = new Vector3(i % 4 * 1.2f - 1.8f, i / 4 * 1.2f - 1.8f, 0);
            // Each place sits 0.2 behind its grid point.
            var place = Obj("P" + i, b.transform); place.transform.position = at + new Vector3(0, 0, 0.2f);
            var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 0.2f); place.SetActive(true);
            int from = i < 2 ? 1 - i : i;                  // P0 and P1 start on each other's place
            // P0 therefore starts at (-0.6, -1.8) and P1 at (-1.8, -1.8); the other fourteen
            // pieces start on their own places.
            pieces[i] = Obj("P" + i, c.transform); pieces[i].transform.position = new Vector3(from % 4 * 1.2f - 1.8f, from / 4 * 1.2f - 1.8f, 0);
            Add<BoxCollider>(pieces[i]).size = new Vector3(0.5f, 0.5f, 0.5f);
            var r = Add<Replace>(pieces[i]); Add<ObjectClickEvents>(pieces[i]).onClick.AddPersistentListener(r, "ChangePlace");
            pieces[i].SetActive(true);
        }
        c.SetActive(true); b.SetActive(true); a.SetActive(true); Engine.Frames(2);
        var p0 = pieces[0].transform.position;
        Tap(pieces[2]); Tap(pieces[0]);                    // P2 is locked on its place: only P0 is picked
        // P0 has not moved yet; a second pick is needed before a swap happens.
        Assert.Equal(p0, pieces[0].transform.position);
        Tap(pieces[1]);
        // P0 reaches place 0 at (-1.8, -1.8) and P1 takes place 1, so all sixteen pieces are home.
        Assert.Equal(new Vector3(-1.8f, -1.8f, 0), pieces[0].transform.position);
        Engine.Seconds(3);
        Assert.True(Level.doorOpened);
        Assert.False(b.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_Guitar_TurnsBringEveryPieceToZero_ShowsPickAndClosesView()
    {
        // The mini collider starts disabled and Front starts true; after solving, Front is
        // expected to be false.
        var mini = Obj("Mini", level.transform); Add<BoxCollider>(mini).enabled = false; Add<MiniGameContrloller>(mini);
        var zoom = Obj("Zoom", mini.transform); Add<Animator>(zoom).SetBool("Front", true); Add<SetAnimationBool>(zoom);
        var gg = Obj("Guitar", zoom.transform); var g = Add<Guitar>(gg);
        g.pointerClick = Obj("pointer"); g.trzalicaPos = Obj("pick");
        var parts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            parts[i] = Obj("G" + i, gg.transform); parts[i].transform.position = new Vector3(i * 1.5f - 2.25f, 0, 0); Add<BoxCollider>(parts[i]);
            // Click receives the part index, 0 to 3.
            Add<ObjectClickEvents>(parts[i]).onClick.AddPersistentListener(g, "Click", i);
            g.guitarPieces.Add(new Guitar.GuitarPieces { ID = new[] { 1, 2, 3, 0 }[i] });   // as Restart sets them
            parts[i].SetActive(true);
        }
        // Four onClose listeners each call setBoolFalse with Front on the zoom object.
        for (int i = 0; i < 4; i++) mini.GetComponent<MiniGameContrloller>().onClose.AddPersistentListener(zoom.GetComponent<SetAnimationBool>(), "setBoolFalse", "Front");
        gg.SetActive(true); zoom.SetActive(true); mini.SetActive(true); Engine.Frame();
        // Five taps in all. Parts 0, 1, 1 and 2 leave the pick hidden, and the fifth tap, on part
        // 3, is expected to bring every ID to 0.
        foreach (int k in new[] { 0, 1, 1, 2 }) Tap(parts[k]);
        Assert.False(g.trzalicaPos.activeSelf);
        Tap(parts[3]);
        Assert.True(g.trzalicaPos.activeSelf);
        Assert.Equal(new[] { 0, 0, 0, 0 }, g.guitarPieces.ConvertAll(x => x.ID).ToArray());
        Engine.Seconds(2);
        Assert.False(zoom.GetComponent<Animator>().GetBool("Front"));
        Assert.Empty(Debug.errors);
    }

    // Level > Mini(collider, MiniGameContrloller with its close listeners) > Zoom(Animator "Front", SetAnimationBool) > puzzle.
    GameObject Zoom(out GameObject mini, out GameObject zoom)
    {
        // Same nesting as Front, plus the mini's disabled collider and a MiniGameContrloller.
        mini = Obj("Mini", level.transform); Add<BoxCollider>(mini).enabled = false; var mc = Add<MiniGameContrloller>(mini);
        zoom = Obj("Zoom", mini.transform); Add<Animator>(zoom).SetBool("Front", true); var sab = Add<SetAnimationBool>(zoom);
        // Six onClose listeners each clear Front on the zoom.
        for (int i = 0; i < 6; i++) mc.onClose.AddPersistentListener(sab, "setBoolFalse", "Front");
        // The puzzle object is returned for the caller to add its component and activate.
        return Obj("Puzzle", zoom.transform);
    }

    [Fact]
    public void Job29_NeonkaPuzzle_TapTurnsAPiece_DragSwapMatchesAllLines_LightsAndShowsSwitch()
    {
        // ZoomAnimation on the zoom gets a fade object and starts active.
        var pz = Zoom(out var mini, out var zoom); var za = Add<ZoomAnimation>(zoom); za.objectForFade = Obj("fade"); za.isActive = true;
        var n = Add<NeonkaPuzzle>(pz); n.background = Add<BoxCollider>(Obj("bg")); n.tasterObj = Obj("taster");
        // tasterSprite has children `off` (active) and `on` (inactive); the finish is expected to
        // turn GetChild(1), `on`, active.
        n.tasterSprite = Obj("tasterSprite"); Obj("off", n.tasterSprite.transform).SetActive(true); Obj("on", n.tasterSprite.transform);
        var line = Obj("line"); n.connectLines.Add(new NeonkaPuzzle.ConnectedLines { connectLines = new[] { line } });
        n.pieces.Add(new NeonkaPuzzle.NeonkaPiece { lines = new[] { "1", "0" }, toConnected = new[] { "0", "0" }, currentPos = 0, finishPos = 1 });
        n.pieces.Add(new NeonkaPuzzle.NeonkaPiece { lines = new[] { "0", "0" }, toConnected = new[] { "0", "1" }, currentPos = 1, finishPos = 0 });
        var ps = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both pieces share the name Piece, so each Visual trigger's otherName matches either
            // piece.
            ps[i] = Obj("Piece", pz.transform); ps[i].transform.position = new Vector3(i * 2 - 1, 0, 0); Add<BoxCollider>(ps[i]);
            var ev = Add<ObjectClickEvents>(ps[i]);
            // Press and Click receive the piece index; Drag and Release take no argument.
            ev.onPressedEvent.AddPersistentListener(n, "Press", i); ev.onDrag.AddPersistentListener(n, "Drag");
            ev.onRelesedEvent.AddPersistentListener(n, "Release"); ev.onClick.AddPersistentListener(n, "Click", i);
            var vis = Obj("Visual", ps[i].transform); vis.transform.localPosition = new Vector3(0, 0, 0.3f);   // behind the piece's own collider
            var t = Add<BoxCollider>(vis); t.isTrigger = t.enabled = true; t.size = new Vector3(0.6f, 0.6f, 0.6f);
            Add<OnTriggerEnterEvent>(vis).otherName = "Piece"; vis.SetActive(true); ps[i].SetActive(true);
        }
        pz.SetActive(true); zoom.SetActive(true); mini.SetActive(true); Engine.Frames(2);
        Assert.False(line.activeSelf);

        Tap(ps[0]); Engine.Frames(5);                      // a turn by 45 degrees: lines 0,1, on its place still wrong
        Assert.Equal(45f, ps[0].transform.GetChild(0).localEulerAngles.z, 2);
        Assert.Equal(new[] { "0", "1" }, n.pieces[0].lines);
        Assert.False(line.activeSelf);
        Drag(ps[0], ps[1].transform.position);             // swapped: each piece now on the slot its lines fit
        Assert.Equal(new Vector3(-1, 0, 0), ps[1].transform.position);
        Assert.True(line.activeSelf);
        // 2.5 s lets the finish clear Front and show the switch.
        Engine.Seconds(2.5f);
        Assert.False(zoom.GetComponent<Animator>().GetBool("Front"));
        Assert.True(n.tasterObj.activeSelf);
        Assert.True(n.tasterSprite.transform.GetChild(1).gameObject.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_TrianglePuzzle_TurnsBringEveryPieceToZero_OpensTheBox()
    {
        var pz = Zoom(out var mini, out var zoom); var t = Add<TrianglePuzzle>(pz);
        t.otvoren = Obj("open"); t.pointerClick = Obj("pointer");
        var hits = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Pieces stand at x -1 and 1. Each click target is a `hit` child with a 2D polygon
            // collider, and the piece that turns is its parent.
            var piece = Obj("T" + i, pz.transform); piece.transform.position = new Vector3(i * 2 - 1, 0, 0); piece.SetActive(true);
            hits[i] = Obj("hit", piece.transform); Add<PolygonCollider2D>(hits[i]);
            // Click indices are 1 and 2, not 0 and 1.
            Add<ObjectClickEvents2D>(hits[i]).onClick.AddPersistentListener(t, "Click", i + 1); hits[i].SetActive(true);
            // Piece i starts at currentPos 2 - i, so the first piece is at 2 and the second at 1.
            t.pieces.Add(new TrianglePuzzle.TrianglePiece { currentPos = 2 - i });
        }
        Obj("frame", pz.transform).SetActive(true);        // the last child is no piece
        pz.SetActive(true); zoom.SetActive(true); mini.SetActive(true); Engine.Frame();
        // Ten frames after each tap let the turn finish before the next tap.
        Tap(hits[0]); Engine.Frames(10);
        Tap(hits[1]); Engine.Frames(10);
        // The second piece reads 120 after one tap and 240 after two. With the first piece's
        // single tap, this fits a step of 120 degrees and currentPos counting up and wrapping to
        // 0: first piece 2 to 0, second piece 1 to 2 to 0.
        Assert.Equal(120f, hits[1].transform.parent.localEulerAngles.z, 1);
        Assert.False(t.otvoren.activeSelf);
        Tap(hits[1]); Engine.Frames(10);
        Assert.Equal(240f, hits[1].transform.parent.localEulerAngles.z, 1);
        Assert.False(TouchController.interactable);        // closing: no taps
        // Three seconds cover the close: Front cleared, mini hidden, the open object shown and
        // taps allowed again.
        Engine.Seconds(3);
        Assert.False(zoom.GetComponent<Animator>().GetBool("Front"));
        Assert.False(mini.activeSelf);
        Assert.True(t.otvoren.activeSelf);
        Assert.True(TouchController.interactable);
        Assert.Empty(Debug.errors);
    }

    // A field of rows, each with four sliding LineObjects at x -4..2 and two arrows whose taps turn the row.
    GameObject[,] Rows<T>(GameObject field, int[] correct, int[] start) where T : MonoBehaviour
    {
        // arrows[r, 0] is row r's left arrow and arrows[r, 1] its right one; the tests tap them by
        // these indices.
        var arrows = new GameObject[correct.Length, 2];
        for (int r = 0; r < correct.Length; r++)
        {
            // Row r sits at local y r*2 - 1, so row 0 is at -1 and row 1 at 1.
            var row = Obj("Row" + r, field.transform); row.transform.localPosition = new Vector3(0, r * 2 - 1, 0);
            var objs = new GameObject[4];
            // The slides stand at local x -4, -2, 0 and 2, each with a LineObject.
            for (int k = 0; k < 4; k++) { objs[k] = Obj("S" + k, row.transform); objs[k].transform.localPosition = new Vector3(k * 2 - 4, 0, 0); Add<LineObject>(objs[k]); objs[k].SetActive(true); }
            // The test's Set helper assigns `objects` and `correctIndex` by name, so these strings
            // must match the component's field names.
            var l = Add<T>(row); Set(l, "objects", objs); Set(l, "correctIndex", correct[r]);
            // Only LineCorrect takes a start index; for Line_5_7, start is null and is never read.
            if (l is LineCorrect lc) lc.startPlace = start[r];
            for (int a = 0; a < 2; a++)
                Add<ObjectClickEvents>(arrows[r, a] = Box(a == 0 ? "Left" : "Right", row.transform, a * 10 - 5, r * 2 - 1)).onClick.AddPersistentListener(l, a == 0 ? "ObjectsToLeft" : "ObjectsToRight");
            row.SetActive(true);
        }
        return arrows;
    }

    [Fact]
    public void Job29_LineCorrect_RowsTurnedToTheirIndex_FinishLevel()
    {
        // Row 0 starts at index 0 and row 1 at index 2; both need index 1.
        var holder = Obj("Holder", level.transform); var field = Obj("Field", holder.transform); Add<FieldCheck>(field);
        var arrows = Rows<LineCorrect>(field, new[] { 1, 1 }, new[] { 0, 2 });
        field.SetActive(true); holder.SetActive(true); Engine.Frame();
        Tap(arrows[1, 0]); Tap(arrows[0, 0]);              // row 0 right, row 1 turned the wrong way
        Engine.Seconds(3);
        Assert.False(Level.doorOpened);
        // GetChild(1) is Row1, and its GetChild(0) is slide S0, which sits at x -4 before any tap.
        var s0 = field.transform.GetChild(1).GetChild(0);
        // Two right taps on row 1 undo its earlier left tap and go one step further right.
        Tap(arrows[1, 1]); Tap(arrows[1, 1]);
        Engine.Seconds(2.5f);
        Assert.Equal(-2f, s0.localPosition.x, 2);          // net one step right: -4 to -2
        Assert.True(Level.doorOpened);
        Assert.False(field.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_Line_5_7_RowsTurnedRight_MarkHintStepsAndFinishLevel()
    {
        var holder = Obj("Holder", level.transform); var field = Obj("Field", holder.transform); var fc = Add<FieldController>(field);
        // onCorrect is counted through a runtime listener so the test can check how many rows
        // reported correct.
        int correctRows = 0; fc.onCorrect.AddListener(() => correctRows++);
        var arrows = Rows<Line_5_7>(field, new[] { 3, 1 }, null);   // every row starts at index 2
        field.SetActive(true); holder.SetActive(true); Engine.Frame();
        // Row 1's right arrow is expected to bring it to its index 1 while row 0 is still at 2.
        Tap(arrows[1, 1]);
        Engine.Seconds(3);
        Assert.False(hint.stepsDone[1]);                   // row 0 still wrong: checking stops there
        Assert.False(Level.doorOpened);
        // Row 0's left arrow is expected to bring it to 3, after which both hint steps are marked
        // together.
        Tap(arrows[0, 0]);
        Assert.True(hint.stepsDone[0] && hint.stepsDone[1]);
        Assert.Equal(2, correctRows);
        Engine.Seconds(2);
        Assert.True(Level.doorOpened);
        // The finish is also expected to play the achievement sound.
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_MiniGameLeptir_RingTurnsUndone_HintRestore_FinishOpensTheBox()
    {
        // The puzzle's own collider has its centre pushed 5 back in z.
        var pz = Zoom(out var mini, out var zoom); var m = Add<MiniGameLeptir>(pz); Add<BoxCollider>(pz).center = new Vector3(0, 0, 5);
        // The box object holds a lid whose collider starts disabled; the finish is expected to
        // enable it.
        m.background = Add<BoxCollider>(Obj("bg")); m.kutijaOtvorena = Obj("box"); var lid = Obj("lid", m.kutijaOtvorena.transform);
        Add<Animator>(lid); Add<BoxCollider>(lid).enabled = false; lid.SetActive(true);
        // onFinish is counted by a runtime listener so the test can check it fires exactly once.
        int finished = 0; m.onFinish.AddListener(() => finished++);
        var krug = new MiniGameLeptirKrug[3]; var cols = new GameObject[3];
        string[] click = { "ClickLeftPiece", "ClickMiddlePiece", "ClickRightPiece" };
        for (int r = 0; r < 3; r++)
        {
            // Ring centres are at x -1, 1 and 3; each ring's click target is a half-size box at
            // its centre.
            var k = Obj("Krug" + r, pz.transform); k.transform.position = new Vector3(r * 2 - 1, 0, 0); krug[r] = Add<MiniGameLeptirKrug>(k); k.SetActive(true);
            cols[r] = Box("Col" + r, pz.transform, r * 2 - 1, 0); cols[r].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Add<ObjectClickEvents>(cols[r]).onClick.AddPersistentListener(krug[r], click[r]);
        }
        m.krug1 = krug[0].gameObject; m.krug2 = krug[1].gameObject; m.krug3 = krug[2].gameObject; m.krug1col = cols[0]; m.krug2col = cols[1]; m.krug3col = cols[2];
        // Each piece is a LeptirHelper placed at (x, y) and named by its coordinates, so all nine
        // names differ.
        GameObject Piece(float x, float y) { var g = Obj("L" + x + "," + y, pz.transform); g.transform.position = new Vector3(x, y, 0); Add<LeptirHelper>(g); g.SetActive(true); return g; }
        // Ring lists in the order the turns hand pieces on; the two middle slots are shared with ring 2.
        krug[0].pieces.AddRange(new[] { Piece(-1, -1), Piece(-2, 0), Piece(-1, 1) });
        krug[1].pieces.AddRange(new[] { Piece(1, -1), Piece(1, 1) });
        krug[2].pieces.AddRange(new[] { Piece(3, 1), Piece(4, 0), Piece(3, -1) });
        // Every ring has four slots one unit from its centre. Ring 0 at x -1 uses (-1,-1), (-2,0),
        // (-1,1) and (0,0). Ring 1 at x 1 uses (1,-1), (1,1) and both shared slots. Ring 2 at x 3
        // uses (2,0) and its own three.
        krug[1].startingLeft = Piece(0, 0); krug[1].startingRight = Piece(2, 0);
        // m.pieces lists the ring pieces in ring order, then the two shared ones. `start` is taken
        // in the same order, so AllHome compares each piece with its own start to within 0.001.
        m.pieces = krug.SelectMany(k => k.pieces).Concat(new[] { krug[1].startingLeft, krug[1].startingRight }).ToArray();
        var start = m.pieces.Select(g => g.transform.position).ToArray();
        pz.SetActive(true); zoom.SetActive(true); mini.SetActive(true); Engine.Frame();
        bool AllHome() => m.pieces.Select((g, i) => Vector3.Distance(g.transform.position, start[i]) < 1e-3f).All(x => x);

        m.GetHintPos();                                    // the hint keeps the start and puts it back
        Tap(cols[0]); Tap(cols[1]);
        Assert.False(AllHome());
        // After two turns, the restore is expected to bring all nine pieces back.
        m.HintReturnPieces();
        Assert.True(AllHome());

        Tap(cols[0]); Tap(cols[1]); Tap(cols[2]);          // three turns, then each undone by three more
        Assert.False(AllHome());
        // Counting the tap above, ring 2 and ring 1 now have four taps each and ring 0 three; the
        // fourth tap on ring 0 follows. Four taps on one ring are expected to bring its pieces
        // back.
        foreach (int r in new[] { 2, 2, 2, 1, 1, 1, 0, 0 }) Tap(cols[r]);
        Assert.Equal(0, finished);
        Tap(cols[0]);
        Assert.True(AllHome());
        Assert.Equal(1, finished);
        // Four seconds cover the close and the box opening.
        Engine.Seconds(4);
        Assert.False(zoom.GetComponent<Animator>().GetBool("Front"));
        Assert.True(m.kutijaOtvorena.activeSelf);
        Assert.True(lid.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Debug.errors);
    }

    // Three rings on one centre (small nearest the camera); turning one turns the others with it.
    StitRotation[] Shields(Counter counter)
    {
        // Rings sit at z -0.2, -0.1 and 0 with radii 1, 2 and 3. A press at radius 0.5 lands on
        // the small ring and one at 1.5 on the middle ring. One bg collider is shared by all.
        var holder = Obj("Shields", level.transform); var st = new StitRotation[3]; var bg = Add<BoxCollider>(Obj("bg"));
        for (int r = 0; r < 3; r++)
        {
            var g = Obj("Stit" + r, holder.transform); g.transform.position = new Vector3(0, 0, -0.2f + r * 0.1f);
            Add<CircleCollider2D>(g).radius = r + 1; st[r] = Add<StitRotation>(g);
            // All three rings count on the one counter passed in, and shieldTwoSpeed starts at 1.
            st[r].counter = counter.gameObject; st[r].background = bg; st[r].shieldTwoSpeed = 1;
            Add<ObjectClickEvents>(g).onDrag.AddPersistentListener(st[r], "OnDrag");
        }
        // otherTwo lists the other rings in turn: ring 0 gets 1, 2; ring 1 gets 2, 0; ring 2 gets
        // 0, 1. cc holds all three.
        for (int r = 0; r < 3; r++) { st[r].otherTwo = new[] { st[(r + 1) % 3].gameObject, st[(r + 2) % 3].gameObject }; st[r].cc = st.Select(x => x.gameObject).ToArray(); }
        // Marks that meet when the small ring is turned by 90 degrees: small-middle (first link), middle-large (second).
        void Mark(int ring, string name, float deg, float radius, string meets, string setter)
        {
            // A mark sits at angle `deg` and `radius` on its ring, 0.5 behind it, as a 0.3 2D
            // trigger; for example, InB at 180 and radius 1 is at (-1, 0).
            var m = Obj(name, st[ring].transform); var a = deg * Mathf.Deg2Rad;
            m.transform.localPosition = new Vector3(Mathf.Cos(a) * radius, Mathf.Sin(a) * radius, 0.5f);
            var c = Add<BoxCollider2D>(m); c.size = new Vector2(0.3f, 0.3f); c.isTrigger = true;
            // A mark with a `meets` name reports to ring 0 through `setter`, passing true on enter
            // and false on exit.
            if (meets != null) { var e = Add<OnTriggerEnterEvent>(m); e.otherName = meets; e.onOtherEnter.AddPersistentListener(st[0], setter, true); e.onOtherExit.AddPersistentListener(st[0], setter, false); }
            m.SetActive(true);
        }
        // Worked for a +90 turn of ring 0: MarkA at (1, 0) goes to (0, 1). Ring 1 turns -90, as
        // the 315 read after +45 shows, so InB goes from 180 to 90, also (0, 1).
        Mark(0, "MarkA", 0, 1, null, null); Mark(1, "InB", 180, 1, "MarkA", "SetEnterToDestination");
        // Likewise OutB at radius 2 goes to (0, 2). MarkC, with ring 2 following ring 0 by the
        // same angle at speed 1, goes from (2, 0) to (0, 2).
        Mark(1, "OutB", 180, 2, "MarkC", "SetEnterToDestination2"); Mark(2, "MarkC", 0, 2, null, null);
        foreach (var x in st) x.gameObject.SetActive(true);
        holder.SetActive(true); Engine.Frame();
        return st;
    }
    /// <summary>
    /// The ring version of Drag: press at `from`, one move to `to` held for three frames, then
    /// release and wait two frames.
    /// </summary>
    void Turn(Vector3 from, Vector3 to)
    {
        Input.mousePosition = cam.WorldToScreenPoint(from); Input.SetMouseButton(0, true); Engine.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(to); Engine.Frames(3);
        Input.SetMouseButton(0, false); Engine.Frames(2);
    }

    [Fact]
    public void Job29_StitRotation_TurnThatLinksAllThreeRings_CountsTwiceAndFinishes()
    {
        // finishCounter 2 gives one count per link, and the second count finishes the level.
        var counter = Add<Counter>(Obj("Background (1)")); counter.finishCounter = 2;
        counter.onFinishCounter.AddPersistentListener(level, "FinishLevel"); counter.gameObject.SetActive(true);
        var st = Shields(counter);
        Turn(new Vector3(0.5f, 0, 0), new Vector3(0.35f, 0.35f, 0));   // 45 degrees: no link
        Assert.Equal(45f, st[0].transform.eulerAngles.z, 1);
        // Ring 1 turns the other way by the same 45 degrees.
        Assert.Equal(315f, st[1].transform.eulerAngles.z, 1);
        Assert.Equal(0, counter.counter);
        Turn(new Vector3(0.35f, 0.35f, 0), new Vector3(0, 0.5f, 0));    // 90: both links made on release
        Assert.Equal(2, counter.counter);
        Engine.Seconds(1);
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_StitHintHelper_HintAlignsSmallThenMiddleRing_MarksStepDone()
    {
        // The counter passed here plays no part in the asserts.
        var st = Shields(Add<Counter>(Obj("counter")));
        // Five hint steps, each given an empty UnityEvent; step 3 is the current step and the hint
        // is set to play.
        Hints(5); for (int i = 0; i < 5; i++) hint.steps[i] = new UnityEngine.Events.UnityEvent();
        hint.playHint = true; HintWithAssets.currentStep = 3;
        var hg = Obj("StitHint"); var h = Add<StitHintHelper>(hg);
        h.stitMali = st[0].gameObject; h.stitSrednji = st[1].gameObject; h.stitVeliki = st[2].gameObject;
        // Each pointer gets an Animator and a SpriteRenderer before its PointerRotate.
        PointerRotate Pointer() { var g = Obj("pointer"); Add<Animator>(g); Add<SpriteRenderer>(g); return Add<PointerRotate>(g); }
        h.pointerZaNajmanji = Pointer(); h.pointerZaSrednji = Pointer(); h.pointerZaVeliki = Pointer();
        st[0].tacanZ = 233.062f; st[1].tacanZ = 90.647f; st[0].offset = st[1].offset = 5;
        hg.SetActive(true); Engine.Frame();

        h.UkljuciHint();                                   // rings to their hint start: small 143.062, middle 90.647
        Assert.True(h.pointerZaNajmanji.gameObject.activeSelf);
        // A press at radius 1.5 is outside the small ring's radius 1, so it lands on the middle
        // ring.
        Turn(new Vector3(1.5f, 0, 0), new Vector3(0, 1.5f, 0));         // the middle ring is locked for now
        Assert.Equal(90.647f, st[1].transform.eulerAngles.z, 1);
        Turn(new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0));         // small ring a quarter turn: snaps, middle's turn
        Assert.Equal(233.062f, st[0].transform.eulerAngles.z, 1);
        Assert.False(h.pointerZaNajmanji.gameObject.activeSelf);
        Assert.True(h.pointerZaSrednji.gameObject.activeSelf);
        Assert.False(hint.stepsDone[3]);
        // The small ring's +90 turned the middle ring -90, from 90.647 to 0.647. A +90 drag brings
        // it back, after which step 3 is expected done.
        Turn(new Vector3(1.5f, 0, 0), new Vector3(0, 1.5f, 0));         // middle back from 0.647 to its place
        Assert.Equal(90.647f, st[1].transform.eulerAngles.z, 1);
        Assert.False(h.pointerZaSrednji.gameObject.activeSelf);
        Assert.True(hint.stepsDone[3]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job29_StitRotation_TurnBelowTheCentre_SecondRingFollowsAtItsSpeed()
    {
        // Ring 0 drives ring 2 at half its angle.
        var st = Shields(Add<Counter>(Obj("counter"))); st[0].shieldTwoSpeed = 0.5f;
        // Two 45-degree moves take ring 0 to -90, below the centre.
        Turn(new Vector3(0.5f, 0, 0), new Vector3(0.35f, -0.35f, 0));   // to -45 degrees
        Turn(new Vector3(0.35f, -0.35f, 0), new Vector3(0, -0.5f, 0));  // on to -90
        // eulerAngles reads -90 as 270, and ring 2's -45 as 315.
        Assert.Equal(270f, st[0].transform.eulerAngles.z, 1);
        Assert.Equal(315f, st[2].transform.eulerAngles.z, 1);   // -90 at half speed
    }
}
