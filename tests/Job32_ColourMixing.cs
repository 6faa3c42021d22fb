using System.Linq;
using UnityEngine;
using Xunit;

public class Job32_ColourMixing : PairsRoom
{
    [Fact]
    public void Job32_ArtRoomVials_GreenOrangePurpleMixedInOrder_FinishTheLevel()
    {
        MoveColors.blue = MoveColors.red = MoveColors.yellow = false;
        var shelf = Obj("Shelf"); var vial = Obj("Vial"); var prefab = Obj("VialPrefab"); Add<MeshRenderer>(prefab);
        var mixer = Obj("Mixer", level.transform); var cc = Add<ClickedColor>(mixer);
        cc.prifab = prefab; cc.parent = shelf; cc.vial = vial;
        GameObject Piece(string name, float x) { var p = Obj(name); p.transform.position = new Vector3(x, 0, 0); Add<BoxCollider>(p); Add<MoveColors>(p); p.SetActive(true); return p; }
        GameObject blue = Piece("ColorBlue", -2), red = Piece("ColorRed", 0), yellow = Piece("ColorYellow", 2);
        shelf.SetActive(true); vial.SetActive(true); mixer.SetActive(true);
        foreach (var pair in new[] { (blue, yellow), (red, yellow), (blue, red) }) { Tap(pair.Item1); Tap(pair.Item2); Engine.Frame(); }
        Assert.Equal(new[] { "Green", "Orange", "Purple" }, new[] { 0, 1, 2 }.Select(i => shelf.transform.GetChild(i).name));
        Color orange = shelf.transform.GetChild(1).GetComponent<Renderer>().material.GetColor("_Color");
        Assert.True(orange.r > 0.9f && orange.g > 0.3f && orange.g < 0.7f && orange.b < 0.1f);
        Assert.False(vial.activeSelf);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Job32_Glasses_TakingRedOffAnOrangeLensLeavesYellow()
    {
        var bar = Add<AssetBar>(Obj("AssetBar")); AssetBar.instance = bar;
        bar.assets = new[] { "Yellow", "Red", "Blue" }.Select(n => { var a = Obj(n); Obj("icon", a.transform); return a; }).ToArray();
        var n = Add<NaocareMove>(Obj("Glasses"));
        n.redDeo = Obj("red"); n.yellowDeo = Obj("yellow"); n.blueDeo = Obj("blue"); n.pointer = Obj("pointer");
        n.numbers = Enumerable.Range(0, 6).Select(i => Obj("n" + i)).ToArray();
        n.redDeo.SetActive(true); n.yellowDeo.SetActive(true); n.current = "orange";   // red and yellow fitted
        n.Unequip("red");
        Assert.Equal("yellow", n.current);
        Assert.False(n.redDeo.activeSelf); Assert.True(n.yellowDeo.activeSelf);
        Assert.True(bar.assets[1].transform.GetChild(0).gameObject.activeSelf);       // the red lens back in the bar
        Assert.True(n.numbers[5].activeSelf);
    }

    [Fact]
    public void Job32_ArtRoomPieces_RedAndYellowPouredIntoTheVial_MakeAnOrangeVial()
    {
        var shelf = Obj("Shelf"); var empty = Obj("Empty"); Add<MeshRenderer>(empty); Add<BoxCollider>(empty).isTrigger = true;
        var prefab = Obj("VialPrefab"); Add<MeshRenderer>(prefab);
        GameObject blue = Obj("ColorBlue"), red = Obj("ColorRed"), yellow = Obj("ColorYellow");
        foreach (var p in new[] { blue, red, yellow })
        {
            p.transform.position = new Vector3(5, 5, 0); Add<BoxCollider>(p);
            var a = Add<Lvl1ArtRoom>(p); a.prefabVial = prefab; a.parent = shelf; a.emptyVial = empty; a.backet = Obj("Bucket");
            a.colorBlue = blue; a.colorRed = red; a.colorYellow = yellow;
        }
        shelf.SetActive(true); empty.SetActive(true); red.SetActive(true); yellow.SetActive(true);
        Engine.Frame();
        red.transform.position = Vector3.zero; Engine.Frame();       // dragged onto the empty vial
        yellow.transform.position = Vector3.zero; Engine.Frame();
        var vial = shelf.transform.GetChild(0);
        Assert.Equal("Orange", vial.name);
        Color c = vial.GetComponent<Renderer>().material.GetColor("_Color");
        Assert.True(c.r > 0.9f && c.g > 0.3f && c.g < 0.7f && c.b < 0.1f);
    }
}
