// Job 38: other room props — the gear machine (ZupcanikPuzzle): gears dragged through TouchController
// onto slots, fuel given, the machine's button checked.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds one prop's scene from the LevelRig helpers, then drives the game scripts
/// through taps, drags, direct method calls and simulated time. It checks state that can be seen
/// afterwards: positions, active flags, colliders, animator values, hint steps and sounds.
/// </summary>
public class Job38_OtherRoomProps : LevelRig
{
    [Fact]
    public void Job38_GearMachine_GearsOnSlotsAndFuel_Runs_HintKeepsPlacedGearsSlot()
    {
        // BuildRoom gives the hint arrays two entries. All three are widened together below, so
        // the puzzle can mark steps up to index 15.
        BuildRoom();
        hints.stepsHint = new int[16]; hints.stepsDone = new bool[16]; hints.stepObject = new GameObject[16];
        // The mini game sits at z 3 and has only a tiny collider, so taps aimed at the gears and
        // slots are not caught by it. The last assert expects this collider to be gone once the
        // machine has run.
        var mini = Child("miniGame", root.transform, new Vector3(0, 0, 3)); Add<BoxCollider>(mini).size = new Vector3(0.1f, 0.1f, 0.1f);
        var mgc = Add<MiniGameContrloller>(mini); Add<ObjectClickEvents>(mini);
        // Each of the three persistent listeners reactivates mini when onClose fires.
        for (int i = 0; i < 3; i++) mgc.onClose.AddPersistentListener(mini, "SetActive", true);
        // The front's Animator starts with Front true; at the end the machine is expected to have
        // set it false.
        var front = Child("front", mini.transform, Vector3.zero); Add<Animator>(front).SetBool("Front", true);
        Add<SetAnimationBool>(front); Add<ZoomAnimation>(front).objectForFade = Obj("fade");
        var pz = Obj("puzzle", front.transform); pz.SetActive(true);
        var zp = Add<ZupcanikPuzzle>(pz);
        // The background collider is placed at z 9, behind everything else, and is also tiny, so
        // it does not catch the drags.
        var bg = Child("background", root.transform, new Vector3(0, 0, 9)); zp.background = Add<BoxCollider>(bg); zp.background.size = new Vector3(0.1f, 0.1f, 0.1f);
        zp.button = Obj("button"); zp.redButton = Child("red", root.transform, new Vector3(9, 9, 0)); zp.prekidac = Obj("prekidac");
        zp.pointer = Obj("pointer"); zp.pointerMove = Obj("pointerMove"); Add<PointerAnim>(zp.pointerMove);
        zp.rot1 = Obj("r1"); zp.rot2 = Obj("r2"); zp.rot3 = Obj("r3"); zp.rot4 = Obj("r4");
        // Each rot object gets an Animator so the puzzle can drive it when the machine runs.
        foreach (var r in new[] { zp.rot1, zp.rot2, zp.rot3, zp.rot4 }) Add<Animator>(r);
        var gears = Child("gears", pz.transform, Vector3.zero);
        var g = new GameObject[5];
        // Five gears stand in a row at x = -3 + 1.5i and y 1.5. Gear 2 therefore starts at (0,
        // 1.5, 0), the spot it must return to when it is refused.
        for (int i = 0; i < 5; i++)
        {
            g[i] = Child("gear" + i, gears.transform, new Vector3(-3 + 1.5f * i, 1.5f, 0));
            Box<BoxCollider>(g[i], false); Add<SpriteRenderer>(g[i]); Add<Animator>(g[i]);
            // The tip is a small trigger at the gear's centre. Its OnTriggerEnterEvent reacts to
            // objects named "slot", which is the name every slot collider below is given.
            var t = Child("tip", g[i].transform, g[i].transform.position); Box<BoxCollider>(t).size = new Vector3(0.3f, 0.3f, 0.3f);
            Add<OnTriggerEnterEvent>(t).otherName = "slot";
            var teeth = Child("teeth", g[i].transform, g[i].transform.position); Add<SpriteRenderer>(teeth); Add<Animator>(teeth);
            var e = Add<ObjectClickEvents>(g[i]);
            // The persistent listeners pass i + 4, not i, to Press, Drag and Release. So gear 0
            // reaches the puzzle as index 4 and gear 4 as index 8.
            e.onPressedEvent.AddPersistentListener(zp, "Press", i + 4); e.onDrag.AddPersistentListener(zp, "Drag", i + 4);
            e.onRelesedEvent.AddPersistentListener(zp, "Release", i + 4);
            // Gear i is right only on slot i + 1. Check later needs all five gears on those slots.
            zp.zupcanici.Add(new ZupcanikPuzzle.Zupcanik { finalPositions = new List<int> { i + 1 } });
        }
        var slots = Child("slots", root.transform, Vector3.zero);
        // Six slots lie at x = -2.5 + i, y -1, z 0.5. Slot(i) gives the same x and y at z 0 as the
        // drag target. For example, Slot(1) is (-1.5, -1, 0).
        for (int i = 0; i < 6; i++) Box<BoxCollider>(Child("slot", slots.transform, new Vector3(-2.5f + i, -1, 0.5f))).size = new Vector3(0.4f, 0.4f, 1);
        Vector3 Slot(int i) { return new Vector3(-2.5f + i, -1, 0); }
        Open();

        // Gear 0 on its slot, gear 1 on a wrong one; the hint sends gear 1 back but slot 1 stays taken.
        Drag(g[0], Slot(1)); Drag(g[1], Slot(3));
        // A gear's pos holds the slot it was dropped on, whether right or wrong. Gear 1 sits on
        // slot 3 although its final slot is 2.
        Assert.Equal(1, zp.zupcanici[0].pos); Assert.Equal(3, zp.zupcanici[1].pos);
        // ResetForHint sends the wrongly placed gear 1 back to pos -1. Gear 0 was placed
        // correctly, so it keeps slot 1.
        zp.ResetForHint();
        Assert.Equal(-1, zp.zupcanici[1].pos);
        // The short wait lets the reset finish before the next drag.
        Engine.Seconds(0.2f);
        // Slot 1 is still held by gear 0, so gear 2 is refused there. It keeps pos -1 and returns
        // to its start at (0, 1.5, 0).
        Drag(g[2], Slot(1));
        Assert.Equal(-1, zp.zupcanici[2].pos);
        Assert.Equal(new Vector3(0, 1.5f, 0), g[2].transform.position);

        // Every gear on its slot; without fuel the button only flicks the switch.
        for (int i = 1; i < 5; i++) Drag(g[i], Slot(i + 1));
        // Check without SetGorivo is expected only to flick prekidac on. After 0.6 s prekidac is
        // off again and the button stays hidden.
        zp.Check();
        Assert.True(zp.prekidac.activeSelf);
        Engine.Seconds(0.6f);
        Assert.False(zp.prekidac.activeSelf);
        Assert.False(zp.button.activeSelf);
        // After SetGorivo, Check runs the machine. Neighbouring gears get opposite direction
        // values, 1 for gear 0 and 2 for gear 1.
        zp.SetGorivo();
        zp.Check();
        Assert.Equal(1, g[0].GetComponent<Animator>().GetInteger("direction"));
        Assert.Equal(2, g[1].GetComponent<Animator>().GetInteger("direction"));
        // The 2.5 s wait covers the run. Afterwards the button is shown, the red button hidden,
        // the front closed and mini's collider destroyed.
        Engine.Seconds(2.5f);
        Assert.True(zp.button.activeSelf);
        Assert.False(zp.redButton.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.Null(mini.GetComponent<BoxCollider>());
        Assert.Empty(Debug.errors);
    }

    // ---- Pill bottles and their reset lever (Skalamerija, OnDragDown), pot lid (Serpa),
    // plant heights (VineCounter, VineGenerator), ball slide (Kuglice, KuglicaPiece), flies (MuvaChecker, Muva),
    // screws (Srafovi), compressor (Kompresor), crossbow (Crossbow, Arrow), mower (Kosilica), metal bar
    // (MetalBar), UV lamp (UVLampa). ----
    static AssetBar W7Bar(int n, params int[] hidden)
    {
        // The bar's own component stays disabled, so Unity calls neither its Start nor its Update.
        // Each of the n slots gets an Image and a scene counterpart whose AssetToAssetbar points
        // back at that slot.
        var bar = Obj("bar"); var ab = Add<AssetBar>(bar); ab.enabled = false;
        ab.assets = new GameObject[n]; ab.assetsOnScene = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            ab.assets[i] = Child("slot" + i, bar.transform, Vector3.zero); Add<UnityEngine.UI.Image>(ab.assets[i]);
            ab.assetsOnScene[i] = Obj("scene" + i); Add<SpriteRenderer>(ab.assetsOnScene[i]);
            Add<AssetToAssetbar>(ab.assetsOnScene[i]).objInAssets = ab.assets[i];
        }
        // The listed slot indices start hidden, so a slot can be revealed later, as the pill
        // bottles need.
        foreach (var h in hidden) ab.assets[h].SetActive(false);
        // AssetBar.instance and AssetBar.selected are static. They are set here so no bar or
        // selection from an earlier test carries over.
        bar.SetActive(true); AssetBar.instance = ab; AssetBar.selected = null;
        // The private statics are reset through reflection: takenAssetSpace becomes n free entries
        // and lastSibling becomes n - 1, the index of the last slot.
        var st = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        typeof(AssetBar).GetField("takenAssetSpace", st).SetValue(null, new bool[n]);
        typeof(AssetBar).GetField("lastSibling", st).SetValue(null, n - 1);
        return ab;
    }
    /// <summary>
    /// All three hint arrays get the same length n.
    /// </summary>
    void W7Hints(int n) { hints.stepsHint = new int[n]; hints.stepsDone = new bool[n]; hints.stepObject = new GameObject[n]; }
    // A bar slot with its item (AssetBarItem), and the room's BackgroundController with `opened` open.
    static AssetBarItem W7Item(string name, GameObject opened = null, Transform slotOfBar = null)
    {
        // LevelController.instance is new after each BuildRoom, so SelectStatePrefab is null only
        // on the first call in a test. Later calls reuse the prefab and the BackgroundController
        // made here.
        if (LevelController.instance.SelectStatePrefab == null)
        {
            var sel = Obj("selectState"); Add<UnityEngine.UI.Image>(sel); LevelController.instance.SelectStatePrefab = sel;
            // The BackgroundController and ArrowToHelp are disabled, and miniGames is empty until
            // an opened mini game is given.
            var bgo = Obj("background"); var bc = Add<BackgroundController>(bgo); bc.enabled = false; bc.miniGames = new GameObject[0]; bgo.SetActive(true);
            BackgroundController.instance = bc; Add<ArrowToHelp>(bgo).enabled = false;
        }
        // Every call overwrites opened, so the last call decides which mini game counts as open.
        BackgroundController.instance.opened = opened;
        // With an opened object, miniGames is reduced to that one object.
        if (opened != null) BackgroundController.instance.miniGames = new[] { opened };
        // Without a bar slot, the item gets its own slot at the origin with no parent. That slot
        // needs its own Image.
        var slot = slotOfBar != null ? slotOfBar.gameObject : Child(name + "Slot", null, Vector3.zero);
        if (slotOfBar == null) Add<UnityEngine.UI.Image>(slot);
        var go = Obj(name, slot.transform); Add<UnityEngine.UI.Image>(go); Add<FadeInImage>(go);
        // sameTimeWithMinigame is true and no other assets are linked to the item.
        var it = Add<AssetBarItem>(go); it.connectWithOtherAsset = new GameObject[0]; it.sameTimeWithMinigame = true; go.SetActive(true);
        return it;
    }
    /// <summary>
    /// GameObject.Find matches only an active object named exactly as the enum member. If none is
    /// found, the GetComponent call throws instead of returning false.
    /// </summary>
    static bool W7Playing(SoundsController.SOUND_IDS id) { return GameObject.Find(id.ToString()).GetComponent<AudioSource>().isPlaying; }

