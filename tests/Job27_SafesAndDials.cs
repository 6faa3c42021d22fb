// Job 27: safes and dials. The gem dial is turned by dragging the mouse round it; the rotateCheck
// trigger on the dial meets the gem under it, and release snaps and judges the gem.
using System.Linq;
using UnityEngine;
using Xunit;

public class Job27_SafesAndDials : PuzzleWorld
{
    // Gem name -> dial angle at which rotateCheck (at radius 2 above the dial centre) sits on it.
    static readonly (string gem, float angle)[] Gems = { ("Red", 0), ("Pink", 45), ("Blue", 90), ("Green", 135), ("Orange", 180), ("Purple", -135), ("Yellow", -90), ("Cyan", -45) };

    // Builds the dial under a parent collider, gems with masked children at their angles; returns the dial.
    T Dial<T>(out GameObject safe, out SpriteRenderer fadeIn) where T : MonoBehaviour
    {
        // The parent's flat collider is 1 by 1 at y = -5, below the dial, which is centred at the
        // origin.
        var parent = Obj("SafeFront"); Add<BoxCollider>(parent).size = new Vector3(1, 1, 0.01f); parent.transform.position = new Vector3(0, -5, 0);
        var dial = Obj("Dial", parent.transform); dial.transform.position = Vector3.zero;
        // A radius of 2.5 covers the drag path at radius 1.5 that TurnTo uses.
        Add<CircleCollider2D>(dial).radius = 2.5f; var d = Add<T>(dial);
        Add<ObjectClickEvents>(dial).onDrag.AddPersistentListener(d, "OnDrag");
        // rotateCheck is a child at local (0, 2), so it turns with the dial and passes over each
        // gem at radius 2.
        var check = Obj("rotateCheck", dial.transform); check.transform.localPosition = new Vector3(0, 2, 0);
        // Every gem object is named "Gem", and its colour name is on its mask child.
        Add<BoxCollider>(check).size = new Vector3(0.3f, 0.3f, 1); Add<OnTriggerEnterEvent>(check).otherName = "Gem"; check.SetActive(true);
        var cols = Gems.Select(g => {
            // A positive z angle turns counterclockwise: 90 puts Blue at (-2, 0) and -90 puts
            // Yellow at (2, 0).
            var r = Quaternion.Euler(0, 0, g.angle) * new Vector3(0, 2, 0);
            var gem = Obj("Gem", parent.transform); gem.transform.position = r; var bc = Add<BoxCollider>(gem); bc.isTrigger = true; bc.size = new Vector3(0.3f, 0.3f, 1);
            var mask = Obj(g.gem, gem.transform); Add<SpriteMask>(mask).enabled = false; mask.SetActive(true); gem.SetActive(true); return bc; }).ToArray();
        // masks is built in the same order as colliders, so index i is the same gem in both
        // arrays.
        Set(d, "rotateCheck", check); Set(d, "colliders", cols); Set(d, "masks", cols.Select(c => c.transform.GetChild(0).GetComponent<SpriteMask>()).ToArray());
        Set(d, "background", Add<BoxCollider>(Obj("bg"))); Set(d, "Papir", Obj("Papir")); Add<BoxCollider>(Get<GameObject>(d, "Papir"));
        Set(d, "PapirAnim", Add<Animator>(Obj("PapirAnim"))); safe = Obj("OpenSef"); Set(d, "OpenSef", safe);
        // fadeIn starts fully transparent, and the SefRotateLikovno test checks that it reaches
        // alpha 1.
        fadeIn = Add<SpriteRenderer>(Obj("fadeIn")); fadeIn.color = new Color(1, 1, 1, 0);
        Set(d, "FadeIn", new[] { fadeIn }); Set(d, "FadeOut", new SpriteRenderer[0]);
        dial.SetActive(true); parent.SetActive(true); Engine.Frame();
        return d;
    }

