/*
 * Builds a music room with an inventory bar and drives it through simulated taps, presses and
 * drags. MusicRoom sets up the room, a canvas holding a vertical bar with three empty cells and
 * three item slots, and two scene pickups. Clicking a pickup calls the bar's AcitvateAsset with
 * that pickup's index. Slot and Pickup build the per-item pieces, and Tap clicks an object at its
 * screen position. They all read the bar, room, camera, bar component and background controller
 * from fields that MusicRoom fills, so MusicRoom has to run first. One test merges stick and cloth
 * into the mallet and uses the mallet on a drum; the other opens a mini-game while an item is
 * selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job06_MusicRoomInventoryBar : World
{
    Transform bar, room;
    AssetBarMuzickoLvl1 ab;
    Camera cam;
    BackgroundControllerMuzickoLvl1 music;

    /// <summary>
    /// Builds one slot image under the bar at height y, holding the bar item that its pointer click
    /// selects, plus a matching scene object under the room whose mouse controller points back at
    /// that item. Callers reach the slot itself through the returned item's transform.parent.
    /// </summary>
    AssetBarItemMuzickoLvl1 Slot(string name, float y)
    {
        var slot = Obj(name + "Slot", bar); Add<Image>(slot); slot.transform.position = new Vector3(3.5f, y, 8);
        var go = Obj(name, slot.transform); Add<Image>(go); Add<FadeInImage>(go);
        // An empty partner list means this item merges with nothing unless the caller assigns
        // partners later, as MusicRoom does for the stick.
        var it = Add<AssetBarItemMuzickoLvl1>(go); it.connectWithOtherAsset = new GameObject[0]; it.deselektovan = Obj("deselect");
        var ui = Add<UIObjectClickEvents>(go);
        ui.onPointerDown = new UnityEvent(); ui.onPointerUp = new UnityEvent(); ui.onPointerClick = new UnityEvent(); ui.onPointerDrag = new UnityEvent();
        ui.onPointerClick.AddPersistentListener(it, "Select");
        var onScene = Obj(name + "OnScene", room); Add<SpriteRenderer>(onScene); Add<BoxCollider>(onScene).size = new Vector3(0.5f, 0.5f, 1);
        // Both release events start empty so that a test can hang its own listeners on them; the
        // drum test uses onDestinationRelesed.
        var mc = Add<AssetItemMouseControllerLvl1>(onScene); mc.asset = go; mc.onDestinationRelesed = new UnityEvent(); mc.onDestinationRelesed2 = new UnityEvent();
        it.item = onScene;
        slot.SetActive(true);
        return it;
    }
    /// <summary>
    /// The scene pickup sits at height -1.5. Its objInAssets is the slot (the parent of slotItem),
    /// and index must name that same slot in ab.assets: the stick is 0 and the cloth is 1.
    /// </summary>
    GameObject Pickup(string name, float x, int index, AssetBarItemMuzickoLvl1 slotItem)
    {
        var go = Obj(name); go.transform.position = new Vector3(x, -1.5f, 8); Add<SpriteRenderer>(go); Add<BoxCollider>(go);
        var a = Add<AssetToAssetBarMuzickoLvl1>(go); a.objInAssets = slotItem.transform.parent.gameObject; a.onAddingToAsset = new UnityEvent();
        a.sceneScale = Vector3.one; a.startScaleForAssetBarOut = Vector3.one * 0.3f;
        // The listener targets ab, so ab must already exist when this runs.
        Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(go)).onClick.AddPersistentListener(ab, "AcitvateAsset", index);
        go.SetActive(true);
        return go;
    }
    /// <summary>
    /// Uses cam, so it only works after MusicRoom has filled it.
    /// </summary>
    void Tap(GameObject o) { Click(cam.WorldToScreenPoint(o.transform.position)); }

    (AssetBarItemMuzickoLvl1 stick, AssetBarItemMuzickoLvl1 cloth, AssetBarItemMuzickoLvl1 mallet, GameObject pStick, GameObject pCloth) MusicRoom()
    {
        var lc = Job04_RoomAndTouch.Room(out cam, out _, out music, true);
        var sel = Obj("selectState"); Add<Image>(sel); lc.SelectStatePrefab = sel;
        Sounds();
        room = Obj("room").transform; room.gameObject.SetActive(true);
        var canvas = Obj("AssetCanvas"); Add<Canvas>(canvas);
        var barGo = Obj("AssetBar", canvas.transform); Add<VerticalLayoutGroup>(barGo); bar = barGo.transform;
        // The empty cells come first, which puts the stick, cloth and mallet slots at sibling
        // indices 3, 4 and 5. The later checks for indices 0 and 1 show that picking up moved the
        // slots ahead of the empties.
        for (int i = 0; i < 3; i++) { var e = Obj("empty" + i, bar); Add<Image>(e); e.SetActive(true); }
        AssetBarItemMuzickoLvl1 stick = Slot("stick", 2), cloth = Slot("cloth", 1), mallet = Slot("mallet", 2);
        // The stick and cloth items stay hidden until they are picked up. The mallet's slot is
        // hidden but the mallet itself is active, so it shows as soon as its slot is switched on.
        stick.gameObject.SetActive(false); cloth.gameObject.SetActive(false); mallet.transform.parent.gameObject.SetActive(false); mallet.gameObject.SetActive(true);
        mallet.sceneScale = Vector3.one;
        // Only the stick lists partners: the cloth item and the mallet's slot.
        stick.connectWithOtherAsset = new[] { cloth.gameObject, mallet.transform.parent.gameObject };
        // Created before Pickup runs, because each pickup's click listener is bound to this
        // component.
        ab = Add<AssetBarMuzickoLvl1>(barGo);
        // The mallet is not in assets because no scene pickup exists for it; it only appears
        // through the merge.
        ab.assets = new[] { stick.transform.parent.gameObject, cloth.transform.parent.gameObject };
        var pStick = Pickup("stick", -1.5f, 0, stick); var pCloth = Pickup("cloth", 0, 1, cloth);
        ab.assetsOnScene = new[] { pStick, pCloth };
        canvas.SetActive(true); barGo.SetActive(true);
        // One frame lets the new components start before the test acts.
        Engine.Frame();
        return (stick, cloth, mallet, pStick, pCloth);
    }

    [Fact]
    public void Job06_MusicRoomInventoryBar_PickMergeAndDragOntoTheDrum_ItemUsedAndRemoved()
    {
        var (stick, cloth, mallet, pStick, pCloth) = MusicRoom();
        var drum = Obj("drum"); drum.transform.position = new Vector3(-1.5f, 1.5f, 8); Add<BoxCollider>(drum).isTrigger = true;
        // The trigger reacts only to an object named like the mallet's scene item; when that
        // object enters, the glow is switched on.
        var trig = Add<OnTriggerEnterEvenLvl1>(drum); trig.otherName = mallet.item.name; trig.onOtherEnter = new UnityEvent(); trig.onOtherExit = new UnityEvent();
        var glow = Obj("drumGlow"); trig.onOtherEnter.AddPersistentListener(glow, "SetActive", true);
        var played = Obj("drumPlayed");
        var use = mallet.item.GetComponent<AssetItemMouseControllerLvl1>().onDestinationRelesed;
        // Releasing the mallet's scene item removes the mallet slot from the bar and switches on
        // drumPlayed, which is asserted after the mouse is let go.
        use.AddPersistentListener(ab, "RemoveFromAssets", mallet.transform.parent.gameObject);
        use.AddPersistentListener(played, "SetActive", true);
        drum.SetActive(true);

        // Three seconds after each tap give the pickup time to land in the bar before the next
        // step.
        Tap(pStick); Engine.Seconds(3); Tap(pCloth); Engine.Seconds(3);
        Assert.Equal(0, stick.transform.parent.GetSiblingIndex());
        Assert.Equal(1, cloth.transform.parent.GetSiblingIndex());
        Assert.True(stick.gameObject.activeSelf && cloth.gameObject.activeSelf);

        Press(cloth.gameObject); Press(stick.gameObject);          // merged into the mallet, in the stick's slot
        Assert.True(mallet.transform.parent.gameObject.activeSelf);
        Assert.Equal(0, mallet.transform.parent.GetSiblingIndex());
        Engine.Frame();

        Press(mallet.gameObject);
        Assert.Same(mallet.gameObject, AssetBarMuzickoLvl1.selected);
        // Press the room, drag the mallet that appears onto the drum, let go.
        Vector3 from = cam.WorldToScreenPoint(new Vector3(0.5f, 0, 8)), to = cam.WorldToScreenPoint(drum.transform.position);
        // Pressing in the room while the mallet is selected is expected to show its scene item,
        // which is checked on the next line.
        Input.mousePosition = from; Input.SetMouseButton(0, true); Engine.Frame();
        Assert.True(mallet.item.activeSelf);
        // Ten interpolated mouse positions, one frame each, carry the item from the press point to
        // the drum so that the trigger fires on the way.
        for (int i = 1; i <= 10; i++) { Input.mousePosition = Vector3.Lerp(from, to, i / 10f); Engine.Frame(); }
        Assert.True(glow.activeSelf);
        Input.SetMouseButton(0, false); Engine.Frame();
        Assert.True(played.activeSelf);
        Assert.False(mallet.gameObject.activeSelf);
        Assert.Null(AssetBarMuzickoLvl1.selected);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void MusicRoom_OpeningAMiniGameWithAnItemSelected_DropsTheSelection()
    {
        var (stick, _, _, pStick, _) = MusicRoom();
        HintWithAssets.instance = Add<HintWithAssets>(Obj("hints"));
        var piano = Obj("piano"); piano.transform.position = new Vector3(-1, 1.5f, 8); Add<BoxCollider>(piano);
        Add<MiniGameContrloller>(piano).onClose = new UnityEvent();
        // The piano's click calls OpenObject on the room controller with the piano itself, and
        // miniGames lists it as the only mini-game.
        Job04_RoomAndTouch.Events(Add<ObjectClickEvents>(piano)).onClick.AddPersistentListener(music, "OpenObject", piano);
        music.miniGames = new[] { piano };
        piano.SetActive(true);
        Tap(pStick); Engine.Seconds(3);
        Press(stick.gameObject);
        Assert.Same(stick.gameObject, AssetBarMuzickoLvl1.selected);
        // The stick is still selected at this tap, so the two assertions show that opening the
        // mini-game cleared the selection.
        Tap(piano);
        Assert.Same(piano, music.opened);
        Assert.Null(AssetBarMuzickoLvl1.selected);
        Assert.Empty(Debug.errors);
    }
}