    [Fact]
    public void Job38_PotLid_GloveReleasedOverLid_SteamRisesAndKeySlidesToItsPlace()
    {
        // Ten hint steps are enough for every step this prop's code marks.
        BuildRoom(); W7Hints(10);
        var glove = W7Item("Rukavica");
        var pot = Child("pot", root.transform, Vector3.zero); var steamHolder = Child("steamHolder", pot.transform, Vector3.zero);
        var lid = Child("lid", pot.transform, Vector3.zero); Add<SpriteRenderer>(lid); Add<BoxCollider>(lid);
        // The glove item is linked to the lid so the lid can tell whether the glove is selected.
        var serpa = Add<Serpa>(lid); serpa.speed = 0.1f; serpa.rukavicaUAssetBaru = glove.gameObject;
        serpa.SerpaCol = Add<BoxCollider>(Child("handle", pot.transform, new Vector3(0, 0.5f, 1)));
        // The steam template is registered as a prefab. A tap with the glove is expected to place
        // one instance under steamHolder.
        serpa.steamParticle = Obj("steam"); Engine.Prefab(serpa.steamParticle);
        // The key's collider starts disabled. It is expected to be enabled only after the key has
        // slid to KljucPos.
        serpa.Kljuc = Child("key", root.transform, new Vector3(2, -1, 0)); Add<BoxCollider>(serpa.Kljuc).enabled = false;
        // KljucPos sits at z 8, and the assert compares the whole position, so the key must end at
        // z 8 as well.
        serpa.KljucPos = Child("keyPos", root.transform, new Vector3(0, -2, 8)).transform;
        Open();
        // Selecting the glove makes its object AssetBar.selected, which the lid's tap relies on.
        glove.Select();
        Assert.Same(glove.gameObject, AssetBar.selected);
        Tap(lid);
        Assert.Equal(1, steamHolder.transform.childCount);
        Assert.True(W7Playing(SoundsController.SOUND_IDS.POT_LID_OPENED));
        // The lid's collider is off right after the tap, so a second tap cannot lift the lid
        // again.
        Assert.False(lid.GetComponent<BoxCollider>().enabled);
        // Within 1.5 s the key has reached its place and the lid has faded to zero alpha.
        Engine.Seconds(1.5f);
        Assert.Equal(serpa.KljucPos.position, serpa.Kljuc.transform.position);
        Assert.True(serpa.Kljuc.GetComponent<BoxCollider>().enabled);
        Assert.True(lid.GetComponent<SpriteRenderer>().color.a <= 0);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_PlantHeights_CansBringEveryPlantToItsMark_KeyFlowerGrows_TrimAtZeroRefused()
    {
        BuildRoom(); W7Hints(10);
        // The mini game object's name keeps the "(Clone)" suffix that instantiated objects get.
        // Both cans name it as the opened mini game.
        var mini = Obj("plants(Clone)"); Add<MiniGameContrloller>(mini); mini.SetActive(true);
        var up = W7Item("14.AB-kanticaUp", mini); var down = W7Item("14.AB-kanticaDown", mini);
        var vc = Add<VineCounter>(Child("plants", root.transform, Vector3.zero));
        // vc.background is a BoxCollider added to the BackgroundController's object, and each
        // plant gets the same collider below.
        vc.bc = BackgroundController.instance; vc.background = BackgroundController.instance.gameObject.AddComponent<BoxCollider>();
        vc.papir = Add<BoxCollider>(Child("papir", root.transform, Vector3.zero));
        vc.can1 = Child("can1", root.transform, Vector3.zero); vc.can2 = Child("can2", root.transform, Vector3.zero);
        vc.asset1 = Child("asset1", root.transform, Vector3.zero); vc.asset2 = Obj("asset2", root.transform);
        vc.wateringCan = Obj("wateringCan", root.transform); Add<Animator>(vc.wateringCan);
        // The watering can's first child w0 gets three children, w0 to w2.
        var wc0 = Child("w0", vc.wateringCan.transform, Vector3.zero); for (int i = 0; i < 3; i++) Obj("w" + i, wc0.transform);
        // vineCount of the six vines start active, and rightPlace is the count the plant must
        // reach. Every vine has two animated parts.
        VineGenerator Plant(string n, int count, int right)
        {
            var g = Child(n, vc.transform, Vector3.zero); Add<BoxCollider>(g);
            var vg = Add<VineGenerator>(g); vg.vineCount = count; vg.rightPlace = right; vg.background = vc.background;
            vg.wateringCanPos = Child("canPos", g.transform, new Vector3(1, 2, 0)); vg.dragPointer = Child("ptr", g.transform, Vector3.zero);
            vg.finalFlower = Obj("flower", g.transform); Add<Animator>(vg.finalFlower);
            vg.vines = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                vg.vines[i] = Obj("vine" + i, g.transform); if (i < count) vg.vines[i].SetActive(true);
                for (int c = 0; c < 2; c++) Add<Animator>(Child("part" + c, vg.vines[i].transform, Vector3.zero));
            }
            return vg;
        }
        // Plant a starts with 2 vines and must reach 4. Plant b starts with 1 and must reach 0.
        var a = Plant("a", 2, 4); var b = Plant("b", 1, 0);
        vc.vineObjs = new[] { a, b };
        Open();
        // Both flags are raised before any can is used, so growing and trimming are both allowed.
        vc.SetGrowBool(true); vc.SetRemoveBool(true);

        // The down can trims b from 1 to 0, which is b's rightPlace, so goodPlace is set.
        down.Select(); vc.ClickOnPlant(b);
        Engine.Seconds(3f);
        Assert.Equal(0, b.vineCount); Assert.True(b.goodPlace);
        // Plant a is not at its mark yet, so the plants take taps again and the down can stays
        // selected.
        Assert.True(a.GetComponent<BoxCollider>().enabled);           // not done yet: the plants take taps again
        Assert.Same(down.gameObject, AssetBar.selected);
        // Trimming a plant at zero vines plays ERROR and leaves the count at 0.
        vc.ClickOnPlant(b);                                            // nothing left to trim
        Assert.True(W7Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.Equal(0, b.vineCount);

        // The up can grows a from 2 to 4 within 2.1 s, so vines[3], the fourth vine, becomes
        // active.
        up.Select(); vc.ClickOnPlant(a);
        Engine.Seconds(2.1f);
        Assert.Equal(4, a.vineCount); Assert.True(a.vines[3].activeSelf);
        // Once both plants are at their marks, can1 is hidden, asset2 shown and the selection
        // cleared.
        Assert.False(vc.can1.activeSelf); Assert.True(vc.asset2.activeSelf); Assert.Null(AssetBar.selected);
        // The final flower, the achievement sound and the closing of the opened mini game follow
        // within another 2.5 s.
        Engine.Seconds(2.5f);
        Assert.True(a.finalFlower.activeSelf);
        Assert.True(W7Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Null(BackgroundController.instance.opened);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_PillBottles_OrangeFilledRight_ItsFinalBottleSlotShows_WrongGreenMixIsRefused()
    {
        // Fifty hint steps are needed because the pill steps use higher indices.
        BuildRoom(); W7Hints(50);
        // Final-bottle slots 3 (orange) and 4 (rose) wait hidden in the bar, as the rose branch shows them.
        var ab = W7Bar(6, 3, 4);
        // Skalamerija.selected is static and is cleared so no bottle chosen in an earlier test
        // carries over.
        var sk = Add<Skalamerija>(Child("skalamerija", root.transform, Vector3.zero)); Skalamerija.selected = null;
        GameObject Bottle(string n)
        {
            var b = Child(n, root.transform, Vector3.zero); Add<BoxCollider>(b); Add<Animator>(b);
            Add<OnTriggerEnterEvent>(b); Add<OnTriggerEnterEvenLvl1>(b);
            // Each bottle gets five children c0 to c4. Child 3 holds three animated pieces, and
            // child 4 is the one expected to show when the bottle is filled right.
            for (int i = 0; i < 5; i++) Obj("c" + i, b.transform);
            for (int i = 0; i < 3; i++) { var r = Obj("t" + i, b.transform.GetChild(3)); Add<Animator>(r); Add<ObjectFunctions>(r); }
            return b;
        }
        sk.orangeBottleObj = Bottle("orange"); sk.greenBottleObj = Bottle("green"); sk.roseBottleObj = Bottle("rose");
        sk.positions = new Transform[3]; sk.tablete = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three spots at x 0, 2 and 4, each with a collider for ClickOnPosition. The pill
            // templates are registered as prefabs so ClickTablet can spawn them.
            var p = Child("pos" + i, root.transform, new Vector3(2 * i, 0, 0)); Add<BoxCollider>(p); sk.positions[i] = p.transform;
            var t = Obj("t" + i); Add<Animator>(t); Add<ObjectFunctions>(t); sk.tablete[i] = t; Engine.Prefab(t);
        }
        // places mirrors the spots: orange on spot 0, spot 1 free, green on spot 2.
        sk.places = new[] { sk.orangeBottleObj, null, sk.greenBottleObj };
        // Spot 0 is hidden while the orange bottle stands on it. The assert after the move expects
        // it to be shown again.
        sk.orangeBottleObj.transform.position = sk.positions[0].position; sk.positions[0].gameObject.SetActive(false);
        // The two final lists give the order of pill templates each bottle must end with.
        sk.orangeBottleFinal = new List<GameObject> { sk.tablete[1], sk.tablete[0], sk.tablete[1], sk.tablete[0], sk.tablete[0] };
        sk.greenBottleFinal = new List<GameObject> { sk.tablete[0], sk.tablete[0], sk.tablete[0], sk.tablete[0], sk.tablete[0] };
        // All nineteen items exist as objects. Only items 14 and 16 get components, and the
        // onClick and onClose lists of item 16 fill up with fourteen listeners that each
        // reactivate item 0.
        sk.items = new GameObject[19];
        for (int i = 0; i < 19; i++) sk.items[i] = Obj("item" + i);
        Add<BoxCollider>(sk.items[14]);
        var oce = Add<ObjectClickEvents>(sk.items[16]); var mgc = Add<MiniGameContrloller>(sk.items[16]);
        for (int i = 0; i < 14; i++) { oce.onClick.AddPersistentListener(sk.items[0], "SetActive", true); mgc.onClose.AddPersistentListener(sk.items[0], "SetActive", true); }
        // The lever is pressed, dragged and clicked through its own listeners into OnDragDown.
        var lever = Child("lever", root.transform, new Vector3(4, 1, 0)); Add<BoxCollider>(lever);   // pulled down, it empties the bottles
        var odd = Add<OnDragDown>(lever); odd.skalamerija = sk; odd.anim = Add<Animator>(lever);
        var le = Add<ObjectClickEvents>(lever); le.onPressedEvent.AddPersistentListener(odd, "OnPress"); le.onDrag.AddPersistentListener(odd, "OnDrag"); le.onClick.AddPersistentListener(odd, "Click");
        Open();

        // Three pills from spot 0, the bottle moved to spot 1, two pills there; green gets five wrong ones.
        for (int i = 0; i < 3; i++) sk.ClickTablet(0);
        // Click picks the orange bottle and ClickOnPosition moves it to spot 1. That frees spot 0,
        // which is shown again.
        sk.Click(sk.orangeBottleObj); sk.ClickOnPosition(1);
        Assert.Same(sk.orangeBottleObj, sk.places[1]); Assert.True(sk.positions[0].gameObject.activeSelf);
        for (int i = 0; i < 2; i++) sk.ClickTablet(1);
        for (int i = 0; i < 5; i++) sk.ClickTablet(2);
        // The 3 s wait covers the pill animations for both bottles.
        Engine.Seconds(3f);
        Assert.True(sk.orangeBottleObj.transform.GetChild(4).gameObject.activeSelf);
        // Slot 3 was hidden by W7Bar and is now shown, while slot 4 stays hidden.
        Assert.True(ab.assets[3].activeSelf);                 // the orange final bottle can be taken to the box
        Assert.False(ab.assets[4].activeSelf);
        // The revealed slot is moved to the first sibling position of the bar.
        Assert.Same(ab.assets[3], ab.transform.GetChild(0).gameObject);
        // Green received five pills not in its order, so its child 4 stays hidden and its collider
        // stays.
        Assert.False(sk.greenBottleObj.transform.GetChild(4).gameObject.activeSelf);
        Assert.NotNull(sk.greenBottleObj.GetComponent<BoxCollider>());
        Assert.True(TouchController.interactable);
        // The lever is dragged from y 1 down to y -3. KLOCNA plays, and spot 0's collider is
        // disabled while the bottles empty.
        Drag(lever, new Vector3(4, -3, 0));
        Assert.True(W7Playing(SoundsController.SOUND_IDS.KLOCNA)); Assert.False(sk.positions[0].GetComponent<BoxCollider>().enabled);
        Engine.Seconds(0.7f);
        // After 0.7 s green's list is empty. Its child 3 holds 3 + 5 = 8 children, the three
        // pieces it had plus the five pills.
        Assert.Empty(sk.greenBottle); Assert.Equal(3 + 5, sk.greenBottleObj.transform.GetChild(3).childCount);
        // By 1.1 s after the pull, spot 0 takes taps again.
        Engine.Seconds(0.4f);
        Assert.True(sk.positions[0].GetComponent<BoxCollider>().enabled);
        // After the reset the green bottle accepts pills again and counts five.
        for (int i = 0; i < 5; i++) sk.ClickTablet(2);
        Assert.Equal(5, sk.greenBottle.Count);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_BallSlide_InsertTwoBallsAndSlideIntoOrder_BoxOpens_NonAdjacentSlotRefused()
    {
        // Twelve hint steps are needed for the ball slide's steps.
        BuildRoom(); W7Hints(12);
        var ab = W7Bar(5);
        // The two insertable balls are bar items in slots 2 and 4 of a five-slot bar.
        var k2 = W7Item("13.1.AB-Kuglica", null, ab.assets[2].transform); var k5 = W7Item("13.1.AB-Kuglica2", null, ab.assets[4].transform);
        var front = Child("front", root.transform, Vector3.zero); Add<Animator>(front).SetBool("Front", true);
        Add<SetAnimationBool>(front); Add<ZoomAnimation>(front).objectForFade = Obj("fade");
        var kgo = Obj("kuglice", front.transform); var ku = Add<Kuglice>(kgo);
        Add<SpriteRenderer>(Child("table", kgo.transform, Vector3.zero));
        ku.triggers = Obj("triggers"); ku.brojke = Obj("brojke"); ku.kutijaOtvorena = Obj("boxOpen");
        ku.background = Add<BoxCollider>(Child("bg", root.transform, new Vector3(0, 0, 9)));
        // The closed box carries a collider and a MiniGameContrloller, whose onClose gets eleven
        // listeners that each reactivate the box.
        var box = Child("boxClosed", root.transform, new Vector3(0, 3, 0)); ku.kutijaZatvorena = Add<BoxCollider>(box);
        var mgc = Add<MiniGameContrloller>(box); for (int i = 0; i < 11; i++) mgc.onClose.AddPersistentListener(box, "SetActive", true);
        ku.positions = new GameObject[6]; ku.places = new GameObject[6];
        // Slot i has positionID i + 1 and lies at x = -2.5 + i. Its availablePositionsID is {i, i
        // + 2}, the IDs on either side. Slot 6, for example, accepts only 5 and 7.
        for (int i = 0; i < 6; i++)
        {
            var slot = Child("slot" + (i + 1), kgo.transform, new Vector3(-2.5f + i, 0, 0)); Add<BoxCollider>(slot);
            var kp = Add<KuglicaPiece>(slot); kp.kuglice = ku; kp.positionID = i + 1; kp.pointer = Obj("pointer"); kp.brojke = ku.brojke;
            kp.availablePositionsID = new List<int> { i, i + 2 };
            Add<ObjectClickEvents>(slot).onClick.AddPersistentListener(kp, "EmptyPos");
            ku.positions[i] = slot;
        }
        // A ball at position `at` is placed at x = -3.5 + at, which is exactly slot `at`'s x. A
        // ball at 0 is one of the two hidden balls that come from the bar.
        GameObject Ball(string n, int at)
        {
            var b = Obj(n, kgo.transform); b.transform.position = new Vector3(-3.5f + at, 0, 0); Add<BoxCollider>(b); Add<Animator>(b);
            var kp = Add<KuglicaPiece>(b); kp.kuglice = ku; kp.positionID = kp.resetID = at;
            var e = Add<ObjectClickEvents>(b); e.onPressedEvent.AddPersistentListener(kp, "Click"); e.onRelesedEvent.AddPersistentListener(kp, "Release");
            // A ball placed on the table fills places[at - 1] and hides that slot, so the slot
            // cannot be tapped while occupied.
            if (at > 0) { b.SetActive(true); ku.places[at - 1] = b; ku.positions[at - 1].SetActive(false); }
            return b;
        }
        // Balls 1, 3 and 4 start on slots 2, 3 and 4.
        var b1 = Ball("1", 2); Ball("3", 3); var b4 = Ball("4", 4);
        ku.kuglicaTwo = Ball("2", 0); ku.kuglicaFive = Ball("5", 0);
        kgo.SetActive(true);
        Open();
        // ClearTable runs after Open so the table's state is set once everything is built.
        ku.ClearTable();

        // Slot 6's neighbours are 5 and 7, not 4. So ball 4 stays at x 0.5 and slot 6 stays free.
        Tap(b4); Tap(ku.positions[5]);                                 // slot 6 is not next to slot 4
        Engine.Seconds(0.5f);
        Assert.Equal(new Vector3(0.5f, 0, 0), b4.transform.position); Assert.True(ku.positions[5].activeSelf);
        // The pressed ball pulses until it is moved.
        Tap(b1); Assert.True(b1.GetComponent<Animator>().GetBool("pulse"));
        // Slot 1 accepts ID 2, so ball 1 slides there. places[0] becomes ball 1 and places[1] is
        // freed.
        Tap(ku.positions[0]);
        Engine.Seconds(0.5f);
        Assert.Equal(ku.positions[0].transform.position, b1.transform.position); Assert.Same(b1, ku.places[0]); Assert.Null(ku.places[1]);
        // Selecting each bar ball and tapping a free slot places it. Ball 2 lands at slot 2's x of
        // -1.5, and ball 5 is shown on slot 5.
        k2.Select(); Tap(ku.positions[1]);
        k5.Select(); Tap(ku.positions[4]);
        Assert.Equal(new Vector3(-1.5f, 0, 0), ku.kuglicaTwo.transform.position); Assert.True(ku.kuglicaFive.activeSelf);
        // With all five in place the numbers appear and the background stops taking taps.
        Assert.True(ku.brojke.activeSelf);
        Assert.False(ku.background.enabled);
        // Within 2.6 s the front closes, the box opens and its sound plays.
        Engine.Seconds(2.6f);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.True(ku.kutijaOtvorena.activeSelf);
        Assert.True(W7Playing(SoundsController.SOUND_IDS.OTVARANJE_METALNE_KUTIJE));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_Flies_SwatterCatchesEveryFly_LevelFinished_NoSwatterNoCatch()
    {
        BuildRoom(); W7Hints(10);
        // The net is a standalone item with no bar.
        var net = W7Item("14.4.AB-Mrezica");
        var mc = Add<MuvaChecker>(Child("checker", root.transform, Vector3.zero));
        mc.lvl = level; mc.muhotepAsset = net.gameObject; mc.muhotepMove = Obj("netMove");
        // OnFinished calls the level's FinishLevel, which is what Finished reads.
        mc.OnFinished.AddPersistentListener(level, "FinishLevel");
        mc.muve = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var f = Child("fly" + i, root.transform, new Vector3(-2 + 4 * i, 0, 0)); Add<SpriteRenderer>(f); Add<BoxCollider>(f);
            // The flies move within x from -4 to 4 and y from -2 to 2. Their hintOrder values are
            // 1 and 2.
            var m = Add<Muva>(f); m.speed = 0.5f; m.range = 1; m.minX = -4; m.maxX = 4; m.minY = -2; m.maxY = 2; m.hintOrder = i + 1;
            Obj("caught", f.transform);
            // Each fly's click passes the fly itself to CheckIfMrezica.
            Add<ObjectClickEvents>(f).onClick.AddPersistentListener(mc, "CheckIfMrezica", f);
            mc.muve[i] = f;
        }
        Open();
        // Tapping without the net selected leaves the fly active.
        Tap(mc.muve[0]);                                              // no swatter in hand
        Engine.Seconds(0.5f);
        Assert.True(mc.muve[0].activeSelf);
        net.Select();
        // With the net selected, each tapped fly is hidden within 0.5 s, and the net stays
        // selected for the next fly.
        foreach (var f in mc.muve) { Tap(f); Engine.Seconds(0.5f); Assert.False(f.activeSelf); Assert.Same(net.gameObject, AssetBar.selected); }
        // Steps 1 and 2 are done, the same numbers as the two flies' hintOrder values.
        Assert.True(hints.stepsDone[1] && hints.stepsDone[2]);
        Assert.True(Finished);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_Screws_ScrewdriverUndoesAllSix_BoxOpens_OneAtATime()
    {
        BuildRoom(); W7Hints(12);
        var ab = W7Bar(4);
        // The screwdriver sits in bar slot 1, with two other items in slots 2 and 3.
        var driver = W7Item("13.AB-odvijac", null, ab.assets[1].transform); W7Item("t2", null, ab.assets[2].transform); W7Item("t3", null, ab.assets[3].transform);
        var front = Child("front", root.transform, Vector3.zero); Add<Animator>(front).SetBool("Front", true); Add<SetAnimationBool>(front);
        // The screws hang three levels below the front.
        var holder = Child("c", Child("b", Child("a", front.transform, Vector3.zero).transform, Vector3.zero).transform, Vector3.zero);
        var mini = Child("box", root.transform, new Vector3(0, 0, 5)); var mgc = Add<MiniGameContrloller>(mini); Add<BoxCollider>(mini);
        for (int i = 0; i < 2; i++) mgc.onClose.AddPersistentListener(mini, "SetActive", true);
        var zoom = Add<ZoomAnimation>(front); zoom.objectForFade = Obj("fade");
        GameObject closed = Child("closed", root.transform, Vector3.zero), open = Obj("open", root.transform), pointer = Child("pointer", root.transform, Vector3.zero);
        var screws = new Srafovi[6];
        for (int i = 0; i < 6; i++)
        {
            var g = Child("screw" + i, holder.transform, new Vector3(-2.5f + i, 0, 0)); Add<SpriteRenderer>(g); Add<Animator>(g); Add<BoxCollider>(g);
            // AssetName is the driver's object name and assetID is 1, the bar slot that holds the
            // driver. hintID runs from 1 to 6.
            var sr = screws[i] = Add<Srafovi>(g); sr.AssetName = driver.name; sr.hintID = i + 1; sr.assetID = 1; sr.zoom = zoom; sr.mgc = mgc;
            sr.zatvorenaKutija = closed; sr.otvorenaKutija = open; sr.pointer = pointer; sr.overlay = Child("overlay", root.transform, new Vector3(9, 9, 0));
            Add<ObjectClickEvents>(g).onClick.AddPersistentListener(sr, "Rotate");
        }
        Open();
        // Without the screwdriver the tap does nothing and the screw keeps its collider.
        Tap(screws[0].gameObject);                                   // no screwdriver: nothing turns
        Assert.NotNull(screws[0].GetComponent<BoxCollider>());
        driver.Select();
        // The first tapped screw loses its collider. The second tap comes before the first screw
        // has faded, so it is ignored and the counter stays at 1.
        Tap(screws[0].gameObject); Tap(screws[1].gameObject);        // the second waits until the first has faded
        Assert.Null(screws[0].GetComponent<BoxCollider>()); Assert.NotNull(screws[1].GetComponent<BoxCollider>());
        Assert.Equal(1, Srafovi.counter);
        // After each 1 s wait the next screw is taken, so the static counter reaches i + 1.
        for (int i = 1; i < 6; i++) { Engine.Seconds(1f); Tap(screws[i].gameObject); Assert.Equal(i + 1, Srafovi.counter); }
        // After the sixth screw the box is swapped for the open one, the front closes, mini's
        // collider is destroyed and the driver is deselected.
        Engine.Seconds(1.5f);
        Assert.False(closed.activeSelf); Assert.True(open.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.Null(mini.GetComponent<BoxCollider>());
        Assert.Null(AssetBar.selected);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_Compressor_HoseWheelAndPatches_TyrePumped_WithoutPatchesItGoesFlatAgain()
    {
        BuildRoom(); W7Hints(10);
        var k = Child("kompresor", root.transform, Vector3.zero); Add<BoxCollider>(k);
        // The Kompresor object gets four children. The asserts check children 1 and 2 for the hose
        // and wheel stages.
        var ko = Add<Kompresor>(k); for (int i = 0; i < 4; i++) Obj("child" + i, k.transform);
        // Each tyre fades through FadeInSpriteBetter and starts in the given active state: flat
        // shown, pumped hidden.
        GameObject Tyre(string n, bool on) { var t = Obj(n, root.transform); Add<SpriteRenderer>(t); Add<FadeInSpriteBetter>(t); t.SetActive(on); return t; }
        ko.napumpana = Tyre("pumped", false); ko.ispumpana = Tyre("flat", true);
        Add<ObjectClickEvents>(k).onClick.AddPersistentListener(ko, "Click");
        Open();
        // With only the hose set, the tap shows child 1 and the tyre stays flat.
        ko.SetCrevo(); Tap(k);                                        // hose only: air goes nowhere
        Assert.True(k.transform.GetChild(1).gameObject.activeSelf); Assert.False(ko.napumpana.activeSelf);
        // With the wheel added, the tyre is pumped and input is locked.
        ko.SetTocak(); Tap(k);
        Assert.True(ko.napumpana.activeSelf); Assert.False(TouchController.interactable);
        // Without patches the tyre goes flat again within 3 s. Child 2 is then shown and input is
        // unlocked.
        Engine.Seconds(3f);
        Assert.True(ko.ispumpana.activeSelf); Assert.True(k.transform.GetChild(2).gameObject.activeSelf); Assert.True(TouchController.interactable);
        // With the patches the tyre stays pumped and step 7 is done.
        ko.SetFlekice(); Tap(k);
        Assert.True(ko.napumpana.activeSelf); Assert.True(hints.stepsDone[7]);
        // The compressor's collider is destroyed one frame later.
        Engine.Frame();
        Assert.Null(k.GetComponent<BoxCollider>());
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_Crossbow_ArrowsLoadedShotAtRope_RopeCutAndFalls_NoArrowsNoShot()
    {
        BuildRoom(); W7Hints(40);
        // The crossbow item sits in slot 4 of a five-slot bar.
        var ab = W7Bar(5); var bow = W7Item("Samostrel", null, ab.assets[4].transform);
        var cbGo = Child("crossbow", root.transform, new Vector3(-4, 0, 0)); Add<SpriteRenderer>(cbGo);
        // Three children, spawn, loaded and empty, are created under the crossbow. A child count
        // of three later means no arrow was added.
        Child("spawn", cbGo.transform, new Vector3(-3.5f, 0, 0)); Add<SpriteRenderer>(Child("loaded", cbGo.transform, new Vector3(-4, 0, 0))); Add<SpriteRenderer>(Obj("empty", cbGo.transform));
        var cb = Add<Crossbow>(cbGo);
        // Two walls stand at (0, 4, 0).
        cb.walls = new[] { Obj("wall", root.transform), Obj("wall", root.transform) };
        foreach (var w in cb.walls) { w.transform.position = new Vector3(0, 4, 0); Box<BoxCollider>(w); }
        cb.rope = Child("Rope", root.transform, new Vector3(2, 0, 0)); Box<BoxCollider>(cb.rope);
        // The rope hangs still at first: kinematic, without gravity, its ConstantForce off. The
        // shot is expected to turn all three.
        var rb = Add<Rigidbody>(cb.rope); rb.isKinematic = true; rb.useGravity = false; Add<ConstantForce>(cb.rope).enabled = false;
        var arrow = Obj("arrow"); Add<SpriteRenderer>(arrow); Box<BoxCollider>(arrow).size = new Vector3(0.5f, 0.1f, 0.1f); Add<Arrow>(arrow); Add<FadeInSprite>(arrow);
        // The arrow is registered as a prefab so the crossbow can spawn it.
        cb.arrowPrefab = arrow; Engine.Prefab(arrow);
        Open();
        bow.Select();
        void Shoot()
        {
            // Shoot holds the mouse on the rope's screen point for two frames, then releases it.
            Input.mousePosition = Screen(cb.rope); Input.SetMouseButton(0, true); Engine.Frame(); Engine.Frame();
            Input.SetMouseButton(0, false); Engine.Frame();
        }
        // Shooting before EquipArrows spawns nothing and leaves the rope's collider on.
        Shoot();                                                    // no arrows yet
        Assert.Equal(3, cbGo.transform.childCount); Assert.True(cb.rope.GetComponent<BoxCollider>().enabled);
        // EquipArrows shows the first wall.
        cb.EquipArrows();
        Assert.True(cb.walls[0].activeSelf);
        Shoot();
        // After the shot the rope falls free. The crossbow is hidden, the first wall destroyed (a
        // destroyed UnityEngine.Object compares equal to null), steps 38 and 39 are done and the
        // selection is cleared.
        Engine.Seconds(0.5f);
        Assert.False(cb.rope.GetComponent<BoxCollider>().enabled);
        Assert.False(rb.isKinematic); Assert.True(rb.useGravity); Assert.True(cb.rope.GetComponent<ConstantForce>().enabled);
        Assert.False(cbGo.activeSelf); Assert.True(cb.walls[0] == null);
        Assert.True(hints.stepsDone[38] && hints.stepsDone[39]);
        Assert.Null(AssetBar.selected);
        // The sound comes 0.5 s after the rope has been cut.
        Engine.Seconds(0.5f);
        Assert.True(W7Playing(SoundsController.SOUND_IDS.STAVLJANJE_CEVI_NA_USISIVAC));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_Mower_FuelledMowerPassesThreeTimes_SignShows_UnfuelledMowsNothing()
    {
        BuildRoom(); W7Hints(10);
        var fuel = W7Item("FuelAsset");
        var mGo = Child("mower", root.transform, new Vector3(1.5f, -2.06f, 0)); Box<BoxCollider>(mGo);
        // The leaf template is registered as a prefab, and each counted pass spawns one leaf under
        // the level root.
        var ko = Add<Kosilica>(mGo); ko.leaf = Obj("leaf"); Engine.Prefab(ko.leaf);
        // The sign starts fully transparent, and its alpha measures how many passes have mowed.
        ko.Natpis = Add<SpriteRenderer>(Child("sign", root.transform, new Vector3(0, 3, 0))); ko.Natpis.color = new Color(1, 1, 1, 0);
        // The mowing trigger sits at x 3 and starts disabled.
        ko.kosilicaTrigger = Box<BoxCollider>(Child("KosilicaTrigger", root.transform, new Vector3(3, -2.06f, 0))); ko.kosilicaTrigger.enabled = false;
        // When the fuel is released on its destination, Fuel is called on the mower.
        ko.aimc = Add<AssetItemMouseController>(Obj("fuelOnScene")); ko.aimc.onDestinationRelesed.AddPersistentListener(ko, "Fuel");
        var ev = Add<ObjectClickEvents>(mGo); ev.onClick.AddPersistentListener(ko, "Click");
        ev.onPressedEvent.AddPersistentListener(ko, "Press"); ev.onRelesedEvent.AddPersistentListener(ko, "Release");
        Open();
        // Leaves counts the level root's direct children whose names start with "leaf".
        int Leaves() { int n = 0; foreach (Transform t in root.transform) if (t.name.StartsWith("leaf")) n++; return n; }
        // Pass puts the mower on the trigger, then moves it to x. Each position gets two frames so
        // the trigger events can fire.
        void Pass(float x) { mGo.transform.position = new Vector3(3, -2.06f, 0); Engine.Frames(2); mGo.transform.position = new Vector3(x, -2.06f, 0); Engine.Frames(2); }
        // The trigger is still off, so the pass neither spawns leaves nor changes the sign.
        Pass(4.7f);                                                 // no fuel: the grass is not cut
        Assert.Equal(0f, ko.Natpis.color.a); Assert.Equal(0, Leaves());
        // With nothing selected, a tap plays LAWNMOWER_NO_FUEL.
        Tap(mGo);                                                   // nothing in hand: the no-fuel sound
        Assert.True(W7Playing(SoundsController.SOUND_IDS.LAWNMOWER_NO_FUEL));
        // With fuel selected, the tap enables the mowing trigger.
        fuel.Select(); Tap(mGo);
        Assert.True(ko.kosilicaTrigger.enabled);
        // A held, fuelled mower plays LAWNMOWER_RUNNING and not MATCHES, and release stops that
        // sound.
        Input.mousePosition = Screen(mGo); Input.SetMouseButton(0, true); Engine.Frame();   // held, fuelled: it runs
        Assert.True(W7Playing(SoundsController.SOUND_IDS.LAWNMOWER_RUNNING)); Assert.False(W7Playing(SoundsController.SOUND_IDS.MATCHES));
        Input.SetMouseButton(0, false); Engine.Frame();
        Assert.False(W7Playing(SoundsController.SOUND_IDS.LAWNMOWER_RUNNING));
        // The first two counted passes bring the sign's alpha to 0.7.
        Pass(1.5f); Pass(4.7f);
        Assert.Equal(0.7f, ko.Natpis.color.a, 3);
        // The third pass brings the sign to full alpha, disables the trigger and plays
        // ACHIEVEMENT. Three leaves have been spawned.
        Pass(6f);
        Assert.True(ko.Natpis.color.a >= 1); Assert.False(ko.kosilicaTrigger.enabled);
        Assert.True(W7Playing(SoundsController.SOUND_IDS.ACHIEVEMENT));
        Assert.Equal(3, Leaves());
        Assert.Equal(4.787f, mGo.transform.localPosition.x, 3);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_MetalBar_KeyUndoesBothSides_CounterCounts_SecondSideWaitsForFirstClip()
    {
        BuildRoom(); W7Hints(10);
        // A single-slot bar holds the key.
        var ab = W7Bar(1); var key = W7Item("13.8.AB-kljuc", null, ab.assets[0].transform);
        // The SpineHelper drives the bar's SkeletonAnimation, whose AnimationName is read below.
        var spine = Obj("bar", root.transform); Add<Spine.Unity.SkeletonAnimation>(spine); var sh = Add<SpineHelper>(spine); spine.SetActive(true);
        var mb = Add<MetalBar>(Child("metalBar", root.transform, Vector3.zero)); mb.sh = sh; mb.pointerDrag = Child("ptr", root.transform, Vector3.zero);
        // The Counter's finishCounter is 2.
        mb.co = Add<Counter>(Child("counter", root.transform, Vector3.zero)); mb.co.finishCounter = 2;
        mb.leftObj = Child("left", root.transform, new Vector3(-2, 0, 0)); mb.rightObj = Child("right", root.transform, new Vector3(2, 0, 0));
        Add<BoxCollider>(mb.leftObj); Add<ObjectClickEvents>(mb.leftObj).onClick.AddPersistentListener(mb, "LeftClick");
        Add<BoxCollider>(mb.rightObj); Add<ObjectClickEvents>(mb.rightObj).onClick.AddPersistentListener(mb, "RightClick");
        Open();
        // Without the key, the left side stays done = false.
        Tap(mb.leftObj);                                            // no key in hand
        Assert.False(mb.left);
        key.Select();
        // The left tap starts the left clip and destroys leftObj. The right tap comes before that
        // clip ends, so it is ignored and the key stays selected.
        Tap(mb.leftObj); Engine.Frame(); Tap(mb.rightObj);          // the right side waits for the left clip
        Assert.True(mb.left); Assert.False(mb.right); Assert.True(mb.leftObj == null);
        Assert.Equal("animation", spine.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        Assert.Same(key.gameObject, AssetBar.selected);
        // The 3.6 s wait lets the left clip finish, so the right tap is accepted and starts
        // "animation1.2".
        Engine.Seconds(3.6f);
        Tap(mb.rightObj);
        Assert.True(mb.right);
        Assert.Equal("animation1.2", spine.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        // The counter has reached 1 here, the bar is hidden, the key deselected and steps 7 and 8
        // are done.
        Assert.Equal(1, mb.co.counter); Assert.False(mb.gameObject.activeSelf); Assert.Null(AssetBar.selected);
        Assert.True(hints.stepsDone[7] && hints.stepsDone[8]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_UVLamp_BothBatteriesCombinedWithLamp_LampLights()
    {
        BuildRoom(); W7Hints(10);
        // UVLampa sits on the bar object.
        var ab = W7Bar(3); var uv = Add<UVLampa>(ab.gameObject);
        var lamp = W7Item("16.1.AB-UV Lampa", null, ab.assets[0].transform); Add<OnTriggerEnterEvent>(lamp.gameObject);
        // Both batteries share one name and sit in bar slots 1 and 2.
        var b1 = W7Item("16.2.AB-baterija", null, ab.assets[1].transform); var b2 = W7Item("16.2.AB-baterija", null, ab.assets[2].transform);
        uv.battery1 = b1.gameObject; uv.battery2 = b2.gameObject; uv.PointerPokret = Child("ptr", root.transform, Vector3.zero);
        uv.off = Child("off", root.transform, Vector3.zero); uv.ugasena = Child("dark", root.transform, Vector3.zero);
        uv.on = Obj("on", root.transform); uv.upaljena = Obj("lit", root.transform); uv.trigger = Obj("trigger", root.transform);
        Open();
        // A battery dropped on the lamp is hidden and step 5 is done. One battery is not enough to
        // light the lamp.
        b1.Select(); uv.CheckBatery(lamp.gameObject);                // battery dropped on the lamp
        Assert.False(b1.gameObject.activeSelf); Assert.True(hints.stepsDone[5]); Assert.False(uv.on.activeSelf);
        Engine.Seconds(0.1f);
        // The lamp, used on the second battery, takes it too, which shows the pairing works in
        // both directions. Step 6 is done, the lit objects replace the dark ones and the selection
        // is cleared.
        lamp.Select(); uv.CheckUVLight(b2.gameObject);               // lamp used on the other battery
        Engine.Seconds(0.1f);
        Assert.False(b2.gameObject.activeSelf); Assert.True(hints.stepsDone[6]);
        Assert.True(uv.on.activeSelf && uv.upaljena.activeSelf && uv.trigger.activeSelf);
        Assert.False(uv.off.activeSelf || uv.ugasena.activeSelf);
        Assert.Null(AssetBar.selected);
        Assert.Empty(Debug.errors);
    }

    // Tilt ladder and desk, drag props, the colouring brush, tools from the bar.
    // The mirrored ladder (the one on the right) must be pushed left, towards its place, by a left tilt.
    [Fact]
    public void Job38_TiltLadder_MirrorLadderTiltedTowardsItsPlace_LocksThere()
    {
        // The level UI is switched on for this prop.
        BuildRoom(); LevelController.instance.LevelUI.SetActive(true);
        // The ladder starts at x 5.6, to the right of its place at 4.8, so it needs a push left.
        var lad = Child("ladder", root.transform, new Vector3(5.6f, 0, 0));
        // The ladder's sprite starts hidden and is expected to show once it is discovered.
        var rb = Add<Rigidbody>(lad); Add<SpriteRenderer>(lad).enabled = false; Add<BoxCollider>(lad);
        var al = Add<AccelerometerLadder>(lad); al.mirror = true; al.ladderPos = Child("pos", root.transform, new Vector3(4.8f, 0, 0));
        // ladderDiscovered is counted through a runtime listener, so exactly one call can be
        // checked.
        int found = 0; al.ladderDiscovered.AddListener(() => found++);
        Open();
        // A tilt of -0.6 in x held for five frames gives the mirrored ladder a negative x
        // velocity.
        Input.acceleration = new Vector3(-0.6f, 0, 0); Engine.Frames(5);
        Assert.True(rb.velocity.x < 0);
        // Setting x to 4.7, just past the place, stands in for the push. The ladder is then
        // discovered once and snapped to the place's position.
        lad.transform.position = new Vector3(4.7f, 0, 0); Engine.Frame();   // where the push brings it (no force simulation here)
        Assert.Equal(1, found); Assert.Equal(al.ladderPos.transform.position, lad.transform.position);
        Assert.True(lad.GetComponent<SpriteRenderer>().enabled);
        // The collider is checked after 0.1 s.
        Engine.Seconds(0.1f);
        Assert.True(lad.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Debug.errors);
    }

    // Two obstacles pushed off the desk's path (each only over its own edge) free the desk for the tilt.
    [Fact]
    public void Job38_TiltDesk_BothObstaclesPushedOut_DeskRollsWithTheTilt()
    {
        BuildRoom();
        // The desk starts at y -2 with a Rigidbody whose velocity shows whether the tilt moves it.
        var sto = Child("sto", root.transform, new Vector3(0, -2, 0)); var rb = Add<Rigidbody>(sto);
        var ad = Add<AccelerometerDesk>(sto); ad.speed = 20; ad.leftWheel = Obj("lw"); ad.rightWheel = Obj("rw");
        DeskMove5_1 Ob(float x, bool left)
        {
            var o = Child("ob", root.transform, new Vector3(x, 0, 0)); Box<BoxCollider>(o, false);
            // Each obstacle is clamped between x -3 and 3 and can leave only over the edge given
            // by toLeft.
            var dm = Add<DeskMove5_1>(o); dm.minX = -3; dm.maxX = 3; dm.toLeft = left; dm.sto = sto;
            Add<ObjectClickEvents>(o).onDrag.AddPersistentListener(dm, "OnMove"); return dm;
        }
        // Obstacle a, at x -1, leaves to the left. Obstacle b, at x 1, leaves to the right.
        var a = Ob(-1, true); var b = Ob(1, false);
        Open();
        // Dragged right to x 4, obstacle a stops at maxX 3.
        Drag(a.gameObject, new Vector3(4, 0, 0));
        Assert.Equal(3f, a.transform.position.x, 3);
        // Dragged left past minX, obstacle a is destroyed.
        Drag(a.gameObject, new Vector3(-4, 0, 0));
        Assert.True(a == null);
        // With b still in place, a tilt of 0.8 to the right leaves the desk at zero x velocity.
        Input.acceleration = new Vector3(0.8f, 0, 0); Engine.Frames(5);
        Assert.Equal(0f, rb.velocity.x);
        // Once b is pushed out on its right side, 30 frames of tilt give the desk a velocity above
        // 0.2 and the KOLICA sound.
        Drag(b.gameObject, new Vector3(4, 0, 0)); Engine.Frames(30);
        Assert.True(rb.velocity.x > 0.2f);
        Assert.True(Playing(SoundsController.SOUND_IDS.KOLICA));
        Assert.Empty(Debug.errors);
    }

    // Three drag props that each finish their level: the globe onto its stand, the key onto the door, the plank up.
    [Fact]
    public void Job38_DragProps_GlobeKeyAndPlank_EachFinishesTheLevel()
    {
        BuildRoom();
        // The globe's drag is bounded by minX -3 and maxX 3.
        var globe = Child("Globus", root.transform, new Vector3(-2, 2, 0)); Box<BoxCollider>(globe, false); Add<Rigidbody>(globe);
        var mg = Add<MoveGlobus>(globe); mg.minX = -3; mg.maxX = 3;
        Add<ObjectClickEvents>(globe).onDrag.AddPersistentListener(mg, "Drag");
        // The stand's child is also named Globus and is a trigger at (2, 2, 0).
        Box<BoxCollider>(Child("Globus", Child("stand", root.transform, Vector3.zero).transform, new Vector3(2, 2, 0)));
        var key = Child("key", root.transform, new Vector3(-2, 0, 0)); Box<BoxCollider>(key, false); Add<Rigidbody>(key);
        var mk = Add<MoveKey>(key); mk.finish = root; mk.key1 = Obj("k1"); mk.key2 = Obj("k2");
        Add<ObjectClickEvents>(key).onDrag.AddPersistentListener(mk, "Drag");
        // The door trigger is named ArtRoomDoor.
        var door = Child("ArtRoomDoor", root.transform, new Vector3(2, 0.5f, 0)); Box<BoxCollider>(door);
        var pl = Child("plank", root.transform, new Vector3(0, -2, 0)); Box<BoxCollider>(pl, false); Add<Animator>(pl);
        // The plank must be raised above y -1.5 to count, and the level finishes 1 s later.
        var d = Add<Daska>(pl); d.triggerY = -1.5f; d.finishLevelDelay = 1;
        var e = Add<ObjectClickEvents>(pl); e.onDrag.AddPersistentListener(d, "MoveUp"); e.onRelesedEvent.AddPersistentListener(d, "onRelese");
        Open();
        // Dragged to (5, 3), the globe ends at (3, 2, 0). Its x is clamped to maxX, its y stays 2,
        // and the level is finished.
        Drag(globe, new Vector3(5, 3, 0)); Engine.Frames(2);
        Assert.Equal(new Vector3(3, 2, 0), globe.transform.position);
        Assert.True(Finished);
        // doorOpened is cleared between props so that each prop's finish is seen on its own.
        Level.doorOpened = false;
        // The key dropped on the door finishes the level and is hidden.
        Drag(key, door.transform.position); Engine.Frames(2);
        Assert.True(Finished); Assert.False(key.activeSelf);
        Level.doorOpened = false;
        // y -1.8 is below triggerY -1.5, so on release the plank returns to y -2.
        Drag(pl, new Vector3(0, -1.8f, 0));                                   // not high enough: back down
        Assert.Equal(-2f, pl.transform.position.y, 3);
        // The plank moves only up: its x stays 0 although the drag ends at x 3.
        Drag(pl, new Vector3(3, -1, 0));
        Assert.Equal(0f, pl.transform.position.x, 3);
        // The 1.2 s wait covers finishLevelDelay of 1 s.
        Engine.Seconds(1.2f);
        Assert.True(Finished);
        Assert.Empty(Debug.errors);
    }

    // The colouring page: palette colour, then fields; a wrong colour undoes the field's step, all right finishes.
    [Fact]
    public void Job38_ColouringBrush_EveryFieldInItsColour_Finishes_WrongColourUndoesStep()
    {
        // Twenty-two hint steps are needed because the colouring steps go up to index 7.
        BuildRoom(); hints.stepsDone = new bool[22]; hints.stepsHint = new int[22]; hints.stepObject = new GameObject[22];
        var br = Child("brush", root.transform, new Vector3(3, -3, 0)); Box<BoxCollider>(br, false);
        // The brush tip is a SpriteRenderer whose look follows the chosen palette colour.
        var c = Add<Cetkica>(br); c.vrh = Add<SpriteRenderer>(Child("vrh", br.transform, br.transform.position));
        // The palette holds six colours; index 1 is green and index 4 is cyan.
        c.vrhovi = new Sprite[6]; c.bojeVrhova = new[] { Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta };
        var mini = Child("bojanka", root.transform, new Vector3(0, 0, 5)); Add<BoxCollider>(mini); c.bojanka = Add<MiniGameContrloller>(mini);
        c.Leptir = Child("leptir", root.transform, Vector3.zero);
        var f = new SpriteRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            var go = Child("field" + i, c.Leptir.transform, new Vector3(-2 + 3 * i, 1, 0)); f[i] = Add<SpriteRenderer>(go); Box<BoxCollider>(go, false); Add<PolygonCollider2D>(go);
            // Each field's click passes the field's object to ClickOnField.
            Add<ObjectClickEvents>(go).onClick.AddPersistentListener(c, "ClickOnField", go);
        }
        // Field 0 must be green, field 1 cyan. Each field has the step for its field and the step
        // for picking its colour: 7 and 6 for field 0, 2 and 1 for field 1.
        c.poljaZaBojenje = f; c.ispravneBojeZaPolja = new[] { Color.green, Color.cyan }; c.stepIDzaPolja = new[] { 7, 2 }; c.stepZaOdabirBoja = new[] { 6, 1 };
        var pal = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            pal[i] = Child("pal" + i, root.transform, new Vector3(-3 + i, -2, 0)); Box<BoxCollider>(pal[i], false).size = new Vector3(0.5f, 0.5f, 1);
            // Each palette entry passes its index to ClickOnPalleteColor.
            Add<ObjectClickEvents>(pal[i]).onClick.AddPersistentListener(c, "ClickOnPalleteColor", i);
        }
        Open();
        // Green on field 0 colours it and marks both step 6 and step 7.
        Tap(pal[1]); Tap(f[0].gameObject); Engine.Seconds(0.2f);
        Assert.Equal(Color.green, f[0].color); Assert.True(hints.stepsDone[6] && hints.stepsDone[7]);
        // Cyan painted over field 0 undoes step 7, so the level is not finished.
        Tap(pal[4]); Tap(f[0].gameObject); Engine.Seconds(0.2f);
        Assert.False(hints.stepsDone[7]); Assert.False(Finished);
        // Green again on field 0 and cyan on field 1 complete the page. After 2.5 s the level is
        // finished and field 0 no longer takes taps.
        Tap(pal[1]); Tap(f[0].gameObject); Engine.Seconds(0.2f);
        Tap(pal[4]); Tap(f[1].gameObject); Engine.Seconds(2.5f);
        Assert.True(Finished);
        Assert.False(f[0].GetComponent<PolygonCollider2D>().enabled);
        Assert.Empty(Debug.errors);
    }

    // Tools taken from the inventory bar: the hammer breaks the wall on its second hit, the broom sweeps and finishes.
    [Fact]
    public void Job38_ToolsFromTheBar_HammerBreaksWallOnSecondHit_BroomSweepsAndFinishes()
    {
        // Five hint steps cover step 3, the one checked below.
        BuildRoom(); hints.stepsDone = new bool[5]; hints.stepsHint = new int[5]; hints.stepObject = new GameObject[5];
        // This BackgroundController is enabled, unlike the disabled one W7Item creates.
        BackgroundController.instance = Add<BackgroundController>(Obj("bgc"));
        var sel = Obj("selectState"); Add<UnityEngine.UI.Image>(sel); LevelController.instance.SelectStatePrefab = sel;
        // A canvas with a vertical layout bar holds the two tool slots.
        var canvas = Obj("canvas"); Add<Canvas>(canvas);
        var bar = Obj("bar", canvas.transform); Add<UnityEngine.UI.VerticalLayoutGroup>(bar);
        var names = new[] { "Cekic", "Metla" }; var items = new AssetBarItem[2]; var slots = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The slots are placed at (4, 2, 0) and (4, 1, 0).
            slots[i] = Obj("slot" + i, bar.transform); Add<UnityEngine.UI.Image>(slots[i]); slots[i].transform.position = new Vector3(4, 2 - i, 0);
            var go = Obj(names[i], slots[i].transform); Add<UnityEngine.UI.Image>(go); Add<FadeInImage>(go);
            items[i] = Add<AssetBarItem>(go); items[i].connectWithOtherAsset = new GameObject[0];
            // A pointer click on the bar item calls its Select.
            Add<UIObjectClickEvents>(go).onPointerClick.AddPersistentListener(items[i], "Select");
            var onScene = Obj(names[i] + "OnScene", root.transform); onScene.transform.position = new Vector3(0, -4, 0);
            // Each tool's scene object points back at its bar item, and the item points at the
            // scene object.
            Add<SpriteRenderer>(onScene); Add<BoxCollider>(onScene); Add<AssetItemMouseController>(onScene).asset = go; items[i].item = onScene;
            slots[i].SetActive(true); go.SetActive(true);
        }
        // AssetBar is added only after the slots exist. It has no scene assets.
        var ab = Add<AssetBar>(bar); ab.assets = slots; ab.assetsOnScene = new GameObject[0];
        canvas.SetActive(true); bar.SetActive(true);
        var wall = Child("wall", root.transform, new Vector3(0, 1, 0)); Add<BoxCollider>(wall);
        for (int i = 0; i < 3; i++) Obj("crack" + i, wall.transform);
        // The wall has three crack children.
        var pk = Add<Pukotine_13_1>(wall); pk.pointer = Obj("ptr"); pk.ps = Obj("ps"); Add<ParticleSystem>(pk.ps);
        var dj = Child("djubre", root.transform, Vector3.zero); Add<SpriteRenderer>(dj);
        var d = Add<Djubre>(dj); d.lvl = level; d.lopatica = Obj("lopatica");
        // The pan starts transparent, and its alpha shows whether sweeping has begun.
        d.lopaticaSaHranom = Child("pan", root.transform, Vector3.zero); Add<SpriteRenderer>(d.lopaticaSaHranom).color = new Color(1, 1, 1, 0);
        // The broom's scene object and its bar item are handed to Djubre.
        d.metla = items[1].item; d.metlaAsset = items[1].gameObject;
        Open();
        Press(items[0].gameObject);
        // The first hit shows crack 1 and keeps the wall's collider.
        pk.Udari(); Engine.Seconds(2);
        Assert.True(wall.transform.GetChild(1).gameObject.activeSelf && wall.GetComponent<BoxCollider>().enabled);
        // The second hit shows crack 2, destroys the collider, marks step 3 and hides the hammer
        // item.
        pk.Udari(); Engine.Seconds(2);
        Assert.True(wall.transform.GetChild(2).gameObject.activeSelf);
        Assert.Null(wall.GetComponent<BoxCollider>()); Assert.True(hints.stepsDone[3]);
        Assert.False(items[0].gameObject.activeSelf);
        Press(items[1].gameObject);
        // Sweeping before the dustpan is active leaves the pan transparent.
        d.CleanExit(); Assert.Equal(0f, d.lopaticaSaHranom.GetComponent<SpriteRenderer>().color.a);   // no dustpan yet
        d.lopatica.SetActive(true);
        // Seven sweeps, one per frame, with the dustpan active, then 2 s, finish the level and
        // destroy the broom's scene object.
        for (int i = 0; i < 7; i++) { d.CleanExit(); Engine.Frame(); }
        Engine.Seconds(2);
        Assert.True(Finished);
        Assert.True(items[1].item == null);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job38_BallSlide_TapAnotherBallWhileOneSlides_TheSlidingBallLands()
    {
        BuildRoom(); W7Hints(12);
        // A bare Kuglice with only a table and triggers, enough for the slide itself.
        var kgo = Obj("kuglice", root.transform); var ku = Add<Kuglice>(kgo);
        Add<SpriteRenderer>(Child("table", kgo.transform, Vector3.zero)); ku.triggers = Obj("triggers");
        ku.positions = new GameObject[3]; ku.places = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three slots at x -2, 0 and 2 with IDs 1 to 3. Each accepts the IDs on either side of
            // it.
            var slot = Child("slot" + i, kgo.transform, new Vector3(i * 2 - 2, 0, 0)); Add<BoxCollider>(slot);
            var kp = Add<KuglicaPiece>(slot); kp.kuglice = ku; kp.positionID = i + 1; kp.availablePositionsID = new List<int> { i, i + 2 };
            Add<ObjectClickEvents>(slot).onClick.AddPersistentListener(kp, "EmptyPos"); ku.positions[i] = slot;
        }
        GameObject Ball(string n, int at)
        {
            // A ball starts exactly on slot `at`, fills places[at], and hides that slot.
            var b = Child(n, kgo.transform, ku.positions[at].transform.position); Add<BoxCollider>(b); Add<Animator>(b);
            var kp = Add<KuglicaPiece>(b); kp.kuglice = ku; kp.positionID = at + 1;
            var e = Add<ObjectClickEvents>(b); e.onPressedEvent.AddPersistentListener(kp, "Click"); e.onRelesedEvent.AddPersistentListener(kp, "Release");
            ku.places[at] = b; ku.positions[at].SetActive(false); return b;
        }
        // Ball a is on slot 1 and ball b on slot 3. Both special balls point at a, so neither is a
        // separate object.
        var a = Ball("a", 0); var b2 = Ball("b", 2); ku.kuglicaTwo = ku.kuglicaFive = a;
        // ClearTable runs after Open, once the table is built.
        kgo.SetActive(true); Open(); ku.ClearTable();
        // Slot 2 accepts ID 1, so a starts sliding. b is pressed before a arrives.
        Tap(a); Tap(ku.positions[1]); Tap(b2);                        // b is tapped while a still slides
        Engine.Seconds(0.5f);
        // a still lands on slot 2, and b stays on slot 3.
        Assert.Equal(ku.positions[1].transform.position, a.transform.position);
        Assert.Equal(ku.positions[2].transform.position, b2.transform.position);
    }

    [Fact]
    public void Job38_FadingSprite_FadeOutStopsARunningFadeIn_ChildrenAddedLaterFadeInToo()
    {
        // Without BuildRoom, a lone sprite fades in from Start because fadeOnStart is set.
        var go = Obj("glow"); var sr = Add<SpriteRenderer>(go); var f = Add<FadeInSprite>(go); f.fadeOnStart = true; go.SetActive(true);
        Engine.Frames(3);                                              // still fading in
        // A FadeOut started while the fade-in runs wins: within ten frames alpha is at or below
        // zero.
        f.FadeOut(); Engine.Frames(10);
        Assert.True(sr.color.a <= 0f);
        // The spark child is added only after the fade component started.
        var spark = Obj("spark", go.transform); var sr2 = Add<SpriteRenderer>(spark); spark.SetActive(true);
        // FadeOutGetNew runs before the new fade-in. After 20 frames both the first sprite and the
        // later child are at full alpha.
        f.FadeOutGetNew(); Engine.Frame();
        f.FadeInZeroAlpha(0f); Engine.Frames(20);
        Assert.True(sr.color.a >= 1f && sr2.color.a >= 1f);
        Assert.Empty(Debug.errors);
    }
}
