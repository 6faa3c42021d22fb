// Test helpers: each test plays the host as the player program does, on a fresh world.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected World()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-tests", Guid.NewGuid().ToString("N"));
        Engine.Reset();
        Debug.errors.Clear();
    }
    public virtual void Dispose() { Engine.Reset(); }

    // An inactive object, so that its components get Awake only once their fields are set, as in a scene.
    protected static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
    protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
    // The game's sound list as its scene holds it: a SoundsController on go (a new active "Sounds" if none) with one source
    // per SOUND_IDS in enum order, each on a child named for its id and silent until the game plays it (playOnAwake off).
    protected static SoundsController Sounds(GameObject go = null)
    {
        var own = go == null; if (own) go = Obj("Sounds");
        var sc = Add<SoundsController>(go); sc.mixer = new UnityEngine.Audio.AudioMixer();
        var ids = (SoundsController.SOUND_IDS[])Enum.GetValues(typeof(SoundsController.SOUND_IDS));
        sc.GameSounds = new SoundsController.SoundClass[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            var a = Add<AudioSource>(Obj(ids[i].ToString(), go.transform)); a.playOnAwake = false; a.clip = new AudioClip { length = 5 }; a.gameObject.SetActive(true);
            sc.GameSounds[i] = new SoundsController.SoundClass { SoundID = ids[i], Clip = a };
        }
        if (own) go.SetActive(true);
        return sc;
    }
    // A tap on a UI object, as the EventSystem delivers it: down, up, click.
    protected static void Press(GameObject ui)
    {
        var data = new PointerEventData(EventSystem.current) { pointerPress = ui };
        ExecuteEvents.ExecuteHierarchy(ui, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(ui, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(ui, data, ExecuteEvents.pointerClickHandler);
    }
    protected static void Click(Vector3 screen)
    {
        Input.mousePosition = screen; Input.SetMouseButton(0, true); Engine.Frame();
        Input.SetMouseButton(0, false); Engine.Frame();
    }
}
