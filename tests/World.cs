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
