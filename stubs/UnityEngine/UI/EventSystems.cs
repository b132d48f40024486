// Stand-in for UnityEngine.EventSystems (pointer handlers, event data, EventSystem) plus PointerInput,
// the host's finger on UI: handlers on the object, else on its nearest parent that has one; event positions
// are the finger's screen point (Input.mousePosition) now and at the press.
using System;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    // Only looked for (the game makes one when there is none); PointerInput delivers events without it.
    public class EventSystem : MonoBehaviour { }

    public static class PointerInput
    {
        private static GameObject pressed, entered;
        private static Vector2 pressPosition;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() => EngineLoop.SceneReset += () => pressed = entered = null;

        public static void Press(GameObject go)
        {
            pressed = go;
            pressPosition = Pointer();
            Send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
        }

        public static void Enter(GameObject go)
        {
            if (go == entered) return;
            if (entered != null) Send<IPointerExitHandler>(entered, (h, e) => h.OnPointerExit(e));
            entered = go;
            Send<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e));
        }

        public static void Release(GameObject go)
        {
            var wasPressed = pressed;
            pressed = null;
            Send<IPointerUpHandler>(wasPressed != null ? wasPressed : go, (h, e) => h.OnPointerUp(e));
            if (wasPressed != null && wasPressed == go) Send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
        }

        public static void Tap(GameObject go)
        {
            Press(go);
            Release(go);
        }

        private static Vector2 Pointer() => new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        // Like ExecuteEvents.ExecuteHierarchy: the first object up the parents with an active handler gets it.
        private static void Send<T>(GameObject go, Action<T, PointerEventData> call) where T : class
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                var found = false;
                foreach (var h in t.GetComponents<T>())
                {
                    if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                    found = true;
                    call(h, new PointerEventData { position = Pointer(), pressPosition = pressPosition });
                }
                if (found) return;
            }
        }
    }
}
