// Job 41: ordered sequences and the piano (Dirka keys tapped through TouchController, CounterTrigger).
using UnityEngine;
using Xunit;

/// <summary>
/// Tests ordered counting in CounterTrigger and its level-1 variant, driven by taps, trigger
/// entries and direct calls. Each element carries the positions it may fill in the sequence, and an
/// element with no position is always wrong. A wrong element fires the mistake event and sets the
/// count back to zero. Reaching maxCounter fires the end event, which is wired to FinishLevel. The
/// last test checks a separate left/right button sequence whose out-of-turn presses are ignored.
/// </summary>
public class Job41_OrderedSequencesAndPiano : LevelRig
{
    /// <summary>
    /// Builds an ordered counter that starts over on a mistake; the tests add their own delay,
    /// collider or object order.
    /// </summary>
    CounterTrigger Counter(int max)
    {
        var ct = Add<CounterTrigger>(Child("counter", root.transform, new Vector3(0, 5, 5)));
        ct.maxCounter = max; ct.ordered = true; ct.resetOnMistake = true;
        return ct;
    }

    [Fact]
    public void Job41_Piano_MelodyInOrderFinishes_WrongKeyResets()
    {
        BuildRoom();
        LevelController.currentLevelID = 20;
        // The collider is checked at the end, because the counter removes it once the delayed end
        // fires.
        var ct = Counter(3); ct.delay = 0.5f; ct.bc = Box<BoxCollider>(ct.gameObject);
        ct.onCounterEndDelay.AddPersistentListener(level, "FinishLevel");
        int mistakes = 0; ct.onMistake.AddListener(() => mistakes++);
        var klavir = Child("klavir", root.transform, Vector3.zero);
        // Order lists the melody positions a key fills: C gets 0 and 2, E gets 1, G gets none, so
        // the melody is C E C and G is never right.
        Dirka Key(string n, float x, params int[] order)
        {
            var k = Child(n, klavir.transform, new Vector3(x, 0, 0)); Box<BoxCollider>(k, false);
            Add<SpriteRenderer>(Child("light", k.transform, new Vector3(x, 0, 0)));
            var d = Add<Dirka>(k); d.counter = ct.gameObject; d.order = order;
            d.playSound = Add<AudioSource>(k); d.playAnimator = Add<Animator>(k);
            var e = Add<ObjectClickEvents>(k);
            // Press, release and click are routed separately, matching the three events
            // ObjectClickEvents raises for a tap.
            e.onPressedEvent.AddPersistentListener(d, "Pressed"); e.onRelesedEvent.AddPersistentListener(d, "Relesed");
            e.onClick.AddPersistentListener(d, "Click");
            return d;
        }
        var c = Key("C", -2, 0, 2); var e1 = Key("E", 0, 1); var g = Key("G", 2);
        Open();

        // Melody C E C: a wrong key in the middle starts it over.
        Tap(c.gameObject); Tap(g.gameObject);
        // CounterTrigger.counter is static, so it is read through the type; C then G gives one
        // mistake and a count back at zero.
        Assert.Equal(0, CounterTrigger.counter);
        Assert.Equal(1, mistakes);
        Tap(c.gameObject); Tap(e1.gameObject);
        Assert.Equal(2, CounterTrigger.counter);
        Assert.False(Finished);
        Tap(c.gameObject);
        // The final C fills position 2, so the count reaches 3 with no new mistake.
        Assert.Equal(1, mistakes);
        // Waits past the 0.5 s delay, so the delayed end event has fired.
        Engine.Seconds(0.6f);
        Assert.Null(ct.GetComponent<BoxCollider>());
        Assert.True(Finished);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Empty(Debug.errors);
    }

    // The objects-in-order variant: onMistake fires only for an object out of order.
    [Fact]
    public void Job41_OrderedObjects_MistakeOnlyForWrongObject()
    {
        BuildRoom();
        // The counter expects object 7, then object 4.
        var ct = Counter(2); ct.orderedObject = new[] { 7, 4 };
        int mistakes = 0; ct.onMistake.AddListener(() => mistakes++);
        Open();
        ct.TriggerCounterWithObject(7);
        Assert.Equal(0, mistakes);
        // A second 7 arrives when 4 is expected, so it is a mistake and the count resets to zero.
        ct.TriggerCounterWithObject(7);
        Assert.Equal(1, mistakes);
        Assert.Equal(0, CounterTrigger.counter);
        // Starting over, 7 then 4 reaches the maximum of 2 with the single earlier mistake.
        ct.TriggerCounterWithObject(7); ct.TriggerCounterWithObject(4);
        Assert.Equal(1, mistakes);
        Assert.Equal(2, CounterTrigger.counter);
    }

