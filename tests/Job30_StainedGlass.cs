// Job 30: stained glass. Coloured pieces are dragged from the tray onto the window's slots; a
// slot shows the colour it holds; with every slot holding its own colour the window is whole.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds one stained-glass scene from bare objects, then plays it through the world's
/// helpers: mouse moves, taps, presses and frame or time steps. It checks the results through
/// active flags, piece positions, hint steps and event counts.
/// </summary>
public class Job30_StainedGlass : PuzzleWorld
{
    [Fact]
    public void Job30_StainedGlass_WrongColourStepTakenBack_RightColoursMendWindow()
    {
        // The hint steps read later, 0 and 1 for this window and 6 to 9 in the broken-window test,
        // all lie below the counts passed to Hints.
        Hints(8);
        var root = Obj("Vitraz"); var vc = Add<VitrazCounter>(root);
        // The zoom starts fully opaque and active, and the glass set just below is the object it
        // fades.
        var window = Obj("Window", root.transform); var zoom = Add<ZoomAnimation>(window); zoom.alpha = 1; zoom.isActive = true;
        var mg = Add<MiniGameContrloller>(window); var dummy = Obj("dummy");
        // All four listeners do the same thing, so any close of the mini-game turns the dummy on;
        // the final check reads that as proof of the close.
        for (int i = 0; i < 4; i++) mg.onClose.AddPersistentListener(dummy, "SetActive", true);
        var glass = Obj("Glass", window.transform); zoom.objectForFade = glass;
        var slots = Obj("Slots", glass.transform); var tray = Obj("Tray", glass.transform);
        // The broken and whole objects start the opposite way round from the state the end of the
        // test expects.
        vc.slomljen = Obj("broken"); vc.slomljen.SetActive(true); vc.ceo = Obj("whole");
        // Array index, slot ID and piece colorID are all the same number, so helpers[i] is the
        // right place for pieces[i].
        vc.helpers = new VitrazHelper[2]; vc.pieces = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Slots sit at x = -1 and x = 1, with y = 2 and z = 8; each piece is placed at the
            // same x with y = -2, so every drag is a straight move upwards.
            var s = Obj("Slot", slots.transform); s.transform.position = new Vector3(i * 2 - 1, 2, 8);
            // The trigger is what a dragged piece's OnTriggerEnterEvent meets, and that event is
            // filtered on the name "Slot" that every slot is given.
            var bc = Add<BoxCollider>(s); bc.isTrigger = true; bc.size = new Vector3(0.5f, 0.5f, 0.5f);
            // stepToFinish equal to the slot index is why a right drop into slot i shows up as
            // hint.stepsDone[i].
            var h = Add<VitrazHelper>(s); h.vc = vc; h.ID = i; h.stepToFinish = i; h.pointer = Obj("pointer");
            // Child c stands for colour c; the wrong-colour check reads child 0 of slot 1 after
            // the colour-0 piece lands there.
            for (int c = 0; c < 2; c++) Obj("colour" + c, s.transform);
            // A tap on a filled slot calls ClickOnPlace, which the test uses to take a wrong piece
            // back out.
            Add<ObjectClickEvents>(s).onClick.AddPersistentListener(h, "ClickOnPlace");
            vc.helpers[i] = h; s.SetActive(true);

            var p = Obj("Piece" + i, tray.transform); p.transform.position = new Vector3(i * 2 - 1, -2, 8);
            // startPos is put exactly where the piece starts, so a piece taken back must land at
            // (-1, -2, 8) for piece 0.
            Add<BoxCollider>(p); Add<Animator>(p); var vp = Add<VitrazPiece>(p); vp.colorID = i; vp.startPos = Obj("start" + i, tray.transform).transform; vp.startPos.position = p.transform.position;
            vp.otee = Add<OnTriggerEnterEvent>(p); vp.otee.otherName = "Slot";
            var ev = Add<ObjectClickEvents>(p);
            // A press fires Click and then Press, in the order they were added.
            ev.onPressedEvent.AddPersistentListener(vp, "Click"); ev.onPressedEvent.AddPersistentListener(vp, "Press");
            ev.onDrag.AddPersistentListener(vp, "Drag"); ev.onRelesedEvent.AddPersistentListener(vp, "Release");
            vc.pieces[i] = p; p.SetActive(true);
        }
        // Parents are switched on last, so the whole tree becomes active together; the frame that
        // follows lets the components start.
        slots.SetActive(true); tray.SetActive(true); glass.SetActive(true); window.SetActive(true); root.SetActive(true); Engine.Frame();

