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
        var parent = Obj("SafeFront"); Add<BoxCollider>(parent).size = new Vector3(1, 1, 0.01f); parent.transform.position = new Vector3(0, -5, 0);
        var dial = Obj("Dial", parent.transform); dial.transform.position = Vector3.zero;
        Add<CircleCollider2D>(dial).radius = 2.5f; var d = Add<T>(dial);
        Add<ObjectClickEvents>(dial).onDrag.AddPersistentListener(d, "OnDrag");
        var check = Obj("rotateCheck", dial.transform); check.transform.localPosition = new Vector3(0, 2, 0);
        Add<BoxCollider>(check).size = new Vector3(0.3f, 0.3f, 1); Add<OnTriggerEnterEvent>(check).otherName = "Gem"; check.SetActive(true);
        var cols = Gems.Select(g => {
            var r = Quaternion.Euler(0, 0, g.angle) * new Vector3(0, 2, 0);
            var gem = Obj("Gem", parent.transform); gem.transform.position = r; var bc = Add<BoxCollider>(gem); bc.isTrigger = true; bc.size = new Vector3(0.3f, 0.3f, 1);
            var mask = Obj(g.gem, gem.transform); Add<SpriteMask>(mask).enabled = false; mask.SetActive(true); gem.SetActive(true); return bc; }).ToArray();
        Set(d, "rotateCheck", check); Set(d, "colliders", cols); Set(d, "masks", cols.Select(c => c.transform.GetChild(0).GetComponent<SpriteMask>()).ToArray());
        Set(d, "background", Add<BoxCollider>(Obj("bg"))); Set(d, "Papir", Obj("Papir")); Add<BoxCollider>(Get<GameObject>(d, "Papir"));
        Set(d, "PapirAnim", Add<Animator>(Obj("PapirAnim"))); safe = Obj("OpenSef"); Set(d, "OpenSef", safe);
        fadeIn = Add<SpriteRenderer>(Obj("fadeIn")); fadeIn.color = new Color(1, 1, 1, 0);
        Set(d, "FadeIn", new[] { fadeIn }); Set(d, "FadeOut", new SpriteRenderer[0]);
        dial.SetActive(true); parent.SetActive(true); Engine.Frame();
        return d;
    }

    // The player grabs the dial's rim at its current angle, drags round to the gem's angle and lets go.
    void TurnTo(GameObject dial, float from, float to)
    {
        Vector3 At(float a) => cam.WorldToScreenPoint(Quaternion.Euler(0, 0, a) * new Vector3(0, 1.5f, 0));
        Input.mousePosition = At(from); Input.SetMouseButton(0, true); Engine.Frame();
        float step = Mathf.DeltaAngle(from, to) / 10;
        for (int i = 1; i <= 10; i++) { Input.mousePosition = At(from + step * i); Engine.Frame(); }
        Input.SetMouseButton(0, false); Engine.Frame();
        Engine.Seconds(0.5f);
    }

    [Fact]
    public void Job27_SafesAndDials_GemsInOrderOpenSafe_WrongGemResets()
    {
        var d = Dial<SefRotate>(out var safe, out _);
        float at = 0;
        void Go(string gem) { float a = Gems.First(g => g.gem == gem).angle; TurnTo(d.gameObject, at, a); at = a; }
        Go("Red"); Go("Yellow");
        Assert.Equal("Pink", d.nextGem);
        Go("Blue");                                   // wrong: error and back to Red
        Assert.True(Playing(SoundsController.SOUND_IDS.ERROR));
        Assert.Equal("Red", d.nextGem);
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
        Engine.Seconds(5);
        Assert.True(safe.activeSelf);
        Assert.InRange(fadeIn.color.a, 0.99f, 1.05f);
    }

    [Fact]
    public void SefAmbulanta_HintPlayAcceptsLastDigitAndOpensSafe()
    {
        Hints(12);
        var front = Obj("SafeFront"); var zoom = Add<ZoomAnimation>(front); zoom.objectForFade = front; zoom.enabled = false;
        var go = Obj("Dial", front.transform); var s = Add<SefAmbulanta>(go);
        s.code = new[] { 3, 7, 1, 5, 9 }; s.brojke = Obj("digits", go.transform); s.pointer = Obj("pointer"); s.bc = Add<BoxCollider>(Obj("bc"));
        s.otvorenSef = Obj("open"); s.otvorenSefSprite = Obj("openSprite"); s.toDisable = new GameObject[0];
        s.positions = new Transform[10];
        for (int i = 0; i < 10; i++) { s.positions[i] = Obj("pos" + i, go.transform).transform; s.positions[i].rotation = Quaternion.Euler(0, 0, -36 * i); }
        s.toDestroy = new BoxCollider[6];
        for (int i = 0; i < 6; i++) s.toDestroy[i] = Add<BoxCollider>(Obj("col" + i));
        var mg = Add<MiniGameContrloller>(s.toDestroy[5].gameObject); for (int i = 0; i < 8; i++) mg.onClose.AddPersistentListener(s.pointer, "SetActive", false);
        var bar = Obj("AssetBar"); s.ab = Add<AssetBar>(bar); s.ab.assets = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var slot = Obj("slot" + i, bar.transform); Add<UnityEngine.UI.Image>(slot); var item = Obj("item", slot.transform);
            var abi = Add<AssetBarItem>(item); abi.backgroundColor = Obj("bgColor", item.transform); Add<UnityEngine.UI.Image>(abi.backgroundColor); s.ab.assets[i] = slot;
        }
        typeof(AssetBar).GetField("takenAssetSpace", Flags | System.Reflection.BindingFlags.Static).SetValue(null, new bool[4]);
        s.brojke.SetActive(true); go.SetActive(true); front.SetActive(true); Engine.Frame();

        s.Reset(); Engine.Seconds(0.5f);                  // the hint starts the dial over
        void Turn(string dir, int n) { for (int i = 0; i < n; i++) { s.Rotate(dir); Engine.Seconds(0.2f); } }
        Turn("right", 3); s.Click(); Turn("left", 6); s.Click(); Turn("right", 4); s.Click(); Turn("left", 6); s.Click();
        Turn("left", 6); s.Click();                       // last digit reached turning left: accepted in hint play
        Engine.Seconds(1);
        Assert.True(s.otvorenSef.activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RotateOnMouseClick_GothicOpensSafe_AlsoOnReplay()
    {
        for (int play = 0; play < 2; play++)
        {
            var pad = Obj("Pad"); Add<Animator>(pad); Add<BoxCollider>(pad); Add<ChildColliderController>(pad);
            var btn = Obj("GothicBtn", pad.transform); var r = Add<RotateOnMouseClick>(btn);
            r.pointer = Obj("pointer").transform; r.safe = Obj("safe"); Add<SpriteRenderer>(r.safe); r.safeOpen = new Sprite { name = "open" };
            r.background = Obj("bg"); r.key1 = Obj("key1"); Add<BoxCollider>(r.key1); r.key2 = Obj("key2");
            btn.SetActive(true); pad.SetActive(true); Engine.Frame();
            r.Klik(); r.Check("Gothic"); Engine.Frames(2);
            Assert.Equal("open", r.safe.GetComponent<SpriteRenderer>().sprite?.name);
            Object.Destroy(pad); Engine.Frame();
        }
    }
}
