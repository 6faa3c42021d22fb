// Stand-in for UnityEngine.Input (the Unity engine is not available here): the driver sets the
// mouse, touches, keys, axes and acceleration for the next frame; a press reaches the object
// under the pointer (OnMouseDown/Drag/Up to the nearest collider, pointer events to UI objects).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Input state is held in static fields that the driver changes, with the down and up flags
    /// cleared by EndFrame, and Dispatch turns the left button into mouse and UI messages.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        // As in Unity's SendMouseEvents: one slot for the nearest 3D collider and one for the 2D collider under the pointer; each gets its own OnMouse* messages.
        static readonly Component[] mouseOver = new Component[2], pressed = new Component[2];
        static GameObject uiPressed;
        static Vector3 lastMouse;
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// Always true here; Unity reports whether the device supports touch.
        /// </summary>
        public static bool touchSupported { get { return true; } }
        public static bool anyKey { get { return keys.Count > 0 || buttons.Any(b => b); } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || down.Any(b => b); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        internal static void Reset()
        {
            Array.Clear(buttons, 0, 3); Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            keys.Clear(); keysDown.Clear(); keysUp.Clear(); axes.Clear(); touchList = new Touch[0];
            Array.Clear(mouseOver, 0, 2); Array.Clear(pressed, 0, 2); uiPressed = null; mousePosition = Vector3.zero; acceleration = new Vector3(0f, 0f, -1f);
        }

        // ---- what the driver sets for the next frame ----
        public static void SetMouseButton(int button, bool isDown)
        {
            if (buttons[button] == isDown) return;
            buttons[button] = isDown;
            if (isDown) down[button] = true; else up[button] = true;
        }
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && keys.Add(key)) keysDown.Add(key);
            else if (!isDown && keys.Remove(key)) keysUp.Add(key);
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Keys are matched by their KeyCode name, ignoring case; Unity uses its own names, such as
        /// "up" for the up arrow.
        /// </summary>
        public static bool GetKey(string name) { return keys.Any(k => k.ToString().Equals(name, StringComparison.OrdinalIgnoreCase)); }
        public static bool GetKeyDown(string name) { return keysDown.Any(k => k.ToString().Equals(name, StringComparison.OrdinalIgnoreCase)); }
        /// <summary>
        /// Every name but "Cancel" reads the left mouse button, and Cancel reads only Escape; Unity
        /// looks the button up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) { return name == "Cancel" ? keysDown.Contains(KeyCode.Escape) : down[0]; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        /// <summary>
        /// Same value as GetAxis here; Unity's GetAxisRaw skips the smoothing of GetAxis.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3); Array.Clear(up, 0, 3); keysDown.Clear(); keysUp.Clear();
        }

        // OnMouse* messages to the nearest collider under the pointer, pointer events to UI.
        internal static void Dispatch()
        {
            Component[] hits = Physics.PickForMouse(mousePosition);
            var data = new PointerEventData(EventSystem.current) { position = mousePosition, pressPosition = mousePosition, delta = mousePosition - lastMouse };
            lastMouse = mousePosition;
            if (down[0])
            {
                uiPressed = EventSystem.RaycastUI(mousePosition);
                if (uiPressed != null) { data.pointerPress = uiPressed; ExecuteEvents.ExecuteHierarchy(uiPressed, data, ExecuteEvents.pointerDownHandler); }
                for (int i = 0; i < 2; i++)
                {
                    pressed[i] = hits[i];   // the UI does not hold OnMouse* back, as in Unity
                    if (pressed[i] != null) pressed[i].gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (buttons[0])
            {
                for (int i = 0; i < 2; i++)
                    if (pressed[i] != null && !pressed[i].destroyed) pressed[i].gameObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
                if (uiPressed != null) { data.pointerPress = data.pointerDrag = uiPressed; ExecuteEvents.ExecuteHierarchy(uiPressed, data, ExecuteEvents.dragHandler); }
            }
            if (up[0])
            {
                for (int i = 0; i < 2; i++)
                    if (pressed[i] != null && !pressed[i].destroyed)
                    {
                        if (hits[i] == pressed[i]) pressed[i].gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                        pressed[i].gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                    }
                if (uiPressed != null && !uiPressed.destroyed)
                {
                    data.pointerPress = uiPressed;
                    ExecuteEvents.ExecuteHierarchy(uiPressed, data, ExecuteEvents.pointerUpHandler);
                    if (EventSystem.RaycastUI(mousePosition) == uiPressed) ExecuteEvents.ExecuteHierarchy(uiPressed, data, ExecuteEvents.pointerClickHandler);
                }
                Array.Clear(pressed, 0, 2); uiPressed = null;
            }

            // After the press messages, as Unity sends them: Exit/Enter when the object under the pointer changes, Over while it is there.
            for (int i = 0; i < 2; i++)
            {
                Component hit = hits[i];
                if (hit != mouseOver[i])
                {
                    if (mouseOver[i] != null && !mouseOver[i].destroyed) mouseOver[i].gameObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                    mouseOver[i] = hit;
                    if (hit != null) hit.gameObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                }
                if (hit != null && !hit.destroyed) hit.gameObject.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
