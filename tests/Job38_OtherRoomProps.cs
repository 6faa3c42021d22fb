// Job 38: other room props — the gear machine (ZupcanikPuzzle): gears dragged through TouchController
// onto slots, fuel given, the machine's button checked.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Job38_OtherRoomProps : LevelRig
{
    [Fact]
    public void Job38_GearMachine_GearsOnSlotsAndFuel_Runs_HintKeepsPlacedGearsSlot()
    {
        BuildRoom();
        hints.stepsHint = new int[16]; hints.stepsDone = new bool[16]; hints.stepObject = new GameObject[16];
        var mini = Child("miniGame", root.transform, new Vector3(0, 0, 3)); Add<BoxCollider>(mini).size = new Vector3(0.1f, 0.1f, 0.1f);
        var mgc = Add<MiniGameContrloller>(mini); Add<ObjectClickEvents>(mini);
        for (int i = 0; i < 3; i++) mgc.onClose.AddPersistentListener(mini, "SetActive", true);
        var front = Child("front", mini.transform, Vector3.zero); Add<Animator>(front).SetBool("Front", true);
        Add<SetAnimationBool>(front); Add<ZoomAnimation>(front).objectForFade = Obj("fade");
        var pz = Obj("puzzle", front.transform); pz.SetActive(true);
        var zp = Add<ZupcanikPuzzle>(pz);
        var bg = Child("background", root.transform, new Vector3(0, 0, 9)); zp.background = Add<BoxCollider>(bg); zp.background.size = new Vector3(0.1f, 0.1f, 0.1f);
        zp.button = Obj("button"); zp.redButton = Child("red", root.transform, new Vector3(9, 9, 0)); zp.prekidac = Obj("prekidac");
        zp.pointer = Obj("pointer"); zp.pointerMove = Obj("pointerMove"); Add<PointerAnim>(zp.pointerMove);
        zp.rot1 = Obj("r1"); zp.rot2 = Obj("r2"); zp.rot3 = Obj("r3"); zp.rot4 = Obj("r4");
        foreach (var r in new[] { zp.rot1, zp.rot2, zp.rot3, zp.rot4 }) Add<Animator>(r);
        var gears = Child("gears", pz.transform, Vector3.zero);
        var g = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            g[i] = Child("gear" + i, gears.transform, new Vector3(-3 + 1.5f * i, 1.5f, 0));
            Box<BoxCollider>(g[i], false); Add<SpriteRenderer>(g[i]); Add<Animator>(g[i]);
            var t = Child("tip", g[i].transform, g[i].transform.position); Box<BoxCollider>(t).size = new Vector3(0.3f, 0.3f, 0.3f);
            Add<OnTriggerEnterEvent>(t).otherName = "slot";
            var teeth = Child("teeth", g[i].transform, g[i].transform.position); Add<SpriteRenderer>(teeth); Add<Animator>(teeth);
            var e = Add<ObjectClickEvents>(g[i]);
            e.onPressedEvent.AddPersistentListener(zp, "Press", i + 4); e.onDrag.AddPersistentListener(zp, "Drag", i + 4);
            e.onRelesedEvent.AddPersistentListener(zp, "Release", i + 4);
            zp.zupcanici.Add(new ZupcanikPuzzle.Zupcanik { finalPositions = new List<int> { i + 1 } });
        }
        var slots = Child("slots", root.transform, Vector3.zero);
        for (int i = 0; i < 6; i++) Box<BoxCollider>(Child("slot", slots.transform, new Vector3(-2.5f + i, -1, 0.5f))).size = new Vector3(0.4f, 0.4f, 1);
        Vector3 Slot(int i) { return new Vector3(-2.5f + i, -1, 0); }
        Open();

        // Gear 0 on its slot, gear 1 on a wrong one; the hint sends gear 1 back but slot 1 stays taken.
        Drag(g[0], Slot(1)); Drag(g[1], Slot(3));
        Assert.Equal(1, zp.zupcanici[0].pos); Assert.Equal(3, zp.zupcanici[1].pos);
        zp.ResetForHint();
        Assert.Equal(-1, zp.zupcanici[1].pos);
        Engine.Seconds(0.2f);
        Drag(g[2], Slot(1));
        Assert.Equal(-1, zp.zupcanici[2].pos);
        Assert.Equal(new Vector3(0, 1.5f, 0), g[2].transform.position);

        // Every gear on its slot; without fuel the button only flicks the switch.
        for (int i = 1; i < 5; i++) Drag(g[i], Slot(i + 1));
        zp.Check();
        Assert.True(zp.prekidac.activeSelf);
        Engine.Seconds(0.6f);
        Assert.False(zp.prekidac.activeSelf);
        Assert.False(zp.button.activeSelf);
        zp.SetGorivo();
        zp.Check();
        Assert.Equal(1, g[0].GetComponent<Animator>().GetInteger("direction"));
        Assert.Equal(2, g[1].GetComponent<Animator>().GetInteger("direction"));
        Engine.Seconds(2.5f);
        Assert.True(zp.button.activeSelf);
        Assert.False(zp.redButton.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.Null(mini.GetComponent<BoxCollider>());
        Assert.Empty(Debug.errors);
    }
}