    // Music room (level 1): the sticks from its inventory bar beat the drums in order; a wrong drum
    // starts over and takes the sticks away for 0.3 s.
    [Fact]
    public void Job41_MusicRoomDrums_SticksBeatInOrder_Finish_WrongDrumResetsAndFreezesSticks()
    {
        BuildRoom();
        var sel = Obj("selectState"); Add<UnityEngine.UI.Image>(sel); LevelController.instance.SelectStatePrefab = sel;
        var slot = Obj("slot"); Add<UnityEngine.UI.Image>(slot); slot.transform.position = new Vector3(3, -3, 0);
        var pal = Obj("palice", slot.transform); Add<UnityEngine.UI.Image>(pal); Add<FadeInImage>(pal);
        var it = Add<AssetBarItemMuzickoLvl1>(pal); it.connectWithOtherAsset = new GameObject[0]; it.deselektovan = Obj("des"); it.sceneScale = Vector3.one;
        var sticks = Obj("sticks", root.transform); sticks.transform.position = new Vector3(0, -3, 0);
        Add<SpriteRenderer>(sticks); Box<BoxCollider>(sticks, false).size = new Vector3(0.3f, 0.3f, 1);
        // The stick sprite and the bar item point at each other, and the counter is given the same
        // bar item.
        var mc = Add<AssetItemMouseControllerLvl1>(sticks); mc.asset = pal; it.item = sticks;
        slot.SetActive(true); pal.SetActive(true);
        var ct = Add<CounterTriggerLVL1>(Child("counter", root.transform, new Vector3(0, 5, 5)));
        ct.maxCounter = 3; ct.ordered = true; ct.asset = pal;
        ct.onCounterEnd.AddPersistentListener(level, "FinishLevel");
        int wrong = 0; ct.onWrong.AddListener(() => wrong++);
        GameObject Drum(float x, params int[] order)
        {
            var d = Child("drum", root.transform, new Vector3(x, 0, 0)); Box<BoxCollider>(d).size = new Vector3(0.5f, 0.5f, 1);
            var ce = Add<CounterElementLvl1>(d); ce.counter = ct.gameObject; ce.order = order;
            // A drum counts a beat only when an object named "sticks" enters its trigger.
            var t = Add<OnTriggerEnterEvenLvl1>(d); t.otherName = "sticks"; t.onOtherEnter.AddPersistentListener(ce, "Click");
            return d;
        }
        // Positions 0 and 2 on a and 1 on b give the sequence a b a; c has none, so it is always
        // wrong.
        var a = Drum(-2, 0, 2); var b = Drum(0, 1); var c = Drum(2);
        Open();
        // Points the mouse at the screen spot of the sticks' rest position, starts dragging from
        // the bar item and waits for it to settle.
        void TakeSticks() { Input.mousePosition = cam.WorldToScreenPoint(new Vector3(0, -3, 8)); it.SetForDraging(); Engine.Seconds(1); }
        // Two frames on the drum let the trigger enter register; moving back off it makes the next
        // beat a fresh entry.
        void Beat(GameObject d) { sticks.transform.position = d.transform.position; Engine.Frames(2); sticks.transform.position = new Vector3(0, -3, 0); Engine.Frames(2); }
        TakeSticks();
        Beat(a); Beat(c);
        // CounterTriggerLVL1 keeps its own instance count; the wrong drum c zeroes it and stops
        // the dragging.
        Assert.Equal(0, ct.counter); Assert.Equal(1, wrong);
        Assert.False(mc.draging);
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Engine.Seconds(0.4f);
        // After 0.3 s dragging resumes, but the sticks stay hidden and the bar item is still
        // selected, so the sticks must be taken again.
        Assert.True(mc.draging); Assert.False(sticks.activeSelf);
        Assert.Same(pal, AssetBarMuzickoLvl1.selected);
        TakeSticks();
        Beat(a); Beat(b);
        Assert.False(Finished);
        Beat(a);
        Assert.True(Finished);
        Assert.Equal(1, wrong);
        Assert.Empty(Debug.errors);
    }

    // Left/right buttons: L R R R L R L L R finishes; presses out of turn are ignored, not reset.
    [Fact]
    public void Job41_LeftRightButtons_SequenceFinishesLevel_OutOfTurnPressesIgnored()
    {
        BuildRoom();
        // The private static press count outlives each test, so it is set back to zero by
        // reflection.
        typeof(Clicked).GetField("counter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
        var l = Child("ButtonLeft", root.transform, new Vector3(-2, 0, 0)); Box<BoxCollider>(l, false);
        var r = Child("ButtonRight", root.transform, new Vector3(2, 0, 0)); Box<BoxCollider>(r, false);
        Add<ObjectClickEvents>(l).onClick.AddPersistentListener(Add<Clicked>(l), "ClickGame");
        Add<ObjectClickEvents>(r).onClick.AddPersistentListener(Add<Clicked>(r), "ClickGame");
        Open();
        // Against L R R R L R L L R: the first R, the L at the fifth press and the final L are out
        // of turn, leaving eight correct presses.
        foreach (var ch in "RLRRLRLRLLL") Tap(ch == 'L' ? l : r);   // three presses out of turn; one short
        Assert.False(Finished);
        Tap(r);
        Assert.True(Finished);
        Assert.Empty(Debug.errors);
    }
}
