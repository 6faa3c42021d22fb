// Job 41: ordered sequences and the piano (Dirka keys tapped through TouchController, CounterTrigger).
using UnityEngine;
using Xunit;

public class Job41_OrderedSequencesAndPiano : LevelRig
{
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
        var ct = Counter(3); ct.delay = 0.5f; ct.bc = Box<BoxCollider>(ct.gameObject);
        ct.onCounterEndDelay.AddPersistentListener(level, "FinishLevel");
        int mistakes = 0; ct.onMistake.AddListener(() => mistakes++);
        var klavir = Child("klavir", root.transform, Vector3.zero);
        Dirka Key(string n, float x, params int[] order)
        {
            var k = Child(n, klavir.transform, new Vector3(x, 0, 0)); Box<BoxCollider>(k, false);
            Add<SpriteRenderer>(Child("light", k.transform, new Vector3(x, 0, 0)));
            var d = Add<Dirka>(k); d.counter = ct.gameObject; d.order = order;
            d.playSound = Add<AudioSource>(k); d.playAnimator = Add<Animator>(k);
            var e = Add<ObjectClickEvents>(k);
            e.onPressedEvent.AddPersistentListener(d, "Pressed"); e.onRelesedEvent.AddPersistentListener(d, "Relesed");
            e.onClick.AddPersistentListener(d, "Click");
            return d;
        }
        var c = Key("C", -2, 0, 2); var e1 = Key("E", 0, 1); var g = Key("G", 2);
        Open();

        // Melody C E C: a wrong key in the middle starts it over.
        Tap(c.gameObject); Tap(g.gameObject);
        Assert.Equal(0, CounterTrigger.counter);
        Assert.Equal(1, mistakes);
        Tap(c.gameObject); Tap(e1.gameObject);
        Assert.Equal(2, CounterTrigger.counter);
        Assert.False(Finished);
        Tap(c.gameObject);
        Assert.Equal(1, mistakes);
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
        var ct = Counter(2); ct.orderedObject = new[] { 7, 4 };
        int mistakes = 0; ct.onMistake.AddListener(() => mistakes++);
        Open();
        ct.TriggerCounterWithObject(7);
        Assert.Equal(0, mistakes);
        ct.TriggerCounterWithObject(7);
        Assert.Equal(1, mistakes);
        Assert.Equal(0, CounterTrigger.counter);
        ct.TriggerCounterWithObject(7); ct.TriggerCounterWithObject(4);
        Assert.Equal(1, mistakes);
        Assert.Equal(2, CounterTrigger.counter);
    }
}
