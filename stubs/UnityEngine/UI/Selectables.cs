// Stand-in for UnityEngine.UI Button, Slider and InputField; PointerInput / the host drive them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    /// <summary>
    /// Setting value here only clamps and stores it, while Unity's Slider also invokes
    /// onValueChanged, which this stub lacks.
    /// </summary>
    public class Slider : MonoBehaviour
    {
        private float current;

        // From 0 to 1.
        public float value { get => current; set => current = System.Math.Clamp(value, 0f, 1f); }
    }

    public class InputField : MonoBehaviour
    {
        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string current = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public string text { get => current; set => current = value ?? ""; }
    }
}
