using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class Job34_MathsAndNumbers : PairsRoom
{
    [Fact]
    public void Job34_NumberStar_AllFiveLinesMaking18_FinishTheLevel()
    {
        var go = Obj("Calculator", level.transform); Add<Animator>(go);
        var calc = Add<Calculator>(go); calc.onSwitch = new UnityEvent(); calc.lvl = level; calc.boxcolider = true;
        calc.objFunct = Add<ObjectFunctions>(go); calc.oec = Add<OnEnableCloud>(Obj("Cloud")); calc.board = Add<BoxCollider>(Obj("Board"));
        calc.pos = new Vector3[11];
        Vector3 Slot(int i) { return new Vector3(i % 4 * 2 - 3, i / 4 * 2 - 2, 0); }
        calc.numbers = Enumerable.Range(0, 11).Select(i => { var s = Obj("Slot" + i, go.transform); s.transform.position = Slot(i) + Vector3.forward * 0.1f;
            var c = Add<BoxCollider>(s); c.isTrigger = true; c.size = Vector3.one * 0.5f; Add<NumberCheck>(s); s.SetActive(true); return s; }).ToArray();
        // pieces named by sprite 1..11; piece v in slot v-1 solves it (every line through the centre 6 makes 18)
        Jednacina.clickedObj = null;
        calc.boxcolliders = Enumerable.Range(1, 11).Select(v => { var p = Tappable("Piece" + v, null, Slot(v == 1 ? 1 : v == 2 ? 0 : v - 1), null, null);
            Add<SpriteRenderer>(p).sprite = new Sprite { name = v.ToString() }; Add<Animator>(p); Add<OnTriggerEnterEvent>(p).otherName = "";
            var j = Add<Jednacina>(p); j.calc = calc; p.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(j, "GetClickTriangle");
            var c = p.GetComponent<BoxCollider>(); c.size = Vector3.one * 0.5f; p.SetActive(true); return c; }).ToArray();
        go.SetActive(true); Engine.Frames(3);
        GameObject Piece(int v) { return calc.boxcolliders[v - 1].gameObject; }
        Tap(Piece(1)); Tap(Piece(3)); Engine.Seconds(2f);  // a swap that leaves lines off 18: nothing happens
        Assert.Equal(0, finished);
        Tap(Piece(3)); Tap(Piece(1)); Tap(Piece(1)); Tap(Piece(2));   // swapped back, then 1 and 2 put right
        // The stand-in sends OnTriggerStay one physics step after Enter, later than the 0.02 s check reads
        // the slots; the check runs again once NumberCheck holds the swapped pieces.
        Engine.Frames(2); calc.CheckCalculator(); Engine.Seconds(2f);
        Assert.Equal(new[] { 18, 18, 18, 18, 18 }, new[] { calc.Line1, calc.Line2, calc.Line3, calc.Line4, calc.Line5 });
        Assert.Equal(1, finished);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
    }

    [Fact]
    public void Job34_Ekg_WrappingASegmentToItsPlaceMarksThatSegmentsHintStep()
    {
        var hint = Add<HintWithAssets>(Obj("Hint")); HintWithAssets.instance = hint;
        hint.stepsDone = new bool[20]; hint.stepsHint = new int[20]; hint.stepObject = new GameObject[20];
        var ekg = Add<EKG>(Obj("EKG")); ekg.numbers = new DisplayNumber8Segments[0]; ekg.pointer = Obj("pointer");
        ekg.nosac = Obj("Nosac"); Add<MiniGameContrloller>(ekg.nosac).onClose = new UnityEvent();
        for (int i = 0; i < 9; i++) ekg.nosac.GetComponent<MiniGameContrloller>().onClose.AddPersistentListener(ekg.nosac, "SetActive", true);
        ekg.segments = new GameObject[2]; ekg.kardiograms = new GameObject[2];
        for (int j = 0; j < 2; j++)
        {
            ekg.segments[j] = Obj("Segment" + j);
            for (int c = 0; c < 3; c++) Obj("wave" + c, ekg.segments[j].transform).SetActive(c == 0);
            ekg.kardiograms[j] = Obj("Kardiogram" + j); Add<FadeInSprite>(ekg.kardiograms[j]); ekg.kardiograms[j].SetActive(true);
        }
        ekg.order = new[] { 1, 0 }; ekg.goodOrder = new bool[2];
        ekg.gameObject.SetActive(true); Engine.Frame();
        for (int k = 0; k < 3; k++) ekg.Click(ekg.segments[1]);   // segment 1 goes round to wave 0, its place
        Assert.True(ekg.goodOrder[1]);
        Assert.True(hint.stepsDone[11]);
        Assert.False(hint.stepsDone[8] || hint.stepsDone[10]);  // segment 0 is still untouched
        Assert.True(Playing(SoundsController.SOUND_IDS.SPIN_SOUND));   // not solved yet: digits reshuffled
    }
}