    // The player grabs the dial's rim at its current angle, drags round to the gem's angle and lets go.
    void TurnTo(GameObject dial, float from, float to)
    {
        // The drag point is at radius 1.5 and angle a, inside the dial's 2.5 circle.
        Vector3 At(float a) => cam.WorldToScreenPoint(Quaternion.Euler(0, 0, a) * new Vector3(0, 1.5f, 0));
        Input.mousePosition = At(from); Input.SetMouseButton(0, true); Engine.Frame();
        // DeltaAngle takes the shorter signed way round; for example, 180 to -135 gives +45, so
        // each of the 10 steps is 4.5 degrees.
        float step = Mathf.DeltaAngle(from, to) / 10;
        for (int i = 1; i <= 10; i++) { Input.mousePosition = At(from + step * i); Engine.Frame(); }
        Input.SetMouseButton(0, false); Engine.Frame();
        // Half a second after release gives the dial time to snap and judge the gem.
        Engine.Seconds(0.5f);
    }

    [Fact]
    public void Job27_SafesAndDials_GemsInOrderOpenSafe_WrongGemResets()
    {
        var d = Dial<SefRotate>(out var safe, out _);
        float at = 0;
        // at records where the last turn left the dial, so each drag starts from the dial's
        // current angle.
        void Go(string gem) { float a = Gems.First(g => g.gem == gem).angle; TurnTo(d.gameObject, at, a); at = a; }
        Go("Red"); Go("Yellow");
        Assert.Equal("Pink", d.nextGem);
        Go("Blue");                                   // wrong: error and back to Red
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.Equal("Red", d.nextGem);
        // A wrong gem turns off every gem mask again.
        Assert.All(d.masks, m => Assert.False(m.enabled));
        foreach (var g in new[] { "Red", "Yellow", "Pink", "Blue", "Cyan", "Green", "Purple", "Orange" }) Go(g);
        Engine.Seconds(1.5f);
        Assert.True(safe.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SefRotateLikovno_OpenedSafeFadesInToFullAlphaAndStops()
    {
        var d = Dial<SefRotateLikovno>(out var safe, out var fadeIn);
        float at = 0;
        foreach (var g in new[] { "Red", "Orange", "Purple", "Green", "Cyan", "Blue", "Yellow", "Pink" })
        { float a = Gems.First(x => x.gem == g).angle; TurnTo(d.gameObject, at, a); at = a; }
        // Five seconds cover the opening and the whole fade.
        Engine.Seconds(5);
        Assert.True(safe.activeSelf);
        Assert.InRange(fadeIn.color.a, 0.99f, 1.05f);
    }

    [Fact]
    public void SefAmbulanta_HintPlayAcceptsLastDigitAndOpensSafe()
    {
        Hints(12);
        // The zoom component is disabled.
        var front = Obj("SafeFront"); var zoom = Add<ZoomAnimation>(front); zoom.objectForFade = front; zoom.enabled = false;
        var go = Obj("Dial", front.transform); var s = Add<SefAmbulanta>(go);
        s.code = new[] { 3, 7, 1, 5, 9 }; s.brojke = Obj("digits", go.transform); s.pointer = Obj("pointer"); s.bc = Add<BoxCollider>(Obj("bc"));
        s.otvorenSef = Obj("open"); s.otvorenSefSprite = Obj("openSprite"); s.toDisable = new GameObject[0];
        s.positions = new Transform[10];
        // Ten positions 36 degrees apart: i = 0 is 0 degrees, i = 3 is -108 and i = 9 is -324.
        for (int i = 0; i < 10; i++) { s.positions[i] = Obj("pos" + i, go.transform).transform; s.positions[i].rotation = Quaternion.Euler(0, 0, -36 * i); }
        s.toDestroy = new BoxCollider[6];
        for (int i = 0; i < 6; i++) s.toDestroy[i] = Add<BoxCollider>(Obj("col" + i));
        // The sixth collider carries a closer with eight listeners that turn the pointer off.
        var mg = Add<MiniGameContrloller>(s.toDestroy[5].gameObject); for (int i = 0; i < 8; i++) mg.onClose.AddPersistentListener(s.pointer, "SetActive", false);
        var bar = Obj("AssetBar"); s.ab = Add<AssetBar>(bar); s.ab.assets = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var slot = Obj("slot" + i, bar.transform); Add<UnityEngine.UI.Image>(slot); var item = Obj("item", slot.transform);
            var abi = Add<AssetBarItem>(item); abi.backgroundColor = Obj("bgColor", item.transform); Add<UnityEngine.UI.Image>(abi.backgroundColor); s.ab.assets[i] = slot;
        }
        // The static free-slot array must match the four asset slots.
        typeof(AssetBar).GetField("takenAssetSpace", Flags | System.Reflection.BindingFlags.Static).SetValue(null, new bool[4]);
        s.brojke.SetActive(true); go.SetActive(true); front.SetActive(true); Engine.Frame();

        s.Reset(); Engine.Seconds(0.5f);                  // the hint starts the dial over
        // Each step calls Rotate and then waits 0.2 s before the next one.
        void Turn(string dir, int n) { for (int i = 0; i < n; i++) { s.Rotate(dir); Engine.Seconds(0.2f); } }
        // The first four clicks alternate turning direction.
        Turn("right", 3); s.Click(); Turn("left", 6); s.Click(); Turn("right", 4); s.Click(); Turn("left", 6); s.Click();
        Turn("left", 6); s.Click();                       // last digit reached turning left: accepted in hint play
        Engine.Seconds(1);
        Assert.True(s.otvorenSef.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RotateOnMouseClick_GothicOpensSafe_AlsoOnReplay()
    {
        // Each pass builds a fresh pad, so the second pass checks a new instance after the first
        // is destroyed.
        for (int play = 0; play < 2; play++)
        {
            var pad = Obj("Pad"); Add<Animator>(pad); Add<BoxCollider>(pad); Add<ChildColliderController>(pad);
            var btn = Obj("GothicBtn", pad.transform); var r = Add<RotateOnMouseClick>(btn);
            r.pointer = Obj("pointer").transform; r.safe = Obj("safe"); Add<SpriteRenderer>(r.safe); r.safeOpen = new Sprite { name = "open" };
            r.background = Obj("bg"); r.key1 = Obj("key1"); Add<BoxCollider>(r.key1); r.key2 = Obj("key2");
            btn.SetActive(true); pad.SetActive(true); Engine.Frame();
            // Klik and Check are called directly, without taps, and two frames let the result
            // show.
            r.Klik(); r.Check("Gothic"); Engine.Frames(2);
            // sprite?.name makes a missing sprite fail the assertion rather than throw.
            Assert.Equal("open", r.safe.GetComponent<SpriteRenderer>().sprite?.name);
            // Destroy takes effect at the end of the frame, so a frame runs before the next pass.
            Object.Destroy(pad); Engine.Frame();
        }
    }

    /// <summary>
    /// This class has its own Closer because the one in the keypad tests is private.
    /// </summary>
    static MiniGameContrloller Closer(GameObject g, int n) { var m = Add<MiniGameContrloller>(g); for (int i = 0; i < n; i++) m.onClose.AddPersistentListener(g, "SetActive", true); return m; }

    [Fact]
    public void Spajalice_BothClipsTurnedToTheirAngles_SafeOpens()
    {
        // This puzzle has nine hint steps.
        Hints(9);
        var front = Obj("SefFront"); Add<Animator>(front).SetBool("Front", true); Add<SetAnimationBool>(front);
        var go = Obj("Spajalice", front.transform); var sp = Add<Spajalice>(go);
        GameObject Clip(string n, float x)
        {
            // Each clip's collider is long along x, so its tip at 1.5 from the centre can be
            // grabbed.
            var c = Obj(n, go.transform); c.transform.position = new Vector3(x, 0, 0); Add<BoxCollider>(c).size = new Vector3(3.5f, 0.4f, 0.1f);
            // Press, drag and release each pass the clip object, so one Spajalice handles both
            // clips.
            var e = Add<ObjectClickEvents>(c); e.onPressedEvent.AddPersistentListener(sp, "Press", c); e.onDrag.AddPersistentListener(sp, "OnDrag", c);
            e.onRelesedEvent.AddPersistentListener(sp, "Release", c); c.SetActive(true); return c;
        }
        sp.spajalicaOne = Clip("clipOne", -2); sp.spajalicaTwo = Clip("clipTwo", 2);
        sp.sef = Obj("Sef"); Add<BoxCollider>(sp.sef); Closer(sp.sef, 3); sp.otvorenSef = Obj("OpenSef"); sp.background = Add<BoxCollider>(Obj("bgBox"));
        go.SetActive(true); front.SetActive(true); Engine.Frame();
        // Grab the clip's tip along its right axis and drag it round to the angle.
        void Turn(GameObject c, float from, float to)
        {
            // At is the tip position of the clip turned by a about its own centre.
            Vector3 At(float a) => cam.WorldToScreenPoint(c.transform.position + Quaternion.Euler(0, 0, a) * new Vector3(1.5f, 0, 0));
            Input.mousePosition = At(from); Input.SetMouseButton(0, true); Engine.Frame();
            for (int i = 1; i <= 10; i++) { Input.mousePosition = At(from + Mathf.DeltaAngle(from, to) * i / 10); Engine.Frame(); }
            Input.SetMouseButton(0, false); Engine.Frame();
        }
        Turn(sp.spajalicaTwo, 0, 90);                      // clip two off its 114-121 window
        Turn(sp.spajalicaOne, 0, 190);
        // These are the asserted flags after both turns: two is set and one is not.
        Assert.True(sp.two); Assert.False(sp.one);
        Engine.Seconds(3);
        // The safe is still closed three seconds later.
        Assert.False(sp.otvorenSef.activeSelf);
        // 117 is inside the window.
        Turn(sp.spajalicaTwo, 90, 117);
        Engine.Seconds(2.5f);
        Assert.True(sp.otvorenSef.activeSelf);
        Assert.False(front.GetComponent<Animator>().GetBool("Front"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Rotation_DotsLitInOrder_SafeAndKeyShown_WrongDotResets()
    {
        var root = Obj("SefRoom"); var r2 = Obj("r2", root.transform); var r1 = Obj("r1", r2.transform);
        // The pointer is a small trigger that meets the dots as it is moved.
        var mover = Obj("Pointer", r1.transform); var bc = Add<BoxCollider>(mover); bc.isTrigger = true; bc.size = new Vector3(0.5f, 0.5f, 1);
        var rot = Add<Rotation>(mover); rot.light = new Sprite { name = "light" }; rot.dot = new Sprite { name = "dot" }; rot.sefSprite = new Sprite { name = "sefOpen" };
        rot.parent = Obj("Dial"); Add<Animator>(rot.parent); rot.sef = Obj("Sef"); Add<SpriteRenderer>(rot.sef); Add<BoxCollider>(rot.sef); rot.key = Obj("Key");
        // Dots 1-8 sit at x = i * 2 - 9, from -7 to 7, on y = 3, with list index 0 being dot "1".
        rot.dots = Enumerable.Range(1, 8).Select(i => { var d = Box(i.ToString(), root.transform, i * 2 - 9, 3); Add<SpriteRenderer>(d).sprite = rot.dot; return d; }).ToList();
        // The parking spot at (0, -3) touches no dot.
        mover.transform.position = new Vector3(0, -3, 0);
        mover.SetActive(true); r1.SetActive(true); r2.SetActive(true); root.SetActive(true); Engine.Frame();
        var dots = rot.dots.ToArray();
        // Each touch stays on the dot for 1.2 s and then leaves for two frames, so the next touch
        // is a new contact.
        void Touch(GameObject d) { mover.transform.position = d.transform.position; Engine.Seconds(1.2f); mover.transform.position = new Vector3(0, -3, 0); Engine.Frames(2); }
        Touch(dots[0]); Touch(dots[1]);
        Assert.Equal("light", dots[1].GetComponent<SpriteRenderer>().sprite.name);
        Touch(dots[3]);                                   // out of order: all dots off again
        Assert.All(dots, d => Assert.Equal("dot", d.GetComponent<SpriteRenderer>().sprite.name));
        foreach (var d in dots) Touch(d);
        Assert.True(rot.key.activeSelf); Assert.True(rot.sef.activeSelf);
        Assert.Equal("sefOpen", rot.sef.GetComponent<SpriteRenderer>().sprite.name);
        // After the win, the room is switched off once 1.2 s have passed.
        Engine.Seconds(1.2f);
        Assert.False(root.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Katanac_MissResetsPins_FourPinsStoppedInTargetsOpenBox()
    {
        Hints(7);
        var mini = Obj("KatanacMini", level.transform); Add<BoxCollider>(mini);
        var holder = Obj("Holder", mini.transform); var go = Obj("Katanac", holder.transform); go.transform.position = new Vector3(0, -4, 0);
        Add<BoxCollider>(go); var k = Add<Katanac>(go); Add<ObjectClickEvents>(go).onClick.AddPersistentListener(k, "Click");
        k.defaultSpeed = k.speed = 2; k.anim = Add<Animator>(Obj("Lock")); k.kutija = Obj("OpenBox"); k.bc = BackgroundController.instance;
        float[] xs = { -3, -1, 1, 3 };
        // Pins start at local y = -2.36 and report contact with objects named "Target".
        k.pins = xs.Select((x, i) => { var p = Obj("pin" + i, holder.transform); p.transform.localPosition = new Vector3(x, -2.36f, 0);
            Add<BoxCollider>(p).size = new Vector3(0.3f, 0.3f, 1); Add<OnTriggerEnterEvent>(p).otherName = "Target"; p.SetActive(true);
            // A target is 0.6 high at y = 0.5, so it spans 0.2 to 0.8.
            var t = Box("Target", null, x, 0.5f); t.GetComponent<BoxCollider>().size = new Vector3(1, 0.6f, 1); t.GetComponent<BoxCollider>().isTrigger = true; return p; }).ToArray();
        // There are two transforms per pin in pin order, low (-2.36) then high (2): pin 0 low, pin
        // 0 high, pin 1 low and so on.
        k.positions = xs.SelectMany(x => new[] { -2.36f, 2f }.Select(y => { var t = Obj("pos").transform; t.position = new Vector3(x, y, 0); return t; })).ToArray();
        holder.SetActive(true); go.SetActive(true); mini.SetActive(true); Engine.Frame();
        var restarted = false; k.onRestartHint.AddListener(() => restarted = true);
        Engine.Frames(5); Tap(go);                         // pin 0 still low: a miss
        // The miss raised onRestartHint and put currentPin back at 0.
        Assert.True(restarted); Assert.Equal(0, k.currentPin);
        for (int i = 0; i < 4; i++)
        {
            var ev = k.pins[i].GetComponent<OnTriggerEnterEvent>();
            // The loop waits until that pin's trigger has met a target and then taps.
            Engine.RunUntil(() => ev.otherObj != null); Tap(go);
        }
        Assert.Equal(4, k.currentPin);
        Assert.True(hint.stepsDone[6]);
        Engine.Seconds(2.6f);
        // The box is shown and the mini-game closed once the 2.6 s have run.
        Assert.True(k.kutija.activeSelf); Assert.False(mini.activeSelf);
        Assert.Empty(Debug.errors);
    }
}