        // Drag presses at the piece's screen point and moves in ten equal steps, i / 10, to the
        // target's screen point. It then releases and runs three more frames so the trigger and
        // release handlers can finish.
        void Drag(GameObject g, GameObject to)
        {
            Vector3 a = cam.WorldToScreenPoint(g.transform.position), b = cam.WorldToScreenPoint(to.transform.position);
            Input.mousePosition = a; Input.SetMouseButton(0, true); Engine.Frame();
            for (int i = 1; i <= 10; i++) { Input.mousePosition = Vector3.Lerp(a, b, i / 10f); Engine.Frame(); }
            Input.SetMouseButton(0, false); Engine.Frame(); Engine.Frames(2);
        }
        GameObject piece0 = vc.pieces[0], piece1 = vc.pieces[1], slot0 = vc.helpers[0].gameObject, slot1 = vc.helpers[1].gameObject;

        // Piece 0 carries colour 0 but slot 1 wants colour 1; the piece should vanish into the
        // slot, show colour 0 there and not count as a good place.
        Drag(piece0, slot1);                                     // wrong colour
        Assert.False(piece0.activeSelf);
        Assert.True(slot1.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(vc.helpers[1].goodPlace);
        // Taking the piece out must put it back on its start point and clear the slot's current
        // piece.
        Tap(slot1);                                              // taken out again
        Assert.True(piece0.activeSelf);
        Assert.Equal(new Vector3(-1, -2, 8), piece0.transform.position);
        Assert.Null(vc.helpers[1].current);

        Drag(piece0, slot0);
        Assert.True(hint.stepsDone[0]);
        Drag(piece1, slot1);
        Assert.True(hint.stepsDone[1]);
        // The 2.5 s wait covers the completion sequence that swaps broken for whole and closes the
        // mini-game.
        Engine.Seconds(2.5f);
        Assert.True(vc.ceo.activeSelf);
        Assert.False(vc.slomljen.activeSelf);
        Assert.True(dummy.activeSelf);                           // the mini-game closed
        Assert.Empty(Debug.errors);
    }

    // The flower window: pieces sit in the wrong slots or turned; a tap selects, a tap on another
    // piece swaps the two, a second tap on the selected piece turns it a quarter.
    [Fact]
    public void FlowerVitrazPiece_SwapAndTurnPiecesRight_WindowWholeAndLevelFinished()
    {
        // These selections are static, so they are cleared to stop a selection from an earlier
        // test carrying over.
        Hints(12); FlowerVitrazPiece.selected = null; AssetBar.selected = null;
        var pom = Obj("Pomesan"); var vp = Add<VitrazPomesan>(pom); vp.ceo = Obj("Ceo"); vp.background = Obj("bg"); Add<BoxCollider>(vp.background);
        vp.pointerPokret = Obj("pokret"); vp.pointerKlik = Obj("klik"); pom.SetActive(true);
        var window = Obj("FlowerWindow"); var mg = Add<MiniGameContrloller>(window); mg.onClose.AddPersistentListener(window, "SetActive", false);
        var holder = Obj("Pieces", window.transform); holder.SetActive(true);
        // at[i] is the slot piece i starts in, and x = at * 2 - 2 gives -2, 0 and 2 for slots 0 to
        // 2. Pieces 0 and 1 start in each other's slots, while piece 2 starts in its own slot but
        // turned to 270°.
        int[] at = { 1, 0, 2 }; float[] turn = { 0, 0, 270 };
        var pieces = new FlowerVitrazPiece[3];
        for (int i = 0; i < 3; i++)
        {
            var g = Obj("Piece" + i, holder.transform); g.transform.position = new Vector3(at[i] * 2 - 2, 0, 0); g.transform.eulerAngles = new Vector3(0, 0, turn[i]);
            // Each piece owns two hint steps, 3i for position and 3i + 1 for angle: 0/1, 3/4 and
            // 6/7.
            Add<BoxCollider>(g); var f = pieces[i] = Add<FlowerVitrazPiece>(g); f.finalPosID = i; f.currentPosID = at[i]; f.posStep = 3 * i; f.angleStep = 3 * i + 1;
            Add<ObjectClickEvents>(g).onClick.AddPersistentListener(f, "Click"); g.SetActive(true);
        }
        window.SetActive(true); Engine.Frame();
        Assert.False(pieces[0].goodPlace);
        // A first tap selects piece 0 and a tap on piece 1 swaps them; the ten frames give the
        // move time to finish.
        Tap(pieces[0].gameObject); Engine.Frames(10);
        Tap(pieces[1].gameObject); Engine.Frames(10);                       // swapped
        Assert.True(pieces[0].goodPlace && pieces[1].goodPlace);
        // After the swap piece 0 sits in slot 0, which is x = -2 by the formula above.
        Assert.Equal(new Vector3(-2, 0, 0), pieces[0].transform.position);
        Assert.False(vp.ceo.activeSelf);                                     // the third is still turned
        Tap(pieces[2].gameObject); Engine.Frames(10);
        // Tapping the already selected piece adds a quarter turn, 270 + 90 = 360, which reads back
        // as a z angle of 0.
        Tap(pieces[2].gameObject); Engine.Frames(20);                       // a quarter turn: upright
        Assert.Equal(0f, pieces[2].transform.localEulerAngles.z);
        Assert.True(vp.ceo.activeSelf);
        Assert.False(pom.activeSelf);
        // The 3.5 s wait lets the mini-game close, which runs the listener that turns the window
        // off, and open the level door.
        Engine.Seconds(3.5f);
        Assert.False(window.activeSelf);
        Assert.True(Level.doorOpened);
        Assert.Empty(Debug.errors);
    }

