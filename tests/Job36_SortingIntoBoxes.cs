// Job 36: sorting pieces into boxes (Slovo1 pieces dragged through TouchController, Counter).
using UnityEngine;
using Xunit;

public class Job36_SortingIntoBoxes : LevelRig
{
    [Fact]
    public void Job36_SortingIntoBoxes_RightBoxesFinish_WrongBoxSendsPiecesBack()
    {
        BuildRoom();
        var counterGo = Child("counter", root.transform, Vector3.zero);
        var counter = Add<Counter>(counterGo); counter.finishCounter = 2;
        counter.onFinishCounter.AddPersistentListener(level, "FinishLevel");
        GameObject Box(string n, float x)
        {
            var b = Child(n, root.transform, new Vector3(x, -3, 1)); Box<BoxCollider>(b).size = new Vector3(1.5f, 1.5f, 3); return b;
        }
        var grcka = Box("kutijaGrcka", -3); var rim = Box("kutijaRim", 3);
        Slovo1 Piece(string n, float x, int kutija, GameObject box)
        {
            var p = Child(n, root.transform, new Vector3(x, 2, 0));
            Box<BoxCollider>(p, false).size = new Vector3(0.5f, 0.5f, 0.5f); Add<SpriteRenderer>(p);
            var s = Add<Slovo1>(p); s.kutija = kutija; s.counter = counterGo; s.boxPosition = box.transform;
            var e = Add<ObjectClickEvents>(p);
            e.onPressedEvent.AddPersistentListener(s, "Pressed"); e.onRelesedEvent.AddPersistentListener(s, "Relesed");
            e.onDrag.AddPersistentListener(s, "Move"); e.onClick.AddPersistentListener(s, "Clicked");
            return s;
        }
        var a = Piece("a", -1, 1, grcka); var b = Piece("b", 1, 2, rim);
        Open();

        // Right box for a, then b dropped on a's box: a is sent back and the count reset.
        Drag(a.gameObject, grcka.transform.position + new Vector3(0, 0, -1));
        Assert.Equal(1, counter.counter);
        Assert.False(a.GetComponent<Collider>().enabled);
        Drag(b.gameObject, grcka.transform.position + new Vector3(0, 0, -1));
        Assert.Equal(0, counter.counter);
        Assert.True(a.GetComponent<Collider>().enabled);
        Engine.Seconds(2);
        Assert.True(Vector3.Distance(new Vector3(-1, 2, 0), a.transform.position) < 0.01f);
        Assert.True(Vector3.Distance(new Vector3(1, 2, 0), b.transform.position) < 0.01f);
        Assert.False(Finished);

        // Both pieces into their own boxes.
        Drag(a.gameObject, grcka.transform.position + new Vector3(0, 0, -1));
        Drag(b.gameObject, rim.transform.position + new Vector3(0, 0, -1));
        Assert.Equal(2, counter.counter);
        Engine.Frame();
        Assert.True(Finished);
        Assert.Empty(Debug.errors);
    }
}
