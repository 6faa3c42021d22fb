/*
 * Room builds a minimal room scene. It sets up a main camera carrying TouchController, a disabled
 * LevelController and SetCameraFieldOfView, plus the singletons a level expects. It adds a 40×40
 * background collider at z 9 whose press events go either to BackgroundController or, for a music
 * room, to BackgroundControllerMuzickoLvl1. It then runs one frame and enables zoom; Job05's
 * inventory tests build on it. The tests tap objects through the camera's screen projection, pinch
 * with two simulated touches, and check that a mini-game opens, the camera returns, and zoom stays
 * withheld until the mini-game is closed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class Job04_RoomAndTouch : World
{
    internal static LevelController Room(out Camera cam, out BackgroundController bc) { return Room(out cam, out bc, out _, false); }
    internal static LevelController Room(out Camera cam, out BackgroundController bc, out BackgroundControllerMuzickoLvl1 music, bool musicRoom)
    {
        var camGo = Obj("Main Camera"); camGo.tag = "MainCamera";
        cam = Add<Camera>(camGo);
        var tc = Add<TouchController>(camGo); tc.touchCamera = cam;
        // Built disabled; the pinch test finds it enabled three frames later.
        var lc = Add<LevelController>(camGo); lc.enabled = false;
        lc.levelText = Obj("levelText"); Add<Text>(lc.levelText);
        lc.LevelUIDialogs = Obj("dialogs"); lc.LevelUI = Obj("LevelUI");
        lc.useHintBtn = Add<Button>(Obj("hintBtn")); lc.useSkipBtn = Add<Button>(Obj("skipBtn"));
        Add<SetCameraFieldOfView>(camGo).touchCamera = cam;
        // Statics carry over between tests, so hints and the hint list are reset and no hint is
        // playing (-1).
        HintWithAssets.instance = Add<HintWithAssets>(Obj("noHints")); HintWithAssets.hintPlaying = -1; HintWihtAssetLIST.instance = null;
        Add<ArrowToHelp>(Obj("arrow"));
        TurnOnSound.instance = Add<TurnOnSound>(Obj("turnOnSound"));
        Level.instance = Add<Level>(Obj("level")); Level.instance.room = "Likovno"; Level.doorOpened = false;
        LevelController.currentLevelID = 1;
        // The background sits at z 9, behind the objects these tests place at z 8 in front of the
        // camera at the origin.
        var bgGo = Obj("background"); bgGo.transform.position = new Vector3(0, 0, 9);
        Add<BoxCollider>(bgGo).size = new Vector3(40, 40, 0.1f);
        var bgEvents = Events(Add<ObjectClickEvents>(bgGo));
        bc = null; music = null;
        if (musicRoom)
        {
            // Clears the static instance of the background variant not used in this room.
            BackgroundController.instance = null;
            music = Add<BackgroundControllerMuzickoLvl1>(bgGo);
            bgEvents.onPressedEvent.AddPersistentListener(music, "Pressed");
            bgEvents.onRelesedEvent.AddPersistentListener(music, "Relesed");
        }
        else
        {
            BackgroundControllerMuzickoLvl1.instance = null;
            bc = Add<BackgroundController>(bgGo);
            bgEvents.onPressedEvent.AddPersistentListener(bc, "Pressed");
        }
        camGo.SetActive(true); bgGo.SetActive(true);
        Engine.Frame();
        TouchController.instance.SetZoomEnabled(true); // as a level's start does
        return lc;
    }

    // The inspector gives every event field an empty event.
    internal static ObjectClickEvents Events(ObjectClickEvents e)
    {
        e.onPressedEvent = new UnityEvent(); e.onRelesedEvent = new UnityEvent(); e.onClick = new UnityEvent(); e.onDrag = new UnityEvent();
        return e;
    }

    [Fact]
    public void Job04_RoomAndTouch_PinchZoomsTapOpensMiniGameAndCloseShutsIt()
    {
        var lc = Room(out var cam, out var bc);
        var panel = Obj("drawerPanel");
        var drawer = Obj("drawer"); drawer.transform.position = new Vector3(1, 0.5f, 8);
        Add<BoxCollider>(drawer);
        var ev = Events(Add<ObjectClickEvents>(drawer));
        // A click on the drawer calls OpenObject with it and shows the panel; the mini-game's
        // onClose hides the panel again.
        ev.onClick.AddPersistentListener(bc, "OpenObject", drawer);
        ev.onClick.AddPersistentListener(panel, "SetActive", true);
        var mg = Add<MiniGameContrloller>(drawer); mg.onClose = new UnityEvent();
        mg.onClose.AddPersistentListener(panel, "SetActive", false);
        bc.miniGames = new[] { drawer };
        drawer.SetActive(true);
        var sounds = Sounds();
        Engine.Frames(3);
        Assert.True(lc.enabled);
        Assert.Equal(Vector3.zero, cam.transform.position);

        // A tap on the closed door (left of the drawer) only plays the locked sound.
        Click(cam.WorldToScreenPoint(new Vector3(-0.8f, 0, 8)));
        // GameSounds is indexed here by the SOUND_IDS value.
        Assert.True(sounds.GameSounds[(int)SoundsController.SOUND_IDS.LOCKED_ITEM].Clip.isPlaying);
        Assert.Null(bc.opened);

        // Two fingers spreading apart: the camera moves in toward their midpoint.
        Input.SetMouseButton(1, true);
        // Mouse button 1 is held with the touches. The fingers go from 100 px apart (x 900 to
        // 1000) to 500 px apart (x 700 to 1200), both centred near x 950, and the camera moves in
        // along z.
        Input.SetTouches(new Touch { position = new Vector2(900, 540) }, new Touch { position = new Vector2(1000, 540) });
        Engine.Frame();
        Input.SetTouches(new Touch { position = new Vector2(700, 540) }, new Touch { position = new Vector2(1200, 540) });
        Engine.Frame();
        Input.SetMouseButton(1, false); Input.SetTouches(); Engine.Frame();
        Assert.True(cam.transform.position.z > 0.5f, cam.transform.position.ToString());

        // A tap on the drawer opens its mini-game; the camera is brought back out.
        Click(cam.WorldToScreenPoint(drawer.transform.position));
        Assert.Same(drawer, bc.opened);
        Assert.True(panel.activeSelf);
        Engine.Seconds(1);
        // A second after opening, the camera is back at the origin, and zoom stays off while the
        // mini-game is open.
        Assert.Equal(Vector3.zero, cam.transform.position);
        Assert.False(TouchController.zoomEnabled);

        // The close button shuts it and gives the zoom back.
        var close = Obj("close"); Add<Button>(close).onClick.AddPersistentListener(bc, "CloseOpenedObject");
        close.SetActive(true);
        Press(close);
        Assert.Null(bc.opened);
        Assert.False(panel.activeSelf);
        Engine.Seconds(1);
        Assert.True(TouchController.zoomEnabled);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Room_A2DObjectOverTheRoomBackground_GetsItsTap()
    {
        Room(out var cam, out _);
        var note = Obj("note"); note.transform.position = new Vector3(1, 1, 8); Add<BoxCollider2D>(note);
        // The 2D collider gets the tap even though the background's 3D collider lies behind it at
        // the same screen point.
        var ev = Add<ObjectClickEvents2D>(note); ev.onPressedEvent = new UnityEvent(); ev.onRelesedEvent = new UnityEvent(); ev.onClick = new UnityEvent(); ev.onDrag = new UnityEvent();
        var shown = Obj("noteOpen"); ev.onClick.AddPersistentListener(shown, "SetActive", true);
        note.SetActive(true);
        Click(cam.WorldToScreenPoint(note.transform.position));
        Assert.True(shown.activeSelf);
    }
}
