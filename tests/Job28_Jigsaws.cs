// Job 28: jigsaws. Pieces are pressed, dragged and released through TouchController taps and the
// engine's mouse drag; a piece laid on its place at the right turn snaps and counts.
using UnityEngine;
using Xunit;

public class Job28_Jigsaws : PuzzleWorld
{
    /// <summary>
    /// Set by Board and used by Piece and the tests. `board` parents every place and piece in the
    /// jigsaw tests. `count` is the Counter whose `counter` field the asserts read.
    /// </summary>
    GameObject board; Counter count;

    /// <summary>
    /// Builds the board and a Counter wired to call FinishLevel on the shared level. Call it before
    /// Piece, because Piece parents its objects under `board` and wires each piece's onCorrectPlace
    /// to `count`.
    /// </summary>
    void Board(int pieces)
    {
        board = Obj("Board"); Add<ObjectFunctions>(board);
        // `finishCounter` is the number of pieces the test lays. With Board(2), the second counted
        // piece is the one the tests expect to finish the level.
        var c = Obj("Counter"); count = Add<Counter>(c); count.finishCounter = pieces;
        // The counter object is activated only after its listener is added, and the board after
        // it, so both are live before any piece is built.
        count.onFinishCounter.AddPersistentListener(level, "FinishLevel"); c.SetActive(true);
        board.SetActive(true);
    }

