// Job 39: dominoes (DominaPiece dragged through TouchController onto DominaPlaceHolder slots, DomineController).
using UnityEngine;
using Xunit;

/// <summary>
/// The domino test builds its scene on the same LevelRig helpers.
/// </summary>
public class Job39_Dominoes : LevelRig
{
    [Fact]
    public void Job39_Dominoes_MatchingChain_OpensBox_MismatchDoesNot()
    {
        BuildRoom();
        // miniGame has a 0.1 cube collider and holds the zoomed board.
        var mini = Child("miniGame", root.transform, new Vector3(0, 0, 3)); Add<BoxCollider>(mini).size = new Vector3(0.1f, 0.1f, 0.1f);
        var mgc = Add<MiniGameContrloller>(mini);
        // onClose gets seven listeners, each calling SetActive(true) on miniGame.
        for (int i = 0; i < 7; i++) mgc.onClose.AddPersistentListener(mini, "SetActive", true);
        var front = Child("front", mini.transform, Vector3.zero); Add<Animator>(front).SetBool("Front", true);
        Add<SetAnimationBool>(front); Add<ZoomAnimation>(front).objectForFade = Obj("fade");
        var board = Child("board", front.transform, Vector3.zero);
        var dc = Add<DomineController>(board);
        var otvorena = Obj("otvorena", root.transform); Add<BoxCollider>(otvorena).enabled = false;
        dc.otvorena = otvorena; dc.pointer = Obj("pointer");
        var pieces = Child("pieces", board.transform, Vector3.zero);
        // The children of each piece are body, pips1, pips2, end0 and end1 in that order, so
        // GetChild(3) is end0, the left end. Each end is a trigger that looks for objects named
        // "dot".
        DominaPiece Piece(string n, float x, int l, int r)
        {
            var p = Obj(n, pieces.transform); p.transform.position = new Vector3(x, 1.5f, 0);
            Box<BoxCollider>(p, false).size = new Vector3(2, 1, 0.5f); Add<SpriteRenderer>(p);
            Child("body", p.transform, p.transform.position);
            for (int side = 1; side <= 2; side++)
            {
                var pips = Child("pips" + side, p.transform, p.transform.position);
                for (int v = 1; v <= 4; v++) { var g = Obj("v" + v, pips.transform); Add<SpriteRenderer>(g); }
            }
            for (int end = 0; end < 2; end++)
            {
                // end0 sits 0.5 left of the piece centre and end1 0.5 right, matching the one-unit
                // spacing of the slots.
                var t = Child("end" + end, p.transform, p.transform.position + new Vector3(end == 0 ? -0.5f : 0.5f, 0, 0));
                Box<BoxCollider>(t).size = new Vector3(0.3f, 0.3f, 0.3f); Add<OnTriggerEnterEvent>(t).otherName = "dot";
            }
            // The piece values are A 2|3, B 3|4 and C 4|1.
            var d = Add<DominaPiece>(p); d.left = l; d.right = r;
            var e = Add<ObjectClickEvents>(p);
            e.onPressedEvent.AddPersistentListener(d, "Press"); e.onDrag.AddPersistentListener(d, "Drag");
            e.onRelesedEvent.AddPersistentListener(d, "Release"); e.onClick.AddPersistentListener(d, "Click");
            p.SetActive(true);
            return d;
        }
        var a = Piece("A", -3, 2, 3); var b = Piece("B", 0, 3, 4); var c = Piece("C", 3, 4, 1);
        var slots = Child("slots", pieces.transform, Vector3.zero); dc.positions = slots;
        var dots = new DominaPlaceHolder[6];
        for (int i = 0; i < 6; i++)
        {
            // There are six slots at x -2.5 to 2.5 and y -1; a currentNumber of -1 marks an empty
            // slot.
            var s = Child("dot", slots.transform, new Vector3(-2.5f + i, -1, 0.5f)); Box<BoxCollider>(s).size = new Vector3(0.4f, 0.4f, 1);
            dots[i] = Add<DominaPlaceHolder>(s); dots[i].currentNumber = -1; dots[i].pointer = Child("p", s.transform, Vector3.zero);
            Add<SpriteRenderer>(Child("ps", dots[i].pointer.transform, Vector3.zero));
        }
        for (int i = 0; i < 6; i++)
            dots[i].connectedDots = i == 0 ? new[] { dots[1].gameObject } : i == 5 ? new[] { dots[4].gameObject } : new[] { dots[i - 1].gameObject, dots[i + 1].gameObject };
        // stepsHint is given two entries, 2 and 3.
        hints.stepsHint = new[] { 2, 3 };
        Open();

        // Over(first) is the point midway between slots first and first+1. For example, Over(0)
        // gives x -2, which puts the ends at -2.5 and -1.5, on slots 0 and 1.
        Vector3 Over(int first) { return new Vector3(-2.5f + first + 0.5f, -1, 0); }
        // Wrong chain A C B: the board is full, but touching ends 3|4 and 1|3 differ.
        Drag(a.gameObject, Over(0)); Drag(c.gameObject, Over(2)); Drag(b.gameObject, Over(4));
        // The slots read each piece's left value and then its right one, in chain order.
        Assert.Equal(new[] { 2, 3, 4, 1, 3, 4 }, System.Array.ConvertAll(dots, d => d.currentNumber));
        Engine.Seconds(1);
        Assert.False(otvorena.activeSelf);
        Assert.True(mini.activeSelf);

        // B dropped across A's and C's slots is refused; lifted again by its lower edge (clear of A and C),
        // it leaves their slots as they were. Then the right chain: B off the board, C to the end, B in
        // the middle (drags pass over free space, as a finger does).
        Drag(b.gameObject, new Vector3(0, 1.5f, 0)); Drag(b.gameObject, new Vector3(-1, -1.3f, 0));
        // B's left end is still touching slot 1, whose domina is A.
        Assert.Same(a.gameObject, b.transform.GetChild(3).GetComponent<OnTriggerEnterEvent>().otherObj.GetComponent<DominaPlaceHolder>().domina);
        // The grab point is 0.4 below B's centre.
        Drag(b.gameObject, new Vector3(0, 1.1f, 0), Vector3.down * 0.4f);
        Assert.Equal(new[] { 3, 4 }, new[] { dots[1].currentNumber, dots[2].currentNumber });
        Assert.Same(a.gameObject, dots[1].domina);
        // C goes to slots 4 and 5 (4|1), and then B to slots 2 and 3 (3|4).
        Drag(c.gameObject, new Vector3(3, 1.5f, 0)); Drag(c.gameObject, Over(4)); Drag(b.gameObject, Over(2));
        Assert.Equal(new[] { 2, 3, 3, 4, 4, 1 }, System.Array.ConvertAll(dots, d => d.currentNumber));
        // After 2.5 s the mini game is gone, the open object shows with its collider enabled, and
        // touch is interactable again.
        Engine.Seconds(2.5f);
        Assert.False(mini.activeSelf);
        Assert.True(otvorena.activeSelf);
        Assert.True(otvorena.GetComponent<BoxCollider>().enabled);
        Assert.True(TouchController.interactable);
        Assert.Empty(Debug.errors);
    }
}
