/*
 * Inventory-bar tests build on Job04's room. They add a canvas with an AssetBar whose slots each
 * hold an item linked to an in-room counterpart, plus pick-ups whose tap sends an index to
 * AssetBar. The first test picks up a stick and a hook into the first free slots and merges them
 * into a combined item in the stick's place. It then uses that item on a lock, which opens the
 * lock and removes the item, and checks that a new pick-up takes the freed first slot. The second
 * test checks that two delayed pick-ups fired together both land and can still be selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job05_InventoryBar : World
{
    /// <summary>
    /// Shared between the helpers: RoomWithBar sets it and Slot parents new slots under it, so
    /// RoomWithBar must run first.
    /// </summary>
    static Transform bar;
    // A room with an empty inventory bar on its own canvas; bar is set to it.
    static Camera RoomWithBar(out GameObject canvas)
    {
        var lc = Job04_RoomAndTouch.Room(out var cam, out _);
        var sel = Obj("selectState"); Add<Image>(sel); lc.SelectStatePrefab = sel;
        Sounds();
        canvas = Obj("AssetCanvas"); Add<Canvas>(canvas);
        // A VerticalLayoutGroup makes slot order in the bar follow sibling order, which the tests
        // read with GetSiblingIndex.
        var barGo = Obj("AssetBar", canvas.transform); Add<VerticalLayoutGroup>(barGo); bar = barGo.transform;
        return cam;
    }
    // A bar slot holding one item, parked at the end of the bar as the scene has it.
    static AssetBarItem Slot(string name, float y, bool active = true)
    {
        var slot = Obj(name + "Slot", bar); Add<Image>(slot); slot.transform.position = new Vector3(3.5f, y, 8);
        var go = Obj(name + "Item", slot.transform); Add<Image>(go); Add<FadeInImage>(go);
        // These fields get empty values, as the inspector would give them; no item connects with
        // another until a test sets connectWithOtherAsset.
        var it = Add<AssetBarItem>(go); it.MergeAssets = new UnityEvent(); it.connectWithOtherAsset = new GameObject[0];
        var ui = Add<UIObjectClickEvents>(go);
        ui.onPointerDown = new UnityEvent(); ui.onPointerUp = new UnityEvent(); ui.onPointerClick = new UnityEvent(); ui.onPointerDrag = new UnityEvent();
        ui.onPointerClick.AddPersistentListener(it, "Select");
        // This is the item's counterpart in the room; its AssetItemMouseController raises
        // onDestinationRelesed when the item is used on a destination.
        var onScene = Obj(name + "OnScene"); Add<SpriteRenderer>(onScene); Add<BoxCollider>(onScene);
        var mc = Add<AssetItemMouseController>(onScene); mc.asset = go; mc.onDestinationRelesed = new UnityEvent(); mc.onDestinationRelesed2 = new UnityEvent();
        it.item = onScene;
        if (active) slot.SetActive(true);
        return it;
    }
    // An object lying in the room that a tap puts into the bar.
    static GameObject Pickup(string name, Vector3 at, AssetBar ab, int index, AssetBarItem slotItem)
    {
        var go = Obj(name); go.transform.position = at; Add<SpriteRenderer>(go); Add<BoxCollider>(go);
        var a = Add<AssetToAssetbar>(go); a.objInAssets = slotItem.transform.parent.gameObject; a.onAddToAssetbar = new UnityEvent();
        a.sceneScale = Vector3.one; a.startScaleForAssetBarOut = Vector3.one * 0.3f;
        // A tap calls AssetBar.AcitvateAsset with this pick-up's index into assets.
        Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(go)).onClick.AddPersistentListener(ab, "AcitvateAsset", index);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void Job05_InventoryBar_PickIntoFirstFreeSlot_SelectMergeUseOnDestination_Removed()
    {
        var cam = RoomWithBar(out var canvas); var barGo = bar.gameObject;
        // Three empty slots come first, so the item slots start at index 3. After pick-up, the
        // stick and hook are found at 0 and 1, the first free places.
        for (int i = 0; i < 3; i++) { var e = Obj("empty" + i, bar); Add<Image>(e); e.SetActive(true); }
        AssetBarItem stick = Slot("stick", 2), hook = Slot("hook", 1), combo = Slot("stickHook", 2, active: false), coin = Slot("coin", 0);
        // Only the combined item starts switched on, inside its inactive slot; the others wait to
        // be picked up.
        foreach (var it in new[] { stick, hook, combo, coin }) it.gameObject.SetActive(it == combo);
        // These are the stick's partners: the hook it merges with and the combined slot that
        // replaces them.
        stick.connectWithOtherAsset = new[] { hook.gameObject, combo.transform.parent.gameObject };
        var ab = Add<AssetBar>(barGo);
        // AssetBar indices 0, 1 and 2 are the stick, hook and coin; the combined slot is not in
        // the list.
        ab.assets = new[] { stick.transform.parent.gameObject, hook.transform.parent.gameObject, coin.transform.parent.gameObject };
        var pStick = Pickup("stick", new Vector3(-1.5f, -1, 8), ab, 0, stick);
        var pHook = Pickup("hook", new Vector3(0, -1, 8), ab, 1, hook);
        var pCoin = Pickup("coin", new Vector3(1.5f, -1, 8), ab, 2, coin);
        ab.assetsOnScene = new[] { pStick, pHook, pCoin };
        var lockGo = Obj("lock"); lockGo.transform.position = new Vector3(-1, 1.5f, 8); Add<BoxCollider>(lockGo);
        // The lock accepts only the combined item's room counterpart.
        var dest = Add<AssetBarClickDestination>(lockGo); dest.items = new[] { combo.item }; dest.onCorrectClick = new UnityEvent();
        Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(lockGo)).onClick.AddPersistentListener(dest, "Click");
        var opened = Obj("lockOpened");
        var use = combo.item.GetComponent<AssetItemMouseController>().onDestinationRelesed;
        // Using the combined item on the lock removes its slot from the bar and switches
        // lockOpened on.
        use.AddPersistentListener(ab, "RemoveFromAssets", combo.transform.parent.gameObject);
        use.AddPersistentListener(opened, "SetActive", true);
        canvas.SetActive(true); barGo.SetActive(true); lockGo.SetActive(true);
        Engine.Frame();

        void Tap(GameObject o) { Click(cam.WorldToScreenPoint(o.transform.position)); }
        // Each pick-up gets three seconds to finish its move into the bar.
        Tap(pStick); Engine.Seconds(3);
        Tap(pHook); Engine.Seconds(3);
        Assert.False(pStick.activeSelf);
        Assert.True(stick.gameObject.activeSelf && hook.gameObject.activeSelf);
        Assert.Equal(0, stick.transform.parent.GetSiblingIndex());
        Assert.Equal(1, hook.transform.parent.GetSiblingIndex());

        Press(hook.gameObject);
        Assert.Same(hook.gameObject, AssetBar.selected);
        Press(stick.gameObject);                         // stick + hook → stick with hook, in the stick's place
        Assert.Null(AssetBar.selected);
        Assert.False(stick.transform.parent.gameObject.activeSelf);
        Assert.False(hook.gameObject.activeSelf);
        Assert.True(combo.transform.parent.gameObject.activeInHierarchy);
        Assert.Equal(0, combo.transform.parent.GetSiblingIndex());
        Engine.Frame();

        Press(combo.gameObject);
        Assert.Same(combo.gameObject, AssetBar.selected);
        Tap(lockGo);
        Assert.True(opened.activeSelf);
        Assert.Null(AssetBar.selected);
        Assert.False(combo.gameObject.activeSelf);

        Tap(pCoin); Engine.Seconds(3);                   // the freed first slot takes the next item
        Assert.True(coin.gameObject.activeSelf);
        Assert.Equal(0, coin.transform.parent.GetSiblingIndex());
        Assert.Empty(Debug.errors);
    }

    // Two pick-ups with the delayed add (AcitvateAssetDelay) within one second, the second filling the bar:
    // each lands in the bar and the bar's items take taps again.
    [Fact]
    public void Job05_InventoryBar_TwoDelayedPickupsFillTheBar_BothLandAndStaySelectable()
    {
        var cam = RoomWithBar(out var canvas); var barGo = bar.gameObject;
        AssetBarItem stick = Slot("stick", 1), hook = Slot("hook", 0);
        stick.gameObject.SetActive(false); hook.gameObject.SetActive(false);
        var ab = Add<AssetBar>(barGo);
        ab.assets = new[] { stick.transform.parent.gameObject, hook.transform.parent.gameObject };
        ab.assetsOnScene = new[] { Pickup("stick", new Vector3(-1, -1, 8), ab, 0, stick), Pickup("hook", new Vector3(1, -1, 8), ab, 1, hook) };
        // Events replaces onClick with a fresh event, dropping the AcitvateAsset listener that
        // Pickup added, so each tap now calls only AcitvateAssetDelay.
        for (int i = 0; i < 2; i++) Job04_RoomAndTouch.Events(ab.assetsOnScene[i].GetComponent<ObjectClickEvents>()).onClick.AddPersistentListener(ab, "AcitvateAssetDelay", i);
        canvas.SetActive(true); barGo.SetActive(true);
        Engine.Frame();

        // Both pick-ups are tapped back to back, with no time run between them.
        foreach (var p in ab.assetsOnScene) Click(cam.WorldToScreenPoint(p.transform.position));
        Engine.Seconds(3);
        Assert.True(stick.gameObject.activeSelf && hook.gameObject.activeSelf);
        Press(stick.gameObject);
        Assert.Same(stick.gameObject, AssetBar.selected);
        Assert.Empty(Debug.errors);
    }
}
