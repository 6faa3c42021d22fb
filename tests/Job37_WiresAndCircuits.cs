// Job 37: wires and circuits — the fuse box (Glinerica): test the wire with the tester, then put the fuse in.
using UnityEngine;
using Xunit;

public class Job37_WiresAndCircuits : LevelRig
{
    [Fact]
    public void Job37_WiresAndCircuits_TesterFindsWire_FuseInFinishes_WrongOrderDoesNothing()
    {
        BuildRoom();
        var box = Child("FuseBox", root.transform, Vector3.zero); Add<BoxCollider>(box).size = new Vector3(0.1f, 0.1f, 0.1f);
        var boxAnim = Add<Animator>(box); boxAnim.SetBool("Front", true);
        var inner = Child("inner", Child("door", box.transform, Vector3.zero).transform, Vector3.zero);
        Glinerica Item(string n, Transform parent, Vector3 pos, string onClick)
        {
            var g = Child(n, parent, pos); Box<BoxCollider>(g, false); Add<Animator>(g); Add<SpriteRenderer>(g);
            var gl = Add<Glinerica>(g); gl.lvl = level; gl.anim = boxAnim;
            Add<ObjectClickEvents>(g).onClick.AddPersistentListener(gl, onClick);
            return gl;
        }
        var tester = Item("Glinerica", root.transform, new Vector3(-3, 2, 0), "Click");
        var fuse = Item("Osigurac", root.transform, new Vector3(3, 2, 0), "Click");
        var wire = Item("zica", root.transform, new Vector3(-3, -2, 0), "OnRightClick");
        var burnt = Obj("burnt", root.transform); wire.ObjToShow = new[] { burnt }; wire.ObjToHide = new GameObject[0];
        var slot = Item("slot", inner.transform, new Vector3(3, -2, 0), "OnOsiguracClick");
        var fuseIn = Obj("fuseIn", root.transform); slot.ObjToShow = new[] { fuseIn }; slot.ObjToHide = new GameObject[0];
        Open();

        // Wrong order: the tester picked, then the empty fuse slot tapped — nothing happens.
        Tap(tester.gameObject);
        Assert.True(tester.GetComponent<Animator>().GetBool("play"));
        Tap(slot.gameObject);
        Assert.False(Finished);
        Assert.False(fuseIn.activeSelf);

        // Right: the tester on the wire shows the fault, then the fuse goes into its slot.
        Tap(wire.gameObject);
        Assert.False(wire.gameObject.activeSelf);
        Assert.True(burnt.activeSelf);
        Tap(fuse.gameObject);
        Assert.False(tester.GetComponent<Animator>().GetBool("play"));
        Tap(slot.gameObject);
        Assert.True(Finished);
        Assert.True(fuseIn.activeSelf);
        Assert.Null(box.GetComponent<BoxCollider>());
        Engine.Seconds(2.5f);
        Assert.False(boxAnim.GetBool("Front"));
        Assert.False(box.activeSelf);
        Assert.True(nextBtn.activeSelf);
        Assert.Empty(Debug.errors);
    }
}
