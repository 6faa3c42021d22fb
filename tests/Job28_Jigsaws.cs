// Job 28: jigsaws. Pieces are pressed, dragged and released through TouchController taps and the
// engine's mouse drag; a piece laid on its place at the right turn snaps and counts.
using UnityEngine;
using Xunit;

public class Job28_Jigsaws : PuzzleWorld
{
    GameObject board; Counter count;

    void Board(int pieces)
    {
        board = Obj("Board"); Add<ObjectFunctions>(board);
        var c = Obj("Counter"); count = Add<Counter>(c); count.finishCounter = pieces;
        count.onFinishCounter.AddPersistentListener(level, "FinishLevel"); c.SetActive(true);
        board.SetActive(true);
    }

    // A piece at (x, y) that belongs on a place at (px, py); it starts `turns` quarter turns off.
    PuzzlePieceNew Piece(string name, float x, float y, float px, float py, int turns)
    {
        var place = Obj(name + "Place", board.transform); place.transform.position = new Vector3(px, py, 8);
        var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 0.2f); place.SetActive(true);
        var go = Obj(name, board.transform); go.transform.position = new Vector3(x, y, 8); go.transform.eulerAngles = new Vector3(0, 0, -90 * turns);
        Add<SpriteRenderer>(go); var p = Add<PuzzlePieceNew>(go); p.bc = Add<BoxCollider>(go);
        p.correctPlace = place; p.order = -1; p.rotateOnClick = true; p.rotation = turns; p.maxMoveForRotation = 0.1f;
        p.xMin = -6; p.xMax = 6; p.yMin = -4; p.yMax = 4; p.xMaxMinRoationDiference = 0.5f; p.yMaxMinRoationDiference = 0.5f;
        p.onCorrectPlace.AddPersistentListener(count, "IncriseCounter");
        p.onCorrectPlace.AddPersistentListener(p, "DisableAllColliders");
        var ev = Add<ObjectClickEvents>(go);
        ev.onPressedEvent.AddPersistentListener(p, "Pressed"); ev.onDrag.AddPersistentListener(p, "Draging"); ev.onRelesedEvent.AddPersistentListener(p, "Relese");
        Obj("shape", go.transform).SetActive(true);
        go.SetActive(true); Engine.Frame();
        return p;
    }

    void Drag(GameObject g, Vector3 to)
    {
        Vector3 a = cam.WorldToScreenPoint(g.transform.position), b = cam.WorldToScreenPoint(to);
        Input.mousePosition = a; Input.SetMouseButton(0, true); Engine.Frame();
        for (int i = 1; i <= 10; i++) { Input.mousePosition = Vector3.Lerp(a, b, i / 10f); Engine.Frame(); }
        Input.SetMouseButton(0, false); Engine.Frame(); Engine.Frames(2);
    }

    [Fact]
    public void Job28_Jigsaws_TurnedPieceDoesNotSnap_RightTurnSnapsAndFinishesLevel()
    {
        Board(2);
        var a = Piece("A", -4, -2, 1, 1, 0);
        var b = Piece("B", 4, -2, -1, 1, 1);
        Drag(a.gameObject, new Vector3(1, 1, 8));
        Assert.Equal(1, count.counter);
        Drag(b.gameObject, new Vector3(-1, 1, 8));       // a quarter turn off: stays loose
        Assert.Equal(1, count.counter);
        for (int i = 0; i < 3; i++) { Tap(b.gameObject); Engine.Seconds(0.3f); }   // three taps turn it right round
        Assert.Equal(0, b.rotation);
        Assert.Equal(2, count.counter);
        Engine.Seconds(1f);
        Assert.True(Level.doorOpened);
        Assert.True(nextBtn.activeSelf);
    }

    [Fact]
    public void PuzzlePieceNew_FullTurnGivesBackTheSameBounds()
    {
        Board(2);
        var a = Piece("A", 0, 0, 5, 3, 0);
        for (int i = 0; i < 4; i++) { Tap(a.gameObject); Engine.Seconds(0.3f); }
        Drag(a.gameObject, new Vector3(9, 0, 8));
        Assert.Equal(6f, a.transform.localPosition.x, 3);
    }

    [Fact]
    public void MovePeaces_FourPiecesFinishTheLevel_AlsoOnReplay()
    {
        for (int play = 0; play < 2; play++)
        {
            Level.doorOpened = false; cam.transform.position = new Vector3(0, 0, -10);   // the finish zooms the camera out to 0
            var root = Obj("LevelRoot"); var call = Add<CallAnimationPuzzleGame>(Obj("Caller", root.transform)); Add<Level>(root).enabled = false;
            var lvl = root.GetComponent<Level>(); lvl.id = 999; lvl.room = "Test"; lvl.toNextLvl = Obj("next"); lvl.door = Obj("door", root.transform);
            typeof(Level).GetField("doorAnimator", Flags).SetValue(lvl, Add<Animator>(lvl.door));
            var holder = Obj("Holder", root.transform); var puzzle = Obj("Puzzle", holder.transform); Add<Animator>(puzzle);
            var slots = Obj("Slots", puzzle.transform); call.puzzle = puzzle;
            var pieces = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var s = Obj("P" + i, slots.transform); s.transform.position = new Vector3(i * 2 - 3, 2, -4.9f); Add<BoxCollider2D>(s).isTrigger = true; s.SetActive(true);
                pieces[i] = Obj("P" + i, slots.transform); pieces[i].transform.position = new Vector3(i * 2 - 3, -2, -4.9f); Add<BoxCollider2D>(pieces[i]); Add<MovePeaces>(pieces[i]); pieces[i].SetActive(true);
            }
            slots.SetActive(true); puzzle.SetActive(true); holder.SetActive(true); call.gameObject.SetActive(true); root.SetActive(true); Engine.Frame();
            // MovePeaces lays a dragged piece at depth 5.1 from the camera: the puzzle plane.
            foreach (var p in pieces) Drag(p, p.transform.position + new Vector3(0, 4, 0));
            Assert.True(lvl.toNextLvl.activeSelf || Engine.RunUntil(() => lvl.toNextLvl.activeSelf, 2));
            Object.Destroy(root); Engine.Frame();
        }
    }
}
