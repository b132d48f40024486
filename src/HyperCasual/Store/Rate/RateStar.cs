/*
 * Drives one star in the rating dialog. The four pointer interfaces each forward the star's own
 * serialized index through a matching UnityEvent, which the inspector can connect to the dialog's
 * handlers. Activate and Deactivate swap the Image's sprite and color. Activate also plays a short
 * scale pulse, but only when the star goes from inactive to active. The isActive flag records the
 * last state so that a star that is already lit does not pulse again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using HyperCasual;

namespace HyperCasual.Store.Rate
{
    public class RateStar :MonoBehaviour
    , IPointerDownHandler // クリック時
    , IPointerEnterHandler // マウスオーバー時
    , IPointerUpHandler // クリック解除時
    , IPointerExitHandler // マウスオフ時
    {
        #region Serialize fields.

        [SerializeField]
        private Image sprite;

        [System.Serializable]
        public class RateStarEvent : UnityEvent<int>{}

        [SerializeField]
        private RateStarEvent onPointerDown = new RateStarEvent();

        [SerializeField]
        private RateStarEvent onPointerEnter = new RateStarEvent();

        [SerializeField]
        private RateStarEvent onPointerExit = new RateStarEvent();

        [SerializeField]
        private RateStarEvent onPointerUp = new RateStarEvent();

        /// <summary>
        /// The index is passed to listeners as it stands. The dialog adds one to turn it into a
        /// score, so it should be zero-based.
        /// </summary>
        [SerializeField]
        private int index;

        #endregion Serialize fields.

        #region Private fields.

        /// <summary>
        /// This field hides Component.transform and holds a cached copy set in Awake. It stays null
        /// until Awake runs.
        /// </summary>
        private Transform transform;

        private bool isActive = false;

        #endregion Private fields.

        #region Unity events.

        private void Awake() {
            // Find transform.
            transform = base.transform;
        }

        #endregion Unity events.

        #region Activation managements.

        public void Activate(Sprite sprite, Color color, bool animate = true) {
            // Change sprite.
            SetSprite(sprite, color);

            // An already active star, or a call with animate false, only updates the flag. This
            // keeps repeated drag updates from restarting the pulse.
            if (isActive || !animate) {
                isActive = true;
                return;
            }

            // Animation.
            this.DoOnEveryUpdate(
                0.5f,
                (t) => {
                    // With r = t / 0.5, the scale is 1 + 0.1(1 - r)². That gives 1.1 at r = 0,
                    // 1.025 at r = 0.5 and 1 at r = 1, an ease-out shrink. The completion callback
                    // then sets the scale to exactly 1.
                    var r = t / 0.5f;
                    transform.localScale = Vector3.one * (1 + 0.1f * (1 - r) * (1 - r));
                },
                () => {
                    transform.localScale = Vector3.one;
                });

            isActive = true;
        }

        public void Deactivate(Sprite sprite, Color color) {
            // Change sprite.
            SetSprite(sprite, color);

            isActive = false;
        }

        private void SetSprite(Sprite sprite, Color color) {
            this.sprite.sprite = sprite;
            this.sprite.color = color;
        }

        #endregion Activation managements.

        #region Event triggers.

        public void OnPointerDown(PointerEventData eventData) {
            onPointerDown.Invoke(index);
        }

        public void OnPointerEnter(PointerEventData eventData) {
            onPointerEnter.Invoke(index);
        }

        public void OnPointerExit(PointerEventData eventData) {
            onPointerExit.Invoke(index);
        }

        public void OnPointerUp(PointerEventData eventData) {
            onPointerUp.Invoke(index);
        }

        #endregion Event triggers.
    }
}