    // The broken window in the room takes the four missing pieces from the inventory bar, one
    // tap with each piece selected; the fourth completes it.
    [Fact]
    public void VitrazPomesan_FourPiecesFromTheBarMendTheBrokenWindowOnce()
    {
        Hints(12); AssetBar.selected = null;
        // Bar items get their selection marker from this prefab, so it is set before any item is
        // selected.
        var sel = Obj("selectState"); Add<Image>(sel); LevelController.instance.SelectStatePrefab = sel;
        var canvas = Obj("AssetCanvas"); Add<Canvas>(canvas); var barGo = Obj("AssetBar", canvas.transform); Add<VerticalLayoutGroup>(barGo);
        string[] names = { "14.6.AB-vitraz-deo4", "14.6.AB-vitraz-deo7", "14.6.AB-vitraz-deo10", "14.6.AB-vitraz-deo15" };
        var items = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var slot = Obj("slot" + i, barGo.transform); Add<Image>(slot);
            var it = items[i] = Obj(names[i], slot.transform); Add<Image>(it); Add<FadeInImage>(it);
            // The item is given an empty linked-asset array rather than none at all.
            var abi = Add<AssetBarItem>(it); abi.connectWithOtherAsset = new GameObject[0];
            Add<UIObjectClickEvents>(it).onPointerClick.AddPersistentListener(abi, "Select");
            it.SetActive(true); slot.SetActive(true);
        }
        var ab = Add<AssetBar>(barGo); ab.assets = new GameObject[0];
        var broken = Box("Broken", null, 0, 0); var vp = Add<VitrazPomesan>(broken); vp.ab = ab; vp.pointerPokret = Obj("pokret");
        // The four children start inactive, and each piece taken from the bar turns one of them
        // on.
        for (int i = 0; i < 4; i++) Obj("deo" + i, broken.transform);
        Add<ObjectClickEvents>(broken).onClick.AddPersistentListener(vp, "AddPieceClick");
        int mended = 0; vp.onAllPieces.AddListener(() => mended++);
        canvas.SetActive(true); barGo.SetActive(true); Engine.Frame();
        // With no bar item selected, a tap on the window must leave its first child off.
        Tap(broken);                                                         // nothing selected: nothing happens
        Assert.False(broken.transform.GetChild(0).gameObject.activeSelf);
        // Each pass selects one bar item and taps the window; the item has to leave the bar every
        // time.
        for (int i = 0; i < 4; i++) { Press(items[i]); Tap(broken); Assert.False(items[i].activeSelf); }
        Assert.All(new[] { 0, 1, 2, 3 }, c => Assert.True(broken.transform.GetChild(c).gameObject.activeSelf));
        Assert.True(hint.stepsDone[6] && hint.stepsDone[7] && hint.stepsDone[8] && hint.stepsDone[9]);
        // After four pieces onAllPieces has fired exactly once.
        Assert.Equal(1, mended);
        Assert.Empty(Debug.errors);
    }
}