    // A piece at (x, y) that belongs on a place at (px, py); it starts `turns` quarter turns off.
    PuzzlePieceNew Piece(string name, float x, float y, float px, float py, int turns)
    {
        // The place is a 0.2 trigger cube at z 8, the same depth as the piece, so only a drop
        // close to (px, py) touches it.
        var place = Obj(name + "Place", board.transform); place.transform.position = new Vector3(px, py, 8);
        var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 0.2f); place.SetActive(true);
        // The Z rotation is -90 per turn. For example, turns 1 gives -90, which eulerAngles reads
        // back as 270. `p.rotation` is given the same `turns` just below, so angle and count agree
        // from the start.
        var go = Obj(name, board.transform); go.transform.position = new Vector3(x, y, 8); go.transform.eulerAngles = new Vector3(0, 0, -90 * turns);
        Add<SpriteRenderer>(go); var p = Add<PuzzlePieceNew>(go); p.bc = Add<BoxCollider>(go);
        // `rotateOnClick` is on and `rotation` starts at `turns`. The tap loops in the first two
        // tests expect each tap to move `rotation` on by one.
        p.correctPlace = place; p.order = -1; p.rotateOnClick = true; p.rotation = turns; p.maxMoveForRotation = 0.1f;
        // The drag bounds are x -6..6 and y -4..4. The full-turn test drags to x 9 and expects the
        // piece held at 6.
        p.xMin = -6; p.xMax = 6; p.yMin = -4; p.yMax = 4; p.xMaxMinRoationDiference = 0.5f; p.yMaxMinRoationDiference = 0.5f;
        // Listener order matters to the OtherPieceConnector test. IncriseCounter is listener 0 and
        // DisableAllColliders is listener 1, so the three listeners that test adds become 2, 3 and
        // 4.
        p.onCorrectPlace.AddPersistentListener(count, "IncriseCounter");
        p.onCorrectPlace.AddPersistentListener(p, "DisableAllColliders");
        var ev = Add<ObjectClickEvents>(go);
        // ObjectClickEvents turns the mouse press, drag and release produced by Drag and Tap into
        // the piece's Pressed, Draging and Relese calls.
        ev.onPressedEvent.AddPersistentListener(p, "Pressed"); ev.onDrag.AddPersistentListener(p, "Draging"); ev.onRelesedEvent.AddPersistentListener(p, "Relese");
        // This child is GetChild(0) of the piece; the OtherPieceConnector test hangs its edge
        // triggers under it.
        Obj("shape", go.transform).SetActive(true);
        // One frame after activation lets the new components start before the first drag.
        go.SetActive(true); Engine.Frame();
        return p;
    }

    /// <summary>
    /// Simulates a mouse drag in screen space. It presses on the object's current position and
    /// moves in `steps` equal slices toward the target. It then releases and waits three more
    /// frames so release handlers and snaps settle.
    /// </summary>
    void Drag(GameObject g, Vector3 to, int steps = 10)
    {
        Vector3 a = cam.WorldToScreenPoint(g.transform.position), b = cam.WorldToScreenPoint(to);
        Input.mousePosition = a; Input.SetMouseButton(0, true); Engine.Frame();
        // With steps 10, frame i sits at a + (b - a) * i / 10, so frame 10 lands exactly on b. The
        // Ogledalo test passes 3 for a coarser path.
        for (int i = 1; i <= steps; i++) { Input.mousePosition = Vector3.Lerp(a, b, i / (float)steps); Engine.Frame(); }
        Input.SetMouseButton(0, false); Engine.Frame(); Engine.Frames(2);
    }

    [Fact]
    public void Job28_Jigsaws_TurnedPieceDoesNotSnap_RightTurnSnapsAndFinishesLevel()
    {
        // finishCounter is 2. A starts unturned with its place at (1, 1); B starts one quarter
        // turn off with its place at (-1, 1).
        Board(2);
        var a = Piece("A", -4, -2, 1, 1, 0);
        var b = Piece("B", 4, -2, -1, 1, 1);
        // A has no turn and is dropped onto its place, so it is expected to count at once.
        Drag(a.gameObject, new Vector3(1, 1, 8));
        Assert.Equal(1, count.counter);
        Drag(b.gameObject, new Vector3(-1, 1, 8));       // a quarter turn off: stays loose
        Assert.Equal(1, count.counter);
        for (int i = 0; i < 3; i++) { Tap(b.gameObject); Engine.Seconds(0.3f); }   // three taps turn it right round
        // `rotation` goes 1, 2, 3 and back to 0. B already lies on its place, so reaching 0 is
        // expected to count it without another drag.
        Assert.Equal(0, b.rotation);
        Assert.Equal(2, count.counter);
        // The level finishes after a delay, so a second passes before the door and the next button
        // are checked.
        Engine.Seconds(1f);
        Assert.True(Level.doorOpened);
        Assert.True(nextBtn.activeSelf);
    }

    [Fact]
    public void PuzzlePieceNew_FullTurnGivesBackTheSameBounds()
    {
        // Only one piece is laid here, so the counter never reaches 2; the test checks the drag
        // bound alone.
        Board(2);
        var a = Piece("A", 0, 0, 5, 3, 0);
        // Four taps 0.3 s apart take `rotation` from 0 through 3 and back to 0, a full turn.
        for (int i = 0; i < 4; i++) { Tap(a.gameObject); Engine.Seconds(0.3f); }
        // The target x 9 lies past xMax 6. After the full turn the piece is expected to stop at x
        // 6, the same bound as before any turn.
        Drag(a.gameObject, new Vector3(9, 0, 8));
        Assert.Equal(6f, a.transform.localPosition.x, 3);
    }

    [Fact]
    public void MovePeaces_FourPiecesFinishTheLevel_AlsoOnReplay()
    {
        // Runs the same level twice in one world so that a second set-up and finish are checked
        // like the first. Each pass builds its own root and destroys it at the end.
        for (int play = 0; play < 2; play++)
        {
            Level.doorOpened = false; cam.transform.position = new Vector3(0, 0, -10);   // the finish zooms the camera out to 0
            // Level is added disabled and configured by hand: id, room, toNextLvl and door are all
            // set before the root is activated.
            var root = Obj("LevelRoot"); var call = Add<CallAnimationPuzzleGame>(Obj("Caller", root.transform)); Add<Level>(root).enabled = false;
            var lvl = root.GetComponent<Level>(); lvl.id = 999; lvl.room = "Test"; lvl.toNextLvl = Obj("next"); lvl.door = Obj("door", root.transform);
            // Reflection with the test's Flags assigns the doorAnimator field an Animator on the
            // door object.
            typeof(Level).GetField("doorAnimator", Flags).SetValue(lvl, Add<Animator>(lvl.door));
            var holder = Obj("Holder", root.transform); var puzzle = Obj("Puzzle", holder.transform); Add<Animator>(puzzle);
            // `call.puzzle` points at the Puzzle object that carries the Animator added above.
            var slots = Obj("Slots", puzzle.transform); call.puzzle = puzzle;
            var pieces = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Slots stand at y 2 and x = i*2 - 3, which gives -3, -1, 1 and 3; each is a 2D
                // trigger.
                var s = Obj("P" + i, slots.transform); s.transform.position = new Vector3(i * 2 - 3, 2, -4.9f); Add<BoxCollider2D>(s).isTrigger = true; s.SetActive(true);
                // Each piece starts 4 units below its slot, at the same x and the same z -4.9, so
                // the drag below moves it up by exactly 4.
                pieces[i] = Obj("P" + i, slots.transform); pieces[i].transform.position = new Vector3(i * 2 - 3, -2, -4.9f); Add<BoxCollider2D>(pieces[i]); Add<MovePeaces>(pieces[i]); pieces[i].SetActive(true);
            }
            // Children are activated before their parents, with the root last. One frame then lets
            // every component start.
            slots.SetActive(true); puzzle.SetActive(true); holder.SetActive(true); call.gameObject.SetActive(true); root.SetActive(true); Engine.Frame();
            // MovePeaces lays a dragged piece at depth 5.1 from the camera: the puzzle plane.
            foreach (var p in pieces) Drag(p, p.transform.position + new Vector3(0, 4, 0));
            // The next-level object may already be on; otherwise the test waits for it up to
            // RunUntil's limit of 2.
            Assert.True(lvl.toNextLvl.activeSelf || Engine.RunUntil(() => lvl.toNextLvl.activeSelf, 2));
            // Destroying the root and running a frame removes this pass's objects before the next
            // pass builds new ones with the same names.
            Object.Destroy(root); Engine.Frame();
        }
    }

    [Fact]
    public void XGameMovePeaces_PiecesDraggedOnTheirSlotsAtZeroTurnLock_LastOneFinishesLevel()
    {
        // The background Animator is what the opener is expected to drive. Slots and pieces are
        // later parented under it, so they share its active state.
        var bgGo = Obj("PuzzleBackground"); Add<Animator>(bgGo); bgGo.SetActive(true);
        var opener = Box("XPuzzle", null, 0, 3.5f); Add<XGamePuzzle>(opener).background = bgGo;
        // Tapping the opener is expected to start the animator state checked on the next line.
        Tap(opener);
        Assert.True(bgGo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("XPazzleAnimation"));
        var pieces = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Slots sit at x -1.5 and 1.5, y 1.5, pushed 0.5 back in z, and are triggers. Pieces
            // start below them at y -2.
            var slot = Box("X" + i, bgGo.transform, i * 3 - 1.5f, 1.5f); slot.transform.position += new Vector3(0, 0, 0.5f); slot.GetComponent<BoxCollider>().isTrigger = true;
            pieces[i] = Obj("X" + i, bgGo.transform); pieces[i].transform.position = new Vector3(i * 3 - 1.5f, -2, 0);
            // `otherName` matches the slot's name, X0 or X1, so each piece reacts only to its own
            // slot.
            Add<BoxCollider>(pieces[i]); Add<SpriteRenderer>(pieces[i]); Add<OnTriggerEnterEvent>(pieces[i]).otherName = "X" + i;
        }
        for (int i = 0; i < 2; i++)
        {
            var m = Add<XGameMovePeaces>(pieces[i]); m.pieces = pieces; m.peaces = 2; m.finish = level.gameObject; m.puzzleBackground = bgGo;   // each piece its own mover
            var ev = Add<ObjectClickEvents>(pieces[i]);
            // MouseDown receives the piece's index i; MouseUp and MouseDrag take no argument.
            ev.onPressedEvent.AddPersistentListener(m, "MouseDown", i); ev.onRelesedEvent.AddPersistentListener(m, "MouseUp"); ev.onDrag.AddPersistentListener(m, "MouseDrag");
        }
        // Piece 1 is turned 180 degrees before activation, so only its turn, not its position,
        // keeps it from locking on its slot.
        pieces[1].transform.eulerAngles = new Vector3(0, 0, 180);
        foreach (var p in pieces) p.SetActive(true);
        Engine.Frame();
        Drag(pieces[0], new Vector3(-1.5f, 1.5f, 0));
        Assert.False(pieces[0].GetComponent<BoxCollider>().enabled);          // locked on its slot
        Drag(pieces[1], new Vector3(1.5f, 1.5f, 0));                          // upside down: stays loose
        Assert.True(pieces[1].GetComponent<BoxCollider>().enabled);
        Assert.False(Level.doorOpened);
        // Taps stop as soon as the collider is disabled, with at most four. The asserts after the
        // loop need the lock to happen inside that limit.
        for (int i = 0; i < 4 && pieces[1].GetComponent<BoxCollider>().enabled; i++) { Tap(pieces[1]); Engine.Frames(2); }
        Assert.False(pieces[1].GetComponent<BoxCollider>().enabled);
        Assert.True(Level.doorOpened);
        // After 2.5 s the background object is expected to be inactive.
        Engine.Seconds(2.5f);
        Assert.False(bgGo.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void OgledaloController_ThirteenPiecesDroppedOnTheirPlacesShowTheReflection()
    {
        // Thirteen hint steps, one per piece; the asserts below expect every stepsDone entry set
        // once all are placed.
        Hints(13);
        // `shut` is a child of the Ogledalo object and is expected to end active.
        var og = Obj("Ogledalo"); var mg = Add<MiniGameContrloller>(og); var shut = Obj("shut", og.transform);
        for (int i = 0; i < 10; i++) mg.onClose.AddPersistentListener(og, "SetActive", false);
        var oc = Add<OgledaloController>(og); oc.odraz = Obj("Odraz"); oc.pointer = Obj("pointer"); oc.pointer.SetActive(true); oc.ogledalo = og;
        var board = Obj("Board", og.transform); board.transform.position = new Vector3(0, 0, 8);
        var pieces = new GameObject[13];
        for (int i = 0; i < 13; i++)
        {
            // Places form rows of five at x = i%5*2 - 4 and y = 2 - (i/5)*1.5. For example, place
            // 7 is at (0, 0.5) and place 12 at (0, -1).
            var place = Obj("Place" + i, board.transform); place.transform.localPosition = new Vector3(i % 5 * 2 - 4, 2 - i / 5 * 1.5f, 0);
            var bc = Add<BoxCollider>(place); bc.isTrigger = true; bc.size = new Vector3(0.3f, 0.3f, 1); place.SetActive(true);
            // Pieces start on y -2 at x = i%7 - 3, so piece 7 starts where piece 0 did, at x -3.
            // Piece 0 has been dragged away before piece 7 is moved.
            var p = pieces[i] = Obj("" + i, board.transform); p.transform.localPosition = new Vector3(i % 7 - 3, -2, 0);
            Add<SpriteRenderer>(p); Add<BoxCollider>(p).size = new Vector3(0.6f, 0.6f, 1);
            // The trigger is on the edge child, not on the piece. It is 0.3 wide, so it meets a
            // place only when close to that place's 0.3 trigger.
            var edge = Obj("edge", p.transform); var tc = Add<BoxCollider>(edge); tc.isTrigger = true; tc.size = new Vector3(0.3f, 0.3f, 1);
            // `onRelese` is set, so the match is taken on release. SetPiece receives this
            // OnTriggerEnterEvent.
            var otee = Add<OnTriggerEnterEvent>(edge); otee.otherName = place.name; otee.onRelese = true; otee.onOtherEnter.AddPersistentListener(oc, "SetPiece", otee);
            edge.SetActive(true);
            var ev = Add<ObjectClickEvents>(p);
            ev.onPressedEvent.AddPersistentListener(oc, "Press", p); ev.onDrag.AddPersistentListener(oc, "Drag", p); ev.onRelesedEvent.AddPersistentListener(oc, "Release", p);
            p.SetActive(true);
        }
        board.SetActive(true); og.SetActive(true); Engine.Frame();
        // (4, 4) is above every place, whose top row is at y 2, so no place is touched.
        Drag(pieces[0], new Vector3(4, 4, 8));                               // wrong place: stays loose
        Assert.NotNull(pieces[0].GetComponent<BoxCollider>());
        Assert.False(hint.stepsDone[0]);
        // Each loop pass adds a place and then a piece to the board, so place i is child 2*i.
        // Three steps per drag keep the run short.
        for (int i = 0; i < 13; i++) Drag(pieces[i], board.transform.GetChild(2 * i).position, 3);
        // Placed pieces are expected to lose their BoxCollider entirely, not just have it
        // disabled.
        Assert.All(pieces, p => Assert.Null(p.GetComponent<BoxCollider>()));
        Assert.All(hint.stepsDone, Assert.True);
        Assert.True(oc.odraz.activeSelf);
        Assert.False(oc.pointer.activeSelf);
        Assert.True(shut.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // The map of Australia: seven pieces in a row; a piece dropped with its edge on its neighbour's
    // edge joins that neighbour's group, which snaps onto the map; one group of seven ends the level.
    [Fact]
    public void AustralijaPuzzle_PiecesJoinedEdgeToEdgeMakeOneGroupOfSeven_LevelFinished()
    {
        Hints(9);
        // Mini sits two levels under the level object; its parent X is activated last, after mini
        // and board.
        var mini = Obj("Mini", Obj("X", level.transform).transform); Add<Animator>(mini); Add<SetAnimationBool>(mini);
        // Tabla is a box at the board centre, pushed back to z 2.
        var board = Obj("Board", mini.transform); var tabla = Box("Tabla", board.transform, 0, 0).GetComponent<BoxCollider>(); tabla.transform.position = new Vector3(0, 0, 2);
        var pd = Obj("pointerDrag"); pd.SetActive(true); var fin = Obj("final", board.transform); fin.transform.position = new Vector3(0, 0.5f, 0);
        var sr = new GameObject[7]; var pos = new System.Collections.Generic.List<GameObject>(); var aps = new AustralijaPuzzle[7];
        // Target positions run along y 0.5 at x = i*0.8 - 2.4, from -2.4 to 2.4 and 0.8 apart. The
        // firstPos of piece i is pos[i].
        for (int i = 0; i < 7; i++) { var q = Obj("Pos" + i, board.transform); q.transform.position = new Vector3(i * 0.8f - 2.4f, 0.5f, 0); pos.Add(q); }
        for (int i = 0; i < 7; i++)
        {
            // Pieces start in two rows. Pieces 0-3 sit at y -1.5 with x -2.25, -0.75, 0.75, 2.25;
            // pieces 4-6 sit at y -0.4 with the first three of those x values.
            var g = sr[i] = Obj("Piece" + i, board.transform); g.transform.position = new Vector3(i % 4 * 1.5f - 2.25f, i < 4 ? -1.5f : -0.4f, 0);
            Add<SpriteRenderer>(g); Add<BoxCollider>(g).size = new Vector3(0.6f, 0.6f, 1);
            var a = aps[i] = Add<AustralijaPuzzle>(g); a.ID = i; a.sr = sr; a.positions = pos; a.connected = new System.Collections.Generic.List<GameObject>();
            a.firstPos = pos[i]; a.pointerDrag = pd; a.finalPos = fin; a.tabla = tabla;
            var ev = Add<ObjectClickEvents>(g);
            ev.onPressedEvent.AddPersistentListener(a, "OnPress"); ev.onDrag.AddPersistentListener(a, "OnDragAllConnected");
            ev.onRelesedEvent.AddPersistentListener(a, "OnRelease"); ev.onRelesedEvent.AddPersistentListener(a, "OnReleaseCheckOthers");
            var trig = new System.Collections.Generic.List<OnTriggerEnterEvent>();
            // Each piece gets a left trigger L<i> at x -0.4 and a right trigger R<i> at +0.4. End
            // pieces 0 and 6 get only one, since a neighbour index below 0 or above 6 is skipped.
            foreach (int side in new[] { -1, 1 })
            {
                int other = i + side; if (other < 0 || other > 6) continue;
                var t = Obj((side < 0 ? "L" : "R") + i, g.transform); t.transform.localPosition = new Vector3(side * 0.4f, 0, 0);
                var c = Add<BoxCollider>(t); c.isTrigger = true; c.size = new Vector3(0.2f, 0.2f, 1);
                // Matching is by name: a left trigger waits for the right trigger of piece i-1,
                // and a right trigger for the left trigger of piece i+1.
                var o = Add<OnTriggerEnterEvent>(t); o.otherName = (side < 0 ? "R" : "L") + other; o.onRelese = true;
                o.onOtherEnter.AddPersistentListener(a, "SetPosition", o); trig.Add(o); t.SetActive(true);
            }
            a.triggers = trig.ToArray(); g.SetActive(true);
        }
        // An 8-wide trigger bar at y 1.2 spans the board and acts as the top wall for the drag
        // below.
        var wall = Obj("Wall", board.transform); wall.transform.position = new Vector3(0, 1.2f, 0); var wc = Add<BoxCollider>(wall); wc.isTrigger = true; wc.size = new Vector3(8, 0.2f, 1);
        Add<PuzzleWalls>(wall).strana = "gore"; wall.SetActive(true);
        board.SetActive(true); mini.SetActive(true); mini.transform.parent.gameObject.SetActive(true); Engine.Frame();
        // Piece 1 lands 2 units right of piece 0, far beyond the 0.8 edge spacing, so no triggers
        // touch.
        Drag(sr[1], sr[0].transform.position + new Vector3(2, 0, 0));           // apart: no join
        Assert.Empty(aps[1].connected);
        // The drag aims at y 1.9, past the wall at 1.2; the piece is expected to stop between 0.7
        // and 1.
        Drag(sr[0], sr[0].transform.position + new Vector3(0, 3.4f, 0));        // stopped by the top wall
        Assert.InRange(sr[0].transform.position.y, 0.7f, 1f);
        for (int i = 1; i < 7; i++)
        {
            // Dropping piece i 0.8 right of piece i-1 puts its left trigger on i-1's right
            // trigger. The expected result is an exact snap onto pos[i]; for example, piece 1
            // lands at (-1.6, 0.5).
            Drag(sr[i], sr[i - 1].transform.position + new Vector3(0.8f, 0, 0));
            Assert.Equal(pos[i].transform.position, sr[i].transform.position);
        }
        // Once the seventh piece joins, the level is expected to finish within a second and the
        // drag pointer to be hidden.
        Engine.Seconds(1f);
        Assert.True(Level.doorOpened);
        Assert.False(pd.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // The older piece: an edge trigger of B touching A joins B to A's side on release; A laid on
    // its place then counts for both.
    [Fact]
    public void PuzzlePiece_JoinedPairLaidOnItsPlaceCountsBothPieces()
    {
        // Both pieces share the board's Counter with finishCounter 2, reached through `p.counter`
        // and the onCorrectPlace listener.
        Board(2);
        // PuzzleFrontPiece on the board gets every press, with the pressed piece as its argument.
        GameObject[] go = new GameObject[2]; var pp = new PuzzlePiece[2]; var front = Add<PuzzleFrontPiece>(board);
        for (int i = 0; i < 2; i++)
        {
            // Places at (1, 1) and (2, 1) are 1 apart in x, the same offset the join stores.
            var place = Obj("Place" + i, board.transform); place.transform.position = new Vector3(1 + i, 1, 0);
            var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 1); place.SetActive(true);
            // Pieces start at (-3, -2) and (0, -2), each with a 0.8 box.
            var g = go[i] = Obj("P" + i, board.transform); g.transform.position = new Vector3(i * 3 - 3, -2, 0); Add<BoxCollider>(g).size = new Vector3(0.8f, 0.8f, 1);
            var p = pp[i] = Add<PuzzlePiece>(g); p.correctPlace = place; p.order = -1; p.counter = count.gameObject; p.maxMoveForRotation = 0.1f;
            p.maxLocalRightMove = 6; p.maxLocalLeftMove = -6; p.maxLocalUpMove = 4; p.maxLocalDownMove = -4; p.localWeight = 1;
            p.onCorrectPlace.AddPersistentListener(count, "IncriseCounter");
            var ev = Add<ObjectClickEvents>(g);
            ev.onPressedEvent.AddPersistentListener(p, "OnPressed"); ev.onDrag.AddPersistentListener(p, "OnDragging"); ev.onRelesedEvent.AddPersistentListener(p, "OnRelesed");
            Add<SpriteRenderer>(g); ev.onPressedEvent.AddPersistentListener(front, "PieceToFront", g);
            // This `edges` object is GetChild(0) of each piece; B's left edge trigger is hung
            // under it below.
            Obj("edges", g.transform).SetActive(true);
        }
        // otherPieces holds four slots and only the slot naming the other piece is filled: index 3
        // on A, index 1 on B. B's stored offset for slot 1 is (1, 0, 0).
        pp[0].otherPieces = new GameObject[] { null, null, null, go[1] };
        pp[1].otherPieces = new GameObject[] { null, go[0], null, null }; pp[1].otherPiecesLocalPositionInThisObj = new[] { Vector3.zero, new Vector3(1, 0, 0), Vector3.zero, Vector3.zero };
        // A also runs ConnectChild when it reaches its place, after IncriseCounter.
        pp[0].onCorrectPlace.AddPersistentListener(pp[0], "ConnectChild");
        // B's left edge sits 0.5 left of B's centre and waits for an object named P0.
        var edge = Obj("left", go[1].transform.GetChild(0)); edge.transform.localPosition = new Vector3(-0.5f, 0, 0);
        var ec = Add<BoxCollider>(edge); ec.isTrigger = true; ec.size = new Vector3(0.2f, 0.2f, 1);
        Add<OnTriggerEnterEvent>(edge).otherName = "P0"; edge.GetComponent<OnTriggerEnterEvent>().onOtherEnter.AddPersistentListener(pp[1], "EnteredToOtherPiece", go[0]);
        edge.SetActive(true); go[0].SetActive(true); go[1].SetActive(true); Engine.Frame();
        // B dropped at A + (0.9, 0.1) puts its left edge at A + (0.4, 0.1), on the edge of A's 0.8
        // box. On release, B is expected to become A's child at the stored offset (1, 0, 0).
        Drag(go[1], go[0].transform.position + new Vector3(0.9f, 0.1f, 0));
        Assert.Same(go[0].transform, go[1].transform.parent);
        Assert.Equal(new Vector3(1, 0, 0), go[1].transform.localPosition);
        // Dragging A onto (1, 1) carries B to A + (1, 0, 0) = (2, 1), B's own place, so both are
        // counted.
        Drag(go[0], new Vector3(1, 1, 0));
        Assert.Equal(new[] { 1, 0 }, new[] { go[0].GetComponent<SpriteRenderer>().sortingOrder, go[1].GetComponent<SpriteRenderer>().sortingOrder });   // only the last picked is raised
        Assert.True(Vector3.Distance(new Vector3(2, 1, 0), go[1].transform.position) < 0.001f);
        Assert.Equal(2, count.counter);
        Engine.Seconds(1f);
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }

    // Two new-style pieces whose edge triggers meet join through OtherPieceConnector into A's
    // group at their solved offset; the group laid on A's place counts both.
    [Fact]
    public void OtherPieceConnector_EdgesMeetJoinTheGroup_GroupOnItsPlaceCountsBoth()
    {
        // Both pieces start unturned. A's place is (1, 1) and B's is (2, 1), one unit apart.
        Board(2);
        var a = Piece("A", -4, -2, 1, 1, 0); var b = Piece("B", 4, -2, 2, 1, 0);
        // `finals` hold the solved layout: an A at the origin and a B at (1, 0, 0), the offset B
        // is expected to take inside A.
        var finals = new[] { Obj("A"), Obj("B") }; finals[1].transform.position = new Vector3(1, 0, 0);
        var joined = Obj("joined");                                          // the level's onCorrectPlace: its listener 4 plays on a join
        // Piece already gave each piece listeners 0 and 1, so this adds 2, 3 and 4. Only listener
        // 4 switches `joined` on; the other two switch it off.
        foreach (var p in new[] { a, b }) for (int i = 2; i < 5; i++) p.onCorrectPlace.AddPersistentListener(joined, "SetActive", i == 4);
        // A gets a right edge AR that waits for BL, and B gets a left edge BL that waits for AR.
        // Both sit 0.5 off centre under the piece's first child.
        foreach (var (p, side, other) in new[] { (a, 1, "BL"), (b, -1, "AR") })
        {
            var t = Obj(p.name + (side > 0 ? "R" : "L"), p.transform.GetChild(0)); t.transform.localPosition = new Vector3(side * 0.5f, 0, 0);
            var c = Add<BoxCollider>(t); c.isTrigger = true; c.size = new Vector3(0.2f, 0.2f, 0.2f);
            var con = Add<OtherPieceConnector>(t); con.FinalPieces = finals;
            var o = Add<OnTriggerEnterEvent>(t); o.otherName = other; o.onOtherEnter.AddPersistentListener(con, "ConnectToOtherPiece");
            t.SetActive(true);
        }
        // B dropped at A + (1.05, 0.05) puts BL at A + (0.55, 0.05), beside AR at A + 0.5, so the
        // two 0.2 triggers overlap.
        Drag(b.gameObject, a.transform.position + new Vector3(1.05f, 0.05f, 0));
        Assert.Same(a.transform, b.transform.parent);
        Assert.Equal(1f, b.transform.localPosition.x, 3);
        Assert.Contains(b.gameObject, a.connectedPieces);
        Assert.True(joined.activeSelf);
        // The join itself does not count; counting waits for the group to reach A's place.
        Assert.Equal(0, count.counter);
        // A onto (1, 1) brings B to (2, 1), its place, so both pieces are counted.
        Drag(a.gameObject, new Vector3(1, 1, 8));
        Assert.Equal(2, count.counter);
        Engine.Seconds(1f);
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }
}
