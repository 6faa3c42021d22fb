/*
 * Drives the colour-mixing puzzle components on top of the PairsRoom fixture. Each test builds a
 * small scene with Obj, Add and Tappable and wires fields and persistent listeners, mostly before
 * activating the objects. It then plays it through Tap, Drag, Click, raw Input state and Engine
 * frame or time steps. Results are read from active states, object and sprite names, material
 * colours, hint steps, playing sounds, Debug.errors and the fixture's finished count. Static state
 * such as AssetBar.instance, the MoveColors flags and HintWithAssets.useHintBtn is set by each
 * test that relies on it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Job32_ColourMixing : PairsRoom
{
    [Fact]
    public void Job32_ArtRoomVials_GreenOrangePurpleMixedInOrder_FinishTheLevel()
    {
        // The static colour flags are cleared so that each run starts with none of the three
        // picked.
        MoveColors.blue = MoveColors.red = MoveColors.yellow = false;
        var shelf = Obj("Shelf"); var vial = Obj("Vial"); var prefab = Obj("VialPrefab"); Add<MeshRenderer>(prefab);
        var mixer = Obj("Mixer", level.transform); var cc = Add<ClickedColor>(mixer);
        cc.prifab = prefab; cc.parent = shelf; cc.vial = vial;
        // Each piece gets a BoxCollider so Tap can hit it. The three sit apart at x = -2, 0 and 2.
        GameObject Piece(string name, float x) { var p = Obj(name); p.transform.position = new Vector3(x, 0, 0); Add<BoxCollider>(p); Add<MoveColors>(p); p.SetActive(true); return p; }
        GameObject blue = Piece("ColorBlue", -2), red = Piece("ColorRed", 0), yellow = Piece("ColorYellow", 2);
        shelf.SetActive(true); vial.SetActive(true); mixer.SetActive(true);
        // The pairs blue+yellow, red+yellow and blue+red are tapped in that order, with a frame
        // after each pair. The expected vials are Green, Orange and Purple, as shelf children 0, 1
        // and 2.
        foreach (var pair in new[] { (blue, yellow), (red, yellow), (blue, red) }) { Tap(pair.Item1); Tap(pair.Item2); Engine.Frame(); }
        Assert.Equal(new[] { "Green", "Orange", "Purple" }, new[] { 0, 1, 2 }.Select(i => shelf.transform.GetChild(i).name));
        Color orange = shelf.transform.GetChild(1).GetComponent<Renderer>().material.GetColor("_Color");
        // Orange is checked by ranges: red above 0.9, green between 0.3 and 0.7, blue below 0.1.
        // Any close orange tint passes.
        Assert.True(orange.r > 0.9f && orange.g > 0.3f && orange.g < 0.7f && orange.b < 0.1f);
        Assert.False(vial.activeSelf);
        // After the third mix the vial is hidden and the fixture counts one finished level.
        Assert.Equal(1, finished);
    }

    [Fact]
    public void Job32_Glasses_TakingRedOffAnOrangeLensLeavesYellow()
    {
        // The static instance is pointed at this bar before the glasses are used.
        var bar = Add<AssetBar>(Obj("AssetBar")); AssetBar.instance = bar;
        // Each asset has a single "icon" child, index 0, which is read after Unequip.
        bar.assets = new[] { "Yellow", "Red", "Blue" }.Select(n => { var a = Obj(n); Obj("icon", a.transform); return a; }).ToArray();
        var n = Add<NaocareMove>(Obj("Glasses"));
        n.redDeo = Obj("red"); n.yellowDeo = Obj("yellow"); n.blueDeo = Obj("blue"); n.pointer = Obj("pointer");
        // Six number objects; index 5 is expected to be active once only yellow is left.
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
        // The empty vial's collider is a trigger, so a piece moved onto it enters it.
        var shelf = Obj("Shelf"); var empty = Obj("Empty"); Add<MeshRenderer>(empty); Add<BoxCollider>(empty).isTrigger = true;
        var prefab = Obj("VialPrefab"); Add<MeshRenderer>(prefab);
        GameObject blue = Obj("ColorBlue"), red = Obj("ColorRed"), yellow = Obj("ColorYellow");
        foreach (var p in new[] { blue, red, yellow })
        {
            // All pieces start at (5, 5, 0), away from the empty vial at the origin, so nothing
            // overlaps on the first frame.
            p.transform.position = new Vector3(5, 5, 0); Add<BoxCollider>(p);
            var a = Add<Lvl1ArtRoom>(p); a.prefabVial = prefab; a.parent = shelf; a.emptyVial = empty; a.backet = Obj("Bucket");
            a.colorBlue = blue; a.colorRed = red; a.colorYellow = yellow;
        }
        // Blue stays inactive; only red and yellow take part.
        shelf.SetActive(true); empty.SetActive(true); red.SetActive(true); yellow.SetActive(true);
        // One frame with the pieces apart comes before the moves, so each move is a fresh entry
        // into the trigger.
        Engine.Frame();
        red.transform.position = Vector3.zero; Engine.Frame();       // dragged onto the empty vial
        yellow.transform.position = Vector3.zero; Engine.Frame();
        // The orange vial is expected as the first child of the shelf.
        var vial = shelf.transform.GetChild(0);
        Assert.Equal("Orange", vial.name);
        Color c = vial.GetComponent<Renderer>().material.GetColor("_Color");
        Assert.True(c.r > 0.9f && c.g > 0.3f && c.g < 0.7f && c.b < 0.1f);
    }

    /// <summary>
    /// Builds a disabled HintWithAssets on an active object. Its four arrays have length n, so step
    /// indices run from 0 to n-1. The static hint button is replaced on each call.
    /// </summary>
    HintWithAssets Hint(int n)
    {
        var h = Add<HintWithAssets>(Obj("Hint")); h.enabled = false; h.gameObject.SetActive(true); HintWithAssets.useHintBtn = Add<UnityEngine.UI.Button>(Obj("hintBtn"));
        h.stepsDone = new bool[n]; h.stepsHint = new int[n]; h.stepObject = new GameObject[n]; h.steps = new UnityEngine.Events.UnityEvent[n];
        return h;
    }
    /// <summary>
    /// Presses at the object's screen point and steps one frame. It then moves to the target, holds
    /// for three frames, releases and steps one more frame.
    /// </summary>
    void Drag(GameObject g, Vector3 to)
    {
        Input.mousePosition = cam.WorldToScreenPoint(g.transform.position); Input.SetMouseButton(0, true); Engine.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(to); Engine.Frames(3); Input.SetMouseButton(0, false); Engine.Frame();
    }

    [Fact]
    public void Job32_Flasks_TwoColoursPickedIntoTheVial_AreTakenToTheirTargetsInOrder()
    {
        // The vial sits at the origin, and its release event calls EmptyFlask.Relese.
        var vial = Tappable("Vial", level.transform, Vector3.zero, null, null); var ef = Add<EmptyFlask>(vial); Add<OnTriggerEnterEvent>(vial);
        vial.GetComponent<ObjectClickEvents>().onRelesedEvent.AddPersistentListener(ef, "Relese");
        // Six child states, one per single colour and one per pair. Shown finds them by these
        // names.
        foreach (var n in new[] { "red", "blue", "yellow", "redyellow", "blueyellow", "redblue" }) Obj(n, vial.transform);
        var mixer = Obj("Mixer"); var cm = Add<ColorsMixer>(mixer); cm.vial = vial; ef.colorsMixer = mixer;
        var flasks = new[] { "red", "blue", "yellow" }.Select((n, i) =>
        {
            var f = Tappable(n, mixer.transform, new Vector3(i * 2 - 2, -3, 0), null, null); var cf = Add<ColorFlask>(f); cf.colorID = n;
            f.GetComponent<ObjectClickEvents>().onRelesedEvent.AddPersistentListener(cf, "Relese"); f.GetComponent<ObjectClickEvents>().onDrag.AddPersistentListener(cf, "Drag");
            f.SetActive(true); return f;
        }).ToArray();
        // Two targets, of which only the first starts active. Each has a "done" child at index 0,
        // which Done reads.
        ef.targets = new[] { "redyellow", "redblue" }.Select((n, i) => { var t = Tappable(n, null, new Vector3(i * 3 - 2, 3, 0), null, null); Obj("done", t.transform); return t; }).ToArray();
        ef.targets[0].SetActive(true); mixer.SetActive(true); vial.SetActive(true); Engine.Frame();
        bool Shown(string n) => vial.transform.Find(n).gameObject.activeSelf;
        bool Done(int i) => ef.targets[i].transform.GetChild(0).gameObject.activeSelf;

        Tap(flasks[0]); Tap(flasks[0]);                         // red, then red again: still only red
        Assert.True(Shown("red") && !Shown("redyellow"));
        Tap(flasks[2]);                                         // yellow: the vial turns orange
        Assert.True(Shown("redyellow") && !Shown("red"));
        // Tapping the vial and then target 0 delivers the orange. Target 0 is marked done, target
        // 1 appears and the vial is emptied.
        Tap(vial); Tap(ef.targets[0]);
        Assert.True(Done(0) && ef.targets[1].activeSelf && !Shown("redyellow"));
        Tap(flasks[1]); Tap(flasks[2]);                         // blue + yellow is green, not the purple wanted
        Tap(vial); Tap(ef.targets[1]);
        // Green delivered to the redblue target is not accepted.
        Assert.False(Done(1));
        // ResetFlask clears the mix before the next attempt.
        ef.ResetFlask();
        Tap(flasks[2]); Tap(flasks[1]); Tap(flasks[0]);         // a third pick is ignored: green again
        Assert.True(Shown("blueyellow"));
        ef.ResetFlask();
        // Blue then red makes redblue, which matches target 1 and finishes the level.
        Tap(flasks[1]); Tap(flasks[0]); Tap(vial); Tap(ef.targets[1]);
        Assert.True(Done(1)); Assert.Equal(1, finished);
    }

    [Fact]
    public void Job32_Bottles_PouredIntoAFlask_TintItThenMixGreen_SameColourTwiceDoesNothing()
    {
        Hint(3);
        // Makes a 4x4 sprite with a given name, so assertions can compare sprite names.
        Sprite Spr(string n) { var sp = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); sp.name = n; return sp; }
        var helper = Add<BocaHelper>(Obj("BocaHelper")); helper.pointerDrag = Obj("pointer");
        var flask = Tappable("flask", level.transform, new Vector3(0, 2, 0), null, null); flask.GetComponent<BoxCollider>().isTrigger = true;
        var bc = Add<BocaController>(flask); Add<SpriteRenderer>(flask); Add<FadeInSpriteBetter>(flask);
        foreach (var n in new[] { "glass", "colour" }) { var c = Obj(n, flask.transform); Add<SpriteRenderer>(c); Add<FadeInSpriteBetter>(c); c.SetActive(true); }
        // The flask's first colour is shown on child 1, the "colour" object.
        bc.prvaBojaObj = flask.transform.GetChild(1).gameObject;
        bc.plava = Spr("boja plava"); bc.zuta = Spr("boja zuta"); bc.crvena = Spr("boja crvena");
        bc.onNextBoja.AddPersistentListener(helper, "SetPointerDrag", false);   // the hint's switch for the next pour
        bc.zelena = Obj("pomesana1"); bc.ljubicanstvena = Obj("pomesana2"); bc.narandzasta = Obj("pomesana3"); bc.kazan = Obj("kazan");
        GameObject Spine(string n) { var g = Obj(n); Add<Spine.Unity.SkeletonAnimation>(g); Add<SpineHelper>(g); return g; }
        bc.sh = Spine("pour").GetComponent<SpineHelper>(); bc.washingBottle = Spine("wash").GetComponent<SpineHelper>();
        // The bottles have ids 1, 2 and 3 at x = -2, 0 and 2. Id 1 is expected to pour blue, shown
        // by the "Plava boja" skin and the "boja plava" sprite.
        var bottles = new[] { 1, 2, 3 }.Select(id =>
        {
            var b = Tappable("boca", null, new Vector3(id * 2 - 4, -2, 0), null, null); var boca = Add<Boca>(b); boca.idBoce = id;
            var ev = b.GetComponent<ObjectClickEvents>();
            ev.onPressedEvent.AddPersistentListener(boca, "Pressed"); ev.onDrag.AddPersistentListener(boca, "OnDraging"); ev.onRelesedEvent.AddPersistentListener(boca, "Relese");
            b.SetActive(true); return b;
        }).ToArray();
        helper.bottles = bottles.Select(b => b.GetComponent<BoxCollider>()).ToArray();
        helper.gameObject.SetActive(true); flask.SetActive(true); Engine.Frame();

        Drag(bottles[0], flask.transform.position);             // blue poured: bottles locked while it pours
        // After the drag the bottle is back at its start position.
        Assert.Equal(new Vector3(-2, -2, 0), bottles[0].transform.position);
        Assert.True(bc.sh.gameObject.activeSelf && !bottles[1].GetComponent<BoxCollider>().enabled);
        Assert.Equal("Plava boja", bc.sh.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);
        // After 2.6 seconds the pour has ended: the flask shows the blue sprite and the other
        // bottles are usable again.
        Engine.Seconds(2.6f);
        Assert.Equal("boja plava", bc.prvaBojaObj.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(bottles[1].GetComponent<BoxCollider>().enabled);
        // The hint helper is built only after the first pour, so it sees a flask that already
        // holds blue.
        var hh = Add<BociceHintHelper>(Obj("HintHelper")); var ptr = Obj("pointerDrag"); Add<SpriteRenderer>(ptr);
        hh.pointerDrag = Add<PointerAnim>(ptr); Add<PointerPokretHallper>(ptr); hh.spineObjects = new GameObject[0];
        hh.osnovna_plava = bottles[0].transform; hh.osnovna_zuta = bottles[1].transform; hh.osnovna_crvena = bottles[2].transform;
        hh.sprite_prazna_1 = bc.prvaBojaObj.GetComponent<SpriteRenderer>();
        hh.sprite_prazna_2 = Add<SpriteRenderer>(Obj("c", Obj("flask2").transform)); hh.sprite_prazna_3 = Add<SpriteRenderer>(Obj("c", Obj("flask3").transform));
        hh.gotova_zelena = Obj("zelena"); hh.gotova_ljubicasta = Obj("ljubicasta"); hh.gotova_narandzasta = Obj("narandzasta");
        hh.pomesane_zelene = new[] { bc.zelena }; hh.pomesane_ljubicaste = new[] { bc.ljubicanstvena }; hh.pomesane_narandzaste = new[] { bc.narandzasta };
        hh.gameObject.SetActive(true); ptr.SetActive(true);
        hh.UseHintForColor(0);                                  // green wanted: yellow goes into the blue flask
        Assert.Equal(bottles[1].transform, hh.pointerDrag.startPositionTransform);
        Assert.Equal(flask.transform, hh.pointerDrag.destinationPositionTransform);
        Assert.True(bottles[1].GetComponent<BoxCollider>().enabled && !bottles[0].GetComponent<BoxCollider>().enabled);
        // All colliders are turned back on so that play can go on after the hint.
        BocaHelper.instance.SetAllColliders(true);
        Drag(bottles[0], flask.transform.position);             // blue again: nothing mixes
        Engine.Seconds(2f);
        // Pouring the same colour twice leaves the flask active, and its first colour id stays 1.
        Assert.True(flask.activeSelf && bc.idPrvaBoca == 1);
        Drag(bottles[1], flask.transform.position);             // yellow: the flask turns into the green mix
        Engine.Seconds(1.6f);
        // After 1.6 seconds the green mix object is shown in place of the flask.
        Assert.True(bc.zelena.activeSelf && !flask.activeSelf);
        Engine.Seconds(1f);
        Assert.True(bottles.All(b => b.GetComponent<BoxCollider>().enabled));
        // The green mix gets a Boca pointing back at the flask, and a frame passes before it is
        // clicked.
        Add<Boca>(bc.zelena).bocaController = flask; Engine.Frame();
        bc.zelena.GetComponent<Boca>().Click(); bc.ResetOnClick();   // the green mix tapped, then the wash basin
        Assert.True(flask.activeSelf && !bc.zelena.activeSelf && bc.washingBottle.gameObject.activeSelf);
        Assert.Equal("Zelena boja", bc.washingBottle.GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.Skin.Name);
        // 3.1 seconds lets the wash finish, after which the flask and bottles take input again.
        Engine.Seconds(3.1f);
        Assert.True(flask.GetComponent<BoxCollider>().enabled && bottles[2].GetComponent<BoxCollider>().enabled);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job32_BasketColours_EachPieceCycledToItsColour_OpensTheBox()
    {
        // Thirteen steps, because the game marks steps 3, 4, 5 and 12.
        var h = Hint(13);
        var mg = Tappable("MiniGame", null, new Vector3(0, 0, 5), null, null); var mc = Add<MiniGameContrloller>(mg);
        for (int k = 0; k < 5; k++) mc.onClose.AddPersistentListener(mg, "SetActive", true);
        var box = Obj("Box", mg.transform); Add<Animator>(box).SetBool("Front", true); Add<SetAnimationBool>(box);
        var g = Obj("Game", box.transform); var b = Add<BastaColorMiniGame>(g);
        // Ten colour sprites c0..c9; piece ids index into this array.
        b.colors = Enumerable.Range(0, 10).Select(k => { var sp = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); sp.name = "c" + k; return sp; }).ToArray();
        b.pointer = Obj("pointer"); b.background = Add<BoxCollider>(Obj("Bg")); b.background.center = new Vector3(0, 0, 50);
        b.openBox = Obj("OpenBox"); Add<BoxCollider>(b.openBox); Add<ConstantForce>(b.openBox); Add<Rigidbody>(b.openBox);
        // Final ids 2, 8 and 0. A piece whose final id is 0 starts at 9, every other piece at 0.
        // The hint steps are 3 + k, so 3, 4 and 5.
        int[] final = { 2, 8, 0 };
        var pieces = final.Select((f, k) =>
        {
            b.pieces.Add(new BastaColorMiniGame.Piece { pieceID = f == 0 ? 9 : 0, finalID = f, step = 3 + k });
            var p = Tappable("piece" + k, g.transform, new Vector3(k * 2 - 2, 0, 0), null, null); Add<SpriteRenderer>(p);
            p.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(b, "Click", k); p.SetActive(true); return p;
        }).ToArray();
        b.maleKuglice = final.Select(f => { var m = Obj("ball"); Add<SpriteRenderer>(m); return m; }).ToArray();
        mg.SetActive(true); box.SetActive(true); g.SetActive(true); Engine.Frame();
        // Step 12 is expected to be done by the first frame.
        Assert.True(h.stepsDone[12]);
        Tap(pieces[0]); Tap(pieces[0]);
        // Two taps move piece 0 from 0 to 2. The small ball for piece 0, not the piece itself,
        // shows c2.
        Assert.Equal("c2", b.maleKuglice[0].GetComponent<SpriteRenderer>().sprite.name); Assert.True(h.stepsDone[3]);
        for (int k = 0; k < 6; k++) Tap(pieces[1]);            // 1..5, then 8 (6 and 7 are skipped)
        Assert.Equal("c8", pieces[1].GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(b.openBox.activeSelf);
        Tap(pieces[2]);                                         // 9 wraps to 0: all right
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        // Once every piece is right, the piece colliders are removed.
        Assert.Null(pieces[0].GetComponent<BoxCollider>());
        // After 2.4 seconds the box animator's Front is false and the open box is shown with its
        // collider still off. One second later the collider is on, the rigidbody is kinematic and
        // the background takes clicks again.
        Engine.Seconds(2.4f);
        Assert.False(box.GetComponent<Animator>().GetBool("Front"));
        Assert.True(b.openBox.activeSelf && !b.openBox.GetComponent<BoxCollider>().enabled);
        Engine.Seconds(1f);
        Assert.True(b.openBox.GetComponent<BoxCollider>().enabled && b.openBox.GetComponent<Rigidbody>().isKinematic && b.background.enabled);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job32_Acid_WaterCoalAndOxygenMakeH2CO3_AnOverfilledBottleIsPouredAway()
    {
        // Ten steps cover the indices 2 and 6 that are checked.
        var h = Hint(10);
        var ab = Add<AssetBar>(Obj("AssetBar")); AssetBar.instance = ab;
        // Uses reflection to reset the private static takenAssetSpace to four free places, one per
        // asset assigned next.
        typeof(AssetBar).GetField("takenAssetSpace", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new bool[4]);
        ab.assets = new[] { "water", "coal", "oxygen", "cobalt" }.Select(n =>
        {
            // Each bar slot holds one item at child 0; the oxygen item is read later at that
            // index.
            var slot = Obj(n, ab.transform); Add<UnityEngine.UI.Image>(slot); var it = Obj(n + "Item", slot.transform); Add<UnityEngine.UI.Image>(it);
            Add<AssetBarItem>(it).backgroundColor = it; it.SetActive(true); slot.SetActive(true); return slot;
        }).ToArray();
        var bottle = Tappable("Bottle", level.transform, Vector3.zero, null, null);
        var ev = bottle.GetComponent<ObjectClickEvents>(); ev.onClick.AddPersistentListener(bottle, "SetActive", true); ev.onClick.AddPersistentListener(bottle, "SetActive", true);
        var k = Add<KiselinaMix>(bottle); k.pointer = Obj("pointer"); k.otpadSmoke = Obj("smoke"); k.cobalt = Add<BoxCollider>(Obj("CobaltBox"));
        // Seven children c0..c6. Child 2 carries the formula text, and children 0 and 6 are
        // checked for their active state.
        for (int c = 0; c < 7; c++) { var ch = Obj("c" + c, bottle.transform); Add<SpriteRenderer>(ch); Add<FadeInSpriteBetter>(ch); }
        Add<TextMesh>(Obj("formula", bottle.transform.GetChild(2)));
        bottle.SetActive(true); Engine.Frame();
        string Formula() => bottle.transform.GetChild(2).GetChild(0).GetComponent<TextMesh>().text;

        k.AddOxygen(); k.AddWater(); k.AddOxygen();              // too much oxygen
        Assert.Equal("H2O5", Formula()); Assert.False(h.stepsDone[6]);
        k.AddCoal(); Assert.Equal("H2CO5", Formula());
        Assert.False(bottle.transform.GetChild(0).gameObject.activeSelf);
        // The waste trigger names the bottle as the object that entered it.
        var waste = Add<OnTriggerEnterEvent>(Obj("Waste")); waste.otherObj = bottle;
        k.ResetOtpad(waste);                                     // poured into the waste bin
        // Emptying into the waste clears the water and oxygen, shows the smoke and marks step 6.
        Assert.True(k.otpadSmoke.activeSelf && !k.water && k.oxygen == 0 && h.stepsDone[6]);
        k.AddCobalt(); Assert.Equal("Co", Formula());
        k.AddWater();                                            // water onto cobalt empties the bottle
        Assert.False(k.water || bottle.transform.GetChild(6).gameObject.activeSelf);
        k.AddWater(); k.AddCoal(); k.AddOxygen();
        Assert.Equal("H2CO3", Formula());
        Assert.True(bottle.transform.GetChild(0).gameObject.activeSelf && h.stepsDone[2]);
        // Once the acid is made, the oxygen item in bar slot 2 is hidden.
        Assert.False(ab.assets[2].transform.GetChild(0).gameObject.activeSelf);
        Engine.Seconds(2.1f);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        // Unity's overloaded == is true for a destroyed object, so this checks that the cobalt
        // collider was destroyed.
        Assert.True(k.cobalt == null);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job32_DropZones_TwoPrimariesShowTheirMix_AMixDroppedOnTheSinkIsWashed()
    {
        // Every body starts at y = -5, clear of all three zones.
        GameObject Body(string n, float x) { var g = Obj(n); g.transform.position = new Vector3(x, -5, 0); Add<BoxCollider>(g); g.SetActive(true); return g; }
        GameObject red = Body("red", -4), yellow = Body("yellow", -2), blue = Body("blue", 0), green = Body("green", 2);
        var z1 = Obj("Bowl"); Add<BoxCollider>(z1).isTrigger = true; var tb = Add<onTriggerBottle>(z1);
        tb.crvena = "red"; tb.zuta = "yellow"; tb.plava = "blue"; tb.onRelese = true;
        // The enter events set the bowl's own flags for red and yellow.
        tb.onCrvenaEnter.AddPersistentListener(tb, "setCrvenaBool", true); tb.onZutaEnter.AddPersistentListener(tb, "setZutaBool", true);
        tb.narandzasta = Obj("orange"); tb.ljubicasta = Obj("purple"); tb.zelena = Obj("greenMix");
        var z2 = Obj("Cup"); z2.transform.position = new Vector3(10, 0, 0); Add<BoxCollider>(z2).isTrigger = true; var ad = Add<OnTriggerDestinationAllBottles>(z2);
        ad.crvena = "red"; ad.zuta = "yellow"; ad.plava = "blue"; ad.narandzasta = Obj("orange2"); ad.ljubicasta = Obj("purple2"); ad.zelena = Obj("green2");
        var z3 = Obj("Sink"); z3.transform.position = new Vector3(-10, 0, 0); Add<BoxCollider>(z3).isTrigger = true; var tr = Add<onTriggerReset>(z3);
        // The washed counter goes up on each green entry into the sink.
        tr.zelena = "green"; tr.narandzasta = "orangeMix"; tr.ljubicasta = "purpleMix"; int washed = 0; tr.onZelenaEnter.AddListener(() => washed++);
        z1.SetActive(true); z2.SetActive(true); z3.SetActive(true); Engine.Frame();
        // Presses, moves the body into the zone, releases while it is inside, then moves it back
        // out.
        void Drop(GameObject g, GameObject zone)
        {
            Input.SetMouseButton(0, true); Engine.Frame(); g.transform.position = zone.transform.position; Engine.Frame();
            Input.SetMouseButton(0, false); Engine.Frame(); g.transform.position = new Vector3(g.transform.position.x, -5, 0); Engine.Frame();
        }
        Drop(red, z1); Assert.False(tb.narandzasta.activeSelf);
        Drop(yellow, z1); Assert.True(tb.narandzasta.activeSelf && !tb.ljubicasta.activeSelf);
        // The cup is filled by plain moves without any press or release. Blue sits slightly above
        // red so both are inside at once.
        red.transform.position = z2.transform.position; Engine.Frame(); blue.transform.position = z2.transform.position + Vector3.up * 0.1f; Engine.Frame();
        Assert.True(ad.ljubicasta.activeSelf && !ad.narandzasta.activeSelf);
        Drop(green, z3); Assert.Equal(1, washed);
        // With release handling on, green is left lying in the sink.
        tr.onRelese = true; green.transform.position = z3.transform.position; Engine.Frame();   // left in the sink
        Click(Input.mousePosition); Click(Input.mousePosition);
        Assert.Equal(2, washed);                                // counted on the first release only
    }

    [Fact]
    public void Job32_Tubes_PouredToTheirColours_SyringeEmptiesAWrongOne_CodeShown()
    {
        var h = Hint(8);
        // Creates a mini game whose onClose and whose click event both get the given number of
        // listeners.
        MiniGameContrloller Mini(string n, int listeners) { var g = Obj(n); var m = Add<MiniGameContrloller>(g); var oc = Add<ObjectClickEvents>(g);
            for (int k = 0; k < listeners; k++) { m.onClose.AddPersistentListener(g, "SetActive", true); oc.onClick.AddPersistentListener(g, "SetActive", true); } return m; }
        // The background collider is centred at z = 50 and its controller is disabled.
        var bg = Obj("Background"); Add<BoxCollider>(bg).center = new Vector3(0, 0, 50); var bgc = Add<BackgroundController>(bg); bgc.enabled = false;
        bgc.miniGames = new[] { Mini("Lab", 9).gameObject }; bg.SetActive(true);
        var ab = Add<AssetBar>(Obj("AssetBar")); AssetBar.instance = ab;
        typeof(AssetBar).GetField("takenAssetSpace", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new bool[4]);
        // Three bottles at indices 0..2 and the syringe at index 3, which Pour uses by index.
        ab.assets = new[] { "16.1.AB-flasa-zuta", "16.1.AB-flasa-crvena", "16.1.AB-flasa-plava", "16.1.AB-Spric" }.Select(n =>
        {
            var slot = Obj("slot", ab.transform); Add<UnityEngine.UI.Image>(slot); var it = Obj(n, slot.transform); Add<UnityEngine.UI.Image>(it);
            Add<AssetBarItem>(it).backgroundColor = it; Add<UnityEngine.UI.Image>(Obj("highlight", slot.transform)); it.SetActive(true); slot.SetActive(true); return slot;
        }).ToArray();
        var rack = Obj("Rack", level.transform); var ec = Add<EpruveteController>(rack);
        // Both tubes start empty, with orange and green as their targets.
        ec.currentColor = new[] { "", "" }; ec.finalColors = new[] { "orange", "green" };
        ec.epruvete = new[] { 0, 1 }.Select(t =>
        {
            var tube = Tappable("tube" + t, rack.transform, new Vector3(t * 3 - 1.5f, 0, 0), null, null);
            tube.GetComponent<ObjectClickEvents>().onClick.AddPersistentListener(ec, "EpruvetaClick", t);
            var eh = Add<EpruvetaHelper>(tube); eh.ab = ab; eh.hint1 = "x"; eh.hint2 = "y";
            for (int c = 0; c < 7; c++) Add<SpriteRenderer>(Obj("c" + c, tube.transform));
            tube.SetActive(true); return tube;
        }).ToArray();
        // Ten positions turned 18, 54, 90 ... degrees, that is k*36+18.
        ec.positions = Enumerable.Range(0, 10).Select(k => { var p = Obj("pos" + k).transform; p.rotation = Quaternion.Euler(0, 0, k * 36 + 18); return p; }).ToArray();
        ec.spricPos = new[] { Obj("sp0"), Obj("sp1") };
        ec.crvenoDugme = Obj("red"); ec.zelenoDugme = Obj("green"); ec.sifra = Obj("code"); ec.PointerPokret = Obj("pointer"); ec.objToRotate = Obj("rot");
        var za = Add<ZoomAnimation>(Obj("Zoom")); za.objectForFade = rack; ec.za = za;
        ec.spric = Add<BoxCollider>(Obj("Syringe")); ec.hwa = h; ec.ab = ab;
        // Eight fill children; index 5 is expected to be active after the syringe is used.
        ec.spricMain = Obj("SyringeAnim"); Add<Animator>(ec.spricMain); for (int c = 0; c < 8; c++) Obj("fill" + c, ec.spricMain.transform);
        ec.centrifuga = Mini("Centrifuge", 8).gameObject;
        rack.SetActive(true); Engine.Frame();
        // Selects the bar item (child 0 of the slot) and then taps the tube.
        void Pour(int asset, int tube) { AssetBar.selected = ab.assets[asset].transform.GetChild(0).gameObject; Tap(ec.epruvete[tube]); }
        Pour(1, 0); Assert.Equal("red", ec.currentColor[0]);
        Engine.Frame(); Assert.Same(ab.assets[1].transform.GetChild(0).gameObject, AssetBar.selected);   // still holding the red bottle
        Pour(0, 0);                                             // yellow: orange, the tube is done
        Assert.Equal("orange", ec.currentColor[0]);
        Assert.True(ec.epruvete[0].transform.GetChild(2).gameObject.activeSelf);
        Pour(0, 1); Pour(1, 1);                                 // yellow + red is orange: wrong for a green tube
        // The tube's colour is orange, but its target is green, so step 5 stays undone.
        Assert.Equal("orange", ec.currentColor[1]); Assert.False(h.stepsDone[5]);
        Pour(2, 1); Assert.Equal("orange", ec.currentColor[1]); // blue cannot go onto orange
        Pour(3, 1);                                             // the syringe empties it
        Assert.Equal("", ec.currentColor[1]); Assert.True(ec.spricMain.transform.GetChild(5).gameObject.activeSelf);
        Pour(2, 1); Pour(0, 1);
        Assert.Equal("green", ec.currentColor[1]);
        Assert.True(ec.zelenoDugme.activeSelf && ec.sifra.activeSelf && !ec.crvenoDugme.activeSelf);
        Engine.Seconds(2f);
        Assert.True(Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job32_MixedVial_DraggedOntoItsSlot_LocksThereAndBringsTheEmptyVialBack()
    {
        // This static empty vial is expected to appear once a mixed vial reaches its slot.
        ClickedColor.vial2 = Obj("EmptyVial");
        // The slot and the vial share the name "Green". The slot is a trigger at (3, 2) and the
        // vial starts at (-3, -2).
        var slot = Obj("Green"); slot.transform.position = new Vector3(3, 2, 0); Add<BoxCollider2D>(slot).isTrigger = true; slot.SetActive(true);
        var v = Obj("Green"); v.transform.position = new Vector3(-3, -2, 0); Add<BoxCollider2D>(v); var vm = Add<VialMove>(v); vm.posZ = 10; v.SetActive(true);
        Engine.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(v.transform.position); Input.SetMouseButton(0, true); Engine.Frame();
        // Three frames of holding over the slot are enough for the vial to sit exactly on the
        // slot's position.
        Input.mousePosition = cam.WorldToScreenPoint(slot.transform.position); Engine.Frames(3);
        Assert.Equal(slot.transform.position, v.transform.position);
        Assert.True(ClickedColor.vial2.activeSelf);
        Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero); Engine.Frames(2); Input.SetMouseButton(0, false); Engine.Frame();
        Assert.Equal(slot.transform.position, v.transform.position);   // locked: no longer follows the pointer
    }

    // The bottles' hint with no move to show (green wanted, the only flask holds red): the bottles stay usable.
    [Fact]
    public void Job32_BottleHint_NoMoveToShow_BottlesStayUsable()
    {
        // The three bottles sit at x = -2, 0 and 2, and their colliders are what the hint may
        // disable.
        var helper = Add<BocaHelper>(Obj("BocaHelper")); helper.gameObject.SetActive(true);
        var bottles = new[] { 0, 1, 2 }.Select(i => { var b = Tappable("boca" + i, null, new Vector3(i * 2 - 2, -2, 0), null, null); b.SetActive(true); return b; }).ToArray();
        helper.bottles = bottles.Select(b => b.GetComponent<BoxCollider>()).ToArray();
        var hh = Add<BociceHintHelper>(Obj("HintHelper")); hh.pointerDrag = Add<PointerAnim>(Obj("pointerDrag")); hh.spineObjects = new GameObject[0];
        hh.osnovna_plava = bottles[0].transform; hh.osnovna_zuta = bottles[1].transform; hh.osnovna_crvena = bottles[2].transform; hh.kazan = Obj("kazan").transform;
        SpriteRenderer Flask(string n) { return Add<SpriteRenderer>(Obj("c", Obj(n).transform)); }
        hh.sprite_prazna_1 = Flask("flask1"); hh.sprite_prazna_2 = Flask("flask2"); hh.sprite_prazna_3 = Flask("flask3");
        // Only flask 1 holds a sprite, named "boja crvena". Flasks 2 and 3 have none.
        hh.sprite_prazna_1.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); hh.sprite_prazna_1.sprite.name = "boja crvena";
        hh.sprite_prazna_1.transform.parent.gameObject.SetActive(true); hh.sprite_prazna_1.gameObject.SetActive(true);
        hh.gotova_zelena = Obj("zelena"); hh.gotova_ljubicasta = Obj("ljubicasta"); hh.gotova_narandzasta = Obj("narandzasta");
        hh.pomesane_zelene = new[] { Obj("z") }; hh.pomesane_ljubicaste = new[] { Obj("l") }; hh.pomesane_narandzaste = new[] { Obj("n") };
        hh.gameObject.SetActive(true);
        // Asks for green with no move possible; no bottle collider may end up disabled.
        hh.UseHintForColor(0);
        Assert.True(bottles.All(b => b.GetComponent<BoxCollider>().enabled));
        Assert.Empty(Debug.errors);
    }

    // After a target is done the next one needs a fresh mix: tapping the empty vial and then the target does nothing.
    [Fact]
    public void Job32_Flasks_NextTargetTappedWithoutANewMix_IsNotAccepted()
    {
        var vial = Tappable("Vial", level.transform, Vector3.zero, null, null); var ef = Add<EmptyFlask>(vial); Add<OnTriggerEnterEvent>(vial);
        vial.GetComponent<ObjectClickEvents>().onRelesedEvent.AddPersistentListener(ef, "Relese");
        foreach (var n in new[] { "red", "yellow", "redyellow" }) Obj(n, vial.transform);
        var mixer = Obj("Mixer"); var cm = Add<ColorsMixer>(mixer); cm.vial = vial; ef.colorsMixer = mixer;
        var flasks = new[] { "red", "yellow" }.Select((n, i) => { var f = Tappable(n, mixer.transform, new Vector3(i * 2 - 2, -3, 0), null, null); var cf = Add<ColorFlask>(f); cf.colorID = n;
            f.GetComponent<ObjectClickEvents>().onRelesedEvent.AddPersistentListener(cf, "Relese"); f.SetActive(true); return f; }).ToArray();
        ef.targets = new[] { "redyellow", "redblue" }.Select((n, i) => { var t = Tappable(n, null, new Vector3(i * 3 - 2, 3, 0), null, null); Obj("done", t.transform); return t; }).ToArray();
        ef.targets[0].SetActive(true); mixer.SetActive(true); vial.SetActive(true); Engine.Frame();
        // A full orange delivery to the first target, which shows the second target.
        Tap(flasks[0]); Tap(flasks[1]); Tap(vial); Tap(ef.targets[0]);   // orange onto the first target
        Assert.True(ef.targets[0].transform.GetChild(0).gameObject.activeSelf && ef.targets[1].activeSelf);
        Tap(vial); Tap(ef.targets[1]);                                    // no colours mixed for it
        Assert.False(ef.targets[1].transform.GetChild(0).gameObject.activeSelf); Assert.Equal(0, finished);
    }

    [Fact]
    public void Job32_TwoBottleCup_BothInFiresOnce_ReleaseOverTheOneLeftCounts()
    {
        // Both bodies start at y = -5, outside the cup.
        GameObject Body(string n) { var g = Obj(n); g.transform.position = new Vector3(0, -5, 0); Add<BoxCollider>(g); g.SetActive(true); return g; }
        GameObject a = Body("a"), b = Body("b");
        var cup = Obj("Cup"); Add<BoxCollider>(cup).isTrigger = true; var d = Add<OnTriggerDestination>(cup);
        d.otherName1 = "a"; d.otherName2 = "b"; int both = 0, bIn = 0; d.onBothEnter.AddListener(() => both++); d.onOtherEnter2.AddListener(() => bIn++);
        cup.SetActive(true); Engine.Frame();
        void Move(GameObject g, float y) { g.transform.position = new Vector3(0, y, 0); Engine.Frame(); }
        // Both enter and five more frames pass; the both-in event must fire once.
        Move(a, 0); Move(b, 0); Engine.Frames(5);
        Assert.Equal(1, both);                                  // once, not every frame
        // Both leave, release handling is turned on and the counter is reset before the next
        // round.
        Move(a, -5); Move(b, -5); d.onRelese = true; bIn = 0;
        Move(a, 0); Move(b, 0); Move(a, -5);                    // b stays in the cup
        Click(Input.mousePosition); Click(Input.mousePosition);
        Assert.Equal(1, bIn);                                   // the second release, b still in, fires nothing
        // Trigger-stay handling is turned on and b leaves before the exit counters are added.
        d.useOnTriggerStay = true; Move(b, -5);
        int aOut = 0, bOut = 0; d.onOtherExit1.AddListener(() => aOut++); d.onOtherExit2.AddListener(() => bOut++);
        Move(a, 0); Engine.Frames(5);                           // a rests in the cup
        // No exit event fires while a stays inside for five frames.
        Assert.Equal(0, aOut + bOut);
    }
}
