/*
 * Fires onLongPress once when the pointer is held down on this object for about one second.
 * OnPointerDown starts a count from zero, OnPointerUp cancels it, and Update adds each frame's
 * deltaTime to pressedTime until it reaches one second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace HyperCasual.UI
{
    [RequireComponent(typeof(Button))]
    public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent onLongPress = new UnityEvent();
        private bool isPressed = false;
        private float pressedTime = 0f;

        void Update()
        {
            if (isPressed && Time.time >= pressedTime)
            {
                pressedTime += Time.deltaTime;
                if (pressedTime >= 1f)
                {
                    // The press is cleared before invoking, so the event fires once per press and
                    // holding longer does not repeat it; at 60 frames per second that is roughly
                    // 60 frames of holding.
                    isPressed = false;
                    if (onLongPress != null)
                    {
                        onLongPress.Invoke();
                    }
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isPressed = true;
            pressedTime = 0f;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isPressed = false;
        }
    }

}
