// Job 37: wires and circuits — the fuse box (Glinerica): test the wire with the tester, then put the fuse in.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fuse-box test and the other circuit tests build their scenes on the same LevelRig helpers.
/// </summary>
public class Job37_WiresAndCircuits : LevelRig
{
    [Fact]
    public void Job37_WiresAndCircuits_TesterFindsWire_FuseInFinishes_WrongOrderDoesNothing()
    {
        BuildRoom();
        // FuseBox gets a 0.1 cube collider, which is expected to be gone after the finish.
        var box = Child("FuseBox", root.transform, Vector3.zero); Add<BoxCollider>(box).size = new Vector3(0.1f, 0.1f, 0.1f);
        // Front is set to true here and is expected to be false 2.5 s after the finish.
        var boxAnim = Add<Animator>(box); boxAnim.SetBool("Front", true);
        // The slot is nested under FuseBox/door/inner, while the other items hang from root.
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
        // The wire shows burnt and hides nothing; an empty array is given instead of null.
        var burnt = Obj("burnt", root.transform); wire.ObjToShow = new[] { burnt }; wire.ObjToHide = new GameObject[0];
        var slot = Item("slot", inner.transform, new Vector3(3, -2, 0), "OnOsiguracClick");
        var fuseIn = Obj("fuseIn", root.transform); slot.ObjToShow = new[] { fuseIn }; slot.ObjToHide = new GameObject[0];
        Open();

        // Wrong order: the tester picked, then the empty fuse slot tapped — nothing happens.
        Tap(tester.gameObject);
        // Picking the tester sets its Animator bool play.
        Assert.True(tester.GetComponent<Animator>().GetBool("play"));
        // The slot is tapped before the wire has been tested or the fuse picked.
        Tap(slot.gameObject);
        Assert.False(Finished);
        Assert.False(fuseIn.activeSelf);

        // Right: the tester on the wire shows the fault, then the fuse goes into its slot.
        Tap(wire.gameObject);
        // The tested wire hides itself and burnt takes its place.
        Assert.False(wire.gameObject.activeSelf);
        Assert.True(burnt.activeSelf);
        Tap(fuse.gameObject);
        // Picking the fuse turns play off on the tester.
        Assert.False(tester.GetComponent<Animator>().GetBool("play"));
        Tap(slot.gameObject);
        Assert.True(Finished);
        Assert.True(fuseIn.activeSelf);
        // After the finish, FuseBox's BoxCollider is expected to be removed.
        Assert.Null(box.GetComponent<BoxCollider>());
        // 2.5 s later the box animation has lost Front, the box is hidden and the next button
        // shows.
        Engine.Seconds(2.5f);
        Assert.False(boxAnim.GetBool("Front"));
        Assert.False(box.activeSelf);
        Assert.True(nextBtn.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // Wire tiles (PlocaZice): each tap turns a tile 60 degrees; the board is solved when every tile is
    // upright and the named one upside down. A tile tapped a full turn round, or reading just below 360,
    // must still count as upright.
    [Fact]
    public void Job37_WireTiles_AllUpright_OpensHoseSpot_AfterFullTurn()
    {
        BuildRoom();
        // The background is placed far away at (50,50,5) with its BackgroundController disabled;
        // its opened field is expected to be cleared on solve.
        var bgGo = Child("Background", root.transform, new Vector3(50, 50, 5)); Add<BoxCollider>(bgGo); Add<BackgroundController>(bgGo).enabled = false;
        // finishCounter is 1: solving the board once finishes the level.
        var counter = Add<Counter>(Child("counter", root.transform, Vector3.zero)); counter.finishCounter = 1;
        counter.onFinishCounter.AddPersistentListener(level, "FinishLevel");
        // setBoolTrue("Front") raises the zoom's Front; two seconds after the solve it is expected
        // to be false again.
        var zoom = Child("zoom", root.transform, Vector3.zero); Add<Animator>(zoom); Add<SetAnimationBool>(zoom).setBoolTrue("Front");
        var za = Add<ZoomAnimation>(zoom); za.objectForFade = Child("fade", root.transform, Vector3.zero); za.isActive = true; za.alpha = 1;
        var plocaGo = Child("ploca", zoom.transform, new Vector3(0, 0, 2)); var mini = Add<MiniGameContrloller>(plocaGo);
        var board = Child("board", plocaGo.transform, Vector3.zero); var pz = Add<PlocaZice>(board);
        var tilesGo = Child("tiles", board.transform, Vector3.zero); var lit = Obj("lit", board.transform);
        GameObject Tile(string n, float x, float z)
        {
            // Each tile starts at the given z angle.
            var t = Child(n, tilesGo.transform, new Vector3(x, 0, 0)); t.transform.eulerAngles = new Vector3(0, 0, z);
            Box<BoxCollider>(t, false).size = new Vector3(0.9f, 0.9f, 0.1f);
            // A click passes the tapped tile itself to Rotate.
            Add<ObjectClickEvents>(t).onClick.AddPersistentListener(pz, "Rotate", t); return t;
        }
        // The start angles are a 60, b 120 and c 299.99. At 60 degrees a tap, b needs one tap to
        // reach 180, c one to reach 359.99, and a five to come round through 360.
        var a = Tile("deo1", -1.5f, 60); var b = Tile("13.7.MI-zica-deo13 (1)", 0, 120); var c = Tile("deo3", 1.5f, 299.99f);
        // The tile order in plocice is a, b, c; ploca is a new collider on the board's parent.
        pz.plocice = new[] { a, b, c }; pz.ploca = Add<BoxCollider>(plocaGo); pz.cou = counter;
        // opened points at the board so the test can see it cleared after the solve.
        pz.bc = bgGo.GetComponent<BackgroundController>(); pz.bc.opened = plocaGo;
        pz.pointer = Child("pointer", root.transform, Vector3.zero); pz.smoke = Child("smoke", root.transform, Vector3.zero);
        pz.svetlo = Child("svetlo", root.transform, Vector3.zero); var glow = Obj("glow", pz.svetlo.transform);
        pz.crevoPos = Obj("crevoPos", root.transform); pz.crevo = Child("crevo", root.transform, new Vector3(9, 9, 0));
        // The hose's AssetItemMouseController starts disabled; after the solve its private
        // destination must be crevoPos.
        Add<AssetItemMouseController>(pz.crevo).enabled = false;
        // On close, these listeners drop Front, hide the pointer and show the smoke.
        mini.onClose.AddPersistentListener(zoom.GetComponent<SetAnimationBool>(), "setBoolFalse", "Front"); // the scene's close steps
        mini.onClose.AddPersistentListener(pz.pointer, "SetActive", false); mini.onClose.AddPersistentListener(pz.smoke, "SetActive", true);
        Open();

        Tap(b); Tap(c);                          // b upside down, c upright (reads 359.99)
        for (int i = 0; i < 4; i++) Tap(a);      // a turns on through 120..300: not solved yet
        Assert.False(pz.crevoPos.activeSelf);
        Tap(a);                                  // a upright again after going round
        // One frame runs after the solving tap before the results are checked.
        Engine.Frame(); 
        Assert.True(pz.crevoPos.activeSelf);
        Assert.Same(pz.crevoPos, Get(pz.crevo.GetComponent<AssetItemMouseController>(), "destination"));
        Assert.True(glow.activeSelf && lit.activeSelf);
        Assert.False(pz.smoke.activeSelf);
        Assert.Null(pz.bc.opened);
        Assert.True(Finished);
        Engine.Seconds(2);
        Assert.False(zoom.GetComponent<Animator>().GetBool("Front"));
        // Even with the smoke listener wired to onClose, the smoke is expected to stay off after
        // closing a solved board.
        mini.Close();                            // closing the solved board keeps the smoke off
        Assert.False(pz.smoke.activeSelf);
        Assert.Empty(Debug.errors);
    }

    // Cutting wire pairs with the pliers (Kuciste, Kljesta, KljestaSecenje, ZiceChecker, KljestaStart):
    // the box is opened, the pliers chosen in the bar, and wires cut two of a kind; a mismatched pair
    // mends every wire, cutting each pair lights the lamps and finishes the level.
    [Fact]
    public void Job37_WireCutting_PairsCut_Finishes_MismatchMendsAll()
    {
        BuildRoom();
        // SelectStatePrefab is set to an object with an Image.
        var sel = Obj("selectState"); Add<Image>(sel); LevelController.instance.SelectStatePrefab = sel;
        var bgGo = Child("Background", root.transform, new Vector3(50, 50, 5)); Add<BoxCollider>(bgGo);
        // TurnOnSound.instance is set by hand to a fresh component.
        var bc = Add<BackgroundController>(bgGo); bc.enabled = false; TurnOnSound.instance = Add<TurnOnSound>(Obj("turnOnSound"));
        Add<KljestaStart>(Child("start", root.transform, Vector3.zero));
        // The pliers sit at AssetCanvas/AssetBar/KljestaSlot/Kljesta Asset.
        var bar = Child("AssetBar", Child("AssetCanvas", null, Vector3.zero).transform, Vector3.zero);
        var slot = Child("KljestaSlot", bar.transform, new Vector3(3.5f, 2, 8));
        var pliersGo = Obj("Kljesta Asset", slot.transform); Add<Image>(pliersGo); Add<FadeInImage>(pliersGo);
        // sameTimeWithMinigame is on, and the pliers carry KljestaOnScene as their item.
        var pliers = Add<AssetBarItem>(pliersGo); pliers.sameTimeWithMinigame = true; pliers.item = Obj("KljestaOnScene");
        // A pointer click calls Select; Press on the pliers is expected to make them
        // AssetBar.selected.
        Add<UIObjectClickEvents>(pliersGo).onPointerClick.AddPersistentListener(pliers, "Select");
        pliersGo.SetActive(true);

        var kutija = Child("Kuciste", root.transform, new Vector3(0, 0, 3)); Box<BoxCollider>(kutija, false).size = new Vector3(6, 4, 0.1f);
        Add<Animator>(kutija); var tabla = Add<SetAnimationBool>(kutija); var mini = Add<MiniGameContrloller>(kutija);
        // onClose gets the same setBoolFalse("Front") listener four times.
        for (int i = 0; i < 4; i++) mini.onClose.AddPersistentListener(tabla, "setBoolFalse", "Front");
        var zoom = Child("zoom", root.transform, Vector3.zero); var za = Add<ZoomAnimation>(zoom);
        za.objectForFade = Child("fade", root.transform, Vector3.zero); za.isActive = true;
        var checker = Add<ZiceChecker>(Obj("checker", zoom.transform));
        // There are 12 number objects. Wires 0 to 3 use numbers[w % 2], so both yellow wires show
        // n0 and both green ones n1.
        checker.numbers = new GameObject[12]; for (int i = 0; i < 12; i++) checker.numbers[i] = Obj("n" + i, zoom.transform);
        checker.gameObject.SetActive(true);
        var cutter = Child("cutter", root.transform, Vector3.zero);
        // Both jaws of the cutter start with their renderers disabled.
        foreach (var jaw in new[] { "jaw1", "jaw2" }) Add<SpriteRenderer>(Child(jaw, cutter.transform, Vector3.zero)).enabled = false;
        var secenje = Add<KljestaSecenje>(cutter);
        var lampR = Add<SpriteRenderer>(Child("lampR", root.transform, Vector3.zero)); var lampB = Add<SpriteRenderer>(Child("lampB", root.transform, Vector3.zero));
        // The trigger object sits far off at (30,30,0).
        var otee = Add<OnTriggerEnterEvent>(Child("otee", root.transform, new Vector3(30, 30, 0)));
        // The kinds form two yellow, two green and two single wires. Each wire's sprite name is
        // set to its kind, and only wires 0 to 3 get a numberToShow and a par.
        string[] kinds = { "zica zuta", "zica zelena", "zica zuta", "zica zelena", "zica plava cela", "zica crvena cela" };
        var wires = new Kljesta[kinds.Length];
        for (int w = 0; w < kinds.Length; w++)
        {
            var g = Child("wire" + w, kutija.transform, new Vector3(-2.5f + w, 0, 2));
            Box<BoxCollider>(g, false).size = new Vector3(0.8f, 3, 0.1f);
            var sr = Add<SpriteRenderer>(g); sr.sprite = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero); sr.sprite.name = kinds[w];
            // Each wire has two halves drawn behind it at sortingOrder -5.
            Add<SpriteRenderer>(Child("half1", g.transform, g.transform.position)).sortingOrder = -5;
            Add<SpriteRenderer>(Child("half2", g.transform, g.transform.position)).sortingOrder = -5;
            var k = Add<Kljesta>(g); k.kuciste = mini; k.hintWithAssets = hints; k.background = bgGo.GetComponent<BoxCollider>();
            k.kljestaAsset = pliers; k.otee = otee; k.kljestaAnimacijaCut = secenje; k.ugasenaCrvena = lampR; k.ugasenaPlava = lampB;
            k.onFinish.AddPersistentListener(level, "FinishLevel");
            if (w < 4) { k.numberToShow = checker.numbers[w % 2]; k.par = Obj("par" + w, root.transform); }
            Add<ObjectClickEvents>(g).onClick.AddPersistentListener(k, "Cut");
            wires[w] = k;
        }
        // Every wire receives the same array holding all six wire colliders.
        var colliders = System.Array.ConvertAll(wires, k => k.GetComponent<BoxCollider>());
        foreach (var k in wires) k.colliders = colliders;
        // There are 9 hint steps, six wires plus three, and all four hint arrays are sized to
        // that.
        int n = kinds.Length + 3;
        hints.steps = new UnityEvent[n]; hints.stepsHint = new int[n]; hints.stepObject = new GameObject[n]; hints.stepsDone = new bool[n];
        // The casing's trigger is the first wire.
        var kc = Add<Kuciste>(kutija); kc.tablaAnim = tabla; kc.background = bc; kc.trigger = wires[0];
        Add<ObjectClickEvents>(kutija).onClick.AddPersistentListener(kc, "Click");
        Kljesta.firstWire = bgGo;                // left over from a previous scene: KljestaStart clears it
        Open();
        // Open has run KljestaStart, which cleared the static firstWire.
        Assert.Null(Kljesta.firstWire);

        Tap(kutija);                             // the box opens
        Assert.True(kutija.GetComponent<Animator>().GetBool("Front"));
        Assert.Same(kutija, bc.opened);
        Press(pliersGo);
        Assert.Same(pliersGo, AssetBar.selected);

        // Wrong: a yellow wire, then a green one → every wire whole again, pliers put down.
        Tap(wires[0].gameObject); Engine.Seconds(1);
        // One second after the first cut, the cut wire's sprite is hidden.
        Assert.False(wires[0].GetComponent<SpriteRenderer>().enabled);
        Tap(wires[1].gameObject);
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        // A mismatched pair plays ERROR and puts the pliers down.
        Assert.Null(AssetBar.selected);
        Engine.Seconds(1);
        // One second later every wire is drawn and clickable again.
        Assert.True(System.Array.TrueForAll(wires, k => k.GetComponent<SpriteRenderer>().enabled && k.GetComponent<BoxCollider>().enabled));
        Assert.False(Finished);

        // Right: both yellow, then both green.
        Press(pliersGo);
        // The order 0, 2, 1, 3 cuts both yellow wires and then both green ones, with 1.2 s per
        // cut.
        foreach (int w in new[] { 0, 2, 1, 3 }) { Tap(wires[w].gameObject); Engine.Seconds(1.2f); }
        Assert.True(checker.numbers[0].activeSelf && checker.numbers[1].activeSelf);
        Assert.True(Finished);
        // Unity's overloaded == makes a destroyed object compare equal to null, so this checks
        // that the pliers object was destroyed.
        Assert.True(pliersGo == null);           // the pliers leave the bar
        // Four seconds on, numbers 4 and 11 are expected to be showing.
        Engine.Seconds(4);
        Assert.True(checker.numbers[4].activeSelf && checker.numbers[11].activeSelf);
        Assert.Empty(Debug.errors);
    }

    // Light switches (Prekidac, LightSwitch): in the dark the code shows once the screen is rolled up
    // and the laptop is on; light back on hides it and frees the keypad. LightSwitch toggles the same
    // way without a code.
    [Fact]
    public void Job37_LightSwitch_DarkRoomShowsCodeAfterLaptop_LightOnHidesIt()
    {
        BuildRoom();
        var wall = Add<SpriteRenderer>(Child("wall", root.transform, Vector3.zero));
        // The keypad collider starts disabled; turning the light back on must enable it.
        var keypad = Box<BoxCollider>(Child("keypad", root.transform, new Vector3(3, 0, 0)), false); keypad.enabled = false;
        var glow = Obj("glow", root.transform); var lamp = Child("lamp", root.transform, Vector3.zero);
        var sw = Child("switch", root.transform, new Vector3(-3, 0, 0)); Box<BoxCollider>(sw, false);
        // objectsColor is tinted when dark, objectToShow is shown and objectToHide is hidden.
        var p = Add<Prekidac>(sw); p.objectsColor = new[] { wall }; p.objectToShow = new[] { glow }; p.objectToHide = new[] { lamp };
        // lightOffColor is a Color32 and is cast to Color before it is compared with the wall.
        p.keypad = keypad; p.sifra = Obj("sifra", root.transform); p.lightOffColor = new Color32(40, 40, 60, 255);
        Add<ObjectClickEvents>(sw).onClick.AddPersistentListener(p, "Switch");
        var sw2 = Child("switch2", root.transform, new Vector3(-3, 2, 0)); Box<BoxCollider>(sw2, false);
        // LightSwitch gets empty show and hide arrays and no sifra.
        var ls = Add<LightSwitch>(sw2); ls.objectsColor = new[] { wall }; ls.objectToShow = new GameObject[0]; ls.objectToHide = new GameObject[0];
        ls.keypad = keypad; ls.lightOffColor = new Color32(40, 40, 60, 255);
        Add<ObjectClickEvents>(sw2).onClick.AddPersistentListener(ls, "Switch");
        Open();

        Tap(sw);                                 // dark
        Assert.True(Playing(SoundsController.SOUND_IDS.LIGHTS_OFF));
        Assert.Equal((Color)p.lightOffColor, wall.color);
        Assert.True(glow.activeSelf); Assert.False(lamp.activeSelf);
        // The code appears only after all four calls: Check and CheckPlatno, each following its
        // own Laptop or Roll. Each step waits 1.2 s.
        p.Check(); Engine.Seconds(1.2f);         // laptop not on yet: no code
        Assert.False(p.sifra.activeSelf);
        p.Laptop(); p.Check(); Engine.Seconds(1.2f);   // screen not rolled up yet: no code
        Assert.False(p.sifra.activeSelf);
        p.Roll(); p.CheckPlatno(); Engine.Seconds(1.2f);
        Assert.True(p.sifra.activeSelf);
        Tap(sw);                                 // light on
        Assert.False(p.sifra.activeSelf);
        Assert.Equal(Color.white, wall.color);
        Assert.True(keypad.enabled);
        Assert.False(glow.activeSelf); Assert.True(lamp.activeSelf);

        // The keypad is disabled again so the next taps show that LightSwitch also re-enables it.
        keypad.enabled = false;
        Tap(sw2); Assert.True(ls.isLightOff); Assert.Equal((Color)ls.lightOffColor, wall.color);
        Tap(sw2); Assert.False(ls.isLightOff); Assert.True(keypad.enabled);
        Assert.Empty(Debug.errors);
    }
}
