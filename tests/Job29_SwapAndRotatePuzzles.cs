// Job 29: swap puzzle (Puzzle3_3). Two taps swap two pieces; each place's trigger reports its own
// piece; with every place filled the picture is shown assembled and the level finishes.
using UnityEngine;
using Xunit;

public class Job29_SwapAndRotatePuzzles : PuzzleWorld
{
    [Fact]
    public void Job29_SwapAndRotatePuzzles_WrongSwapLeavesItOpen_RightSwapsFinishLevel()
    {
        var room = Obj("Room", level.transform); var front = Obj("Front", room.transform); Add<Animator>(front).SetBool("Front", true);
        var pz = Obj("Puzzle", front.transform); var p = Add<Puzzle3_3>(pz);
        p.places = new GameObject[3]; p.colliders = new BoxCollider[3]; p.oldPlaces = new Vector3[3];
        p.potrait = Add<BoxCollider>(front); p.potrait.enabled = false;   // off while the puzzle is in front
        p.background = Add<BoxCollider>(Obj("bg")); p.sastavljeno = Obj("assembled"); p.rastureno = Obj("scattered");
        var pieces = new GameObject[3];
        int[] startAt = { 1, 2, 0 };                      // piece i starts on place startAt[i]
        for (int i = 0; i < 3; i++)
        {
            var place = Obj("Place" + i, pz.transform); place.transform.position = new Vector3(i * 2 - 2, 0, 0.6f);
            var t = Add<BoxCollider>(place); t.isTrigger = true; t.size = new Vector3(0.2f, 0.2f, 0.2f);
            var ev = Add<OnTriggerEnterEvent>(place); ev.otherName = "P" + i;
            ev.onOtherEnter.AddPersistentListener(p, "onCorrectPosition"); ev.onOtherExit.AddPersistentListener(p, "onIncorrectPosition");
            p.places[i] = place; place.SetActive(true);
        }
        for (int i = 0; i < 3; i++)
        {
            pieces[i] = Obj("P" + i, pz.transform); pieces[i].transform.position = new Vector3(startAt[i] * 2 - 2, 0, 0);
            Add<SpriteRenderer>(pieces[i]); p.colliders[i] = Add<BoxCollider>(pieces[i]); Obj("selected", pieces[i].transform);
            Add<ObjectClickEvents>(pieces[i]).onClick.AddPersistentListener(p, "SelectPiece", pieces[i]);
            pieces[i].SetActive(true);
        }
        pz.SetActive(true); front.SetActive(true); room.SetActive(true); Engine.Frames(2);

        Tap(pieces[0]);
        Assert.True(pieces[0].transform.GetChild(0).gameObject.activeSelf);   // selected piece is marked
        Tap(pieces[2]);                                    // P0 home, P2 now on place 1: not done
        Assert.Equal(new Vector3(-2, 0, 0), pieces[0].transform.position);
        Engine.Seconds(2);
        Assert.False(p.sastavljeno.activeSelf);
        Assert.False(Level.doorOpened);

        Tap(pieces[2]); Tap(pieces[1]);
        Engine.Seconds(2);
        Assert.True(p.sastavljeno.activeSelf);
        Assert.False(p.rastureno.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.True(Level.doorOpened);
        Assert.True(nextBtn.activeSelf);
        Assert.Empty(Debug.errors);
    }
}
