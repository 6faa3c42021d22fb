// Stand-in for UnityEngine.EventSystems (the Unity engine is not available here): pointer event
// data, the handler interfaces, ExecuteEvents, and a UI raycast that finds the topmost UI object
// whose rectangle holds the screen point (canvases in screen space: one unit is one pixel).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Pointer handlers are called through ExecuteEvents, and the event system here keeps only the
    /// selection and a rectangle test for the pointer.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        internal virtual bool RaycastTarget { get { return false; } }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, while Unity keeps it in the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerEnter { get; set; }
        public int pointerId { get; set; } = -1;
        public int clickCount { get; set; } = 1;
        public InputButton button { get; set; }
        /// <summary>
        /// Always null in this stub; Unity gives the camera of the raycaster that hit.
        /// </summary>
        public Camera pressEventCamera { get { return null; } }
        public Camera enterEventCamera { get { return null; } }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);

        // Sends the event to the handlers of the object, as the EventSystem does; true when one took it.
        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (T h in handlers)
            {
                try { functor(h, data); } catch (Exception ex) { Debug.LogException(ex); }
            }
            return handlers.Count > 0;
        }
        // The first object from target up its parents that handles the event gets it.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, EventFunction<T> functor) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, data, functor)) return t.gameObject;
            return null;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentField;
        /// <summary>
        /// With nothing assigned, this stub searches the scene for an EventSystem; Unity's getter
        /// does no scene search.
        /// </summary>
        public static EventSystem current { get { return currentField != null ? currentField : FindObjectOfType<EventSystem>(); } set { currentField = value; } }
        public GameObject currentSelectedGameObject { get; private set; }
        public bool sendNavigationEvents { get; set; } = true;
        /// <summary>
        /// No deselect event goes to the object selected before, unlike Unity, which sends it
        /// OnDeselect first.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; if (selected != null) ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.selectHandler); }
        public bool IsPointerOverGameObject() { return RaycastUI(Input.mousePosition) != null; }
        /// <summary>
        /// The pointer id is ignored; Unity checks that pointer rather than the mouse.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return IsPointerOverGameObject(); }

        // The topmost active UI object (drawn last) that is a raycast target and holds the point.
        internal static GameObject RaycastUI(Vector2 screen)
        {
            GameObject found = null;
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy || !(go.transform is RectTransform rt)) continue;
                if (!go.GetComponents<UIBehaviour>().Any(b => b.enabled && b.RaycastTarget)) continue;
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                if (screen.x >= corners[0].x && screen.x <= corners[2].x && screen.y >= corners[0].y && screen.y <= corners[2].y) found = go;
            }
            return found;
        }
    }
}
