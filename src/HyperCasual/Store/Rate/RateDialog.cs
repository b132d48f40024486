/*
 * Runs a star rating dialog. Show makes the dialog visible with a title and allows input. A press
 * on a star starts a selection. Dragging over other stars while pressed updates the score.
 * Releasing sends RateScore to RateManager and destroys the dialog. PostponeToRate reports a
 * postponement the same way. The isAvailable flag gates every input handler, so events after Hide
 * are ignored.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using HyperCasual;
using UnityEngine;

namespace HyperCasual.Store.Rate
{
    [DisallowMultipleComponent]
    public class RateDialog : MonoBehaviour
    {
        [SerializeField]
        private Sprite activeSprite;

        [SerializeField]
        private Sprite inactiveSprite;

        [SerializeField]
        private Color activeColor = Color.white;

        [SerializeField]
        private Color inactiveColor = Color.black;

        [Space]

        [SerializeField]
        private CanvasScaler canvas;

        [SerializeField]
        private Button background;

        [SerializeField]
        private Text titleLabel;

        [SerializeField]
        private List<RateStar> stars;

        /// <summary>
        /// Protected so subclasses that override Show or Hide can keep the input gate in step.
        /// </summary>
        protected bool isAvailable = false;
        private bool isSelecting = false;

        private const int MinRateScore = 1;
        private const int MaxRateScore = 5;

        public int RateScore { get; private set; }

        /// <summary>
        /// The score is clamped to 1..5, so every call lights at least one star. Star i, counted
        /// from zero, lights when i + 1 &lt;= RateScore. For example, rate 3 lights stars 0 to 2
        /// and dims the rest. Stars beyond the fifth can never light.
        /// </summary>
        private void SetRateScore(int rate, bool animate = true) {
            RateScore = Mathf.Clamp(rate, MinRateScore, MaxRateScore);
            for (int i = 0; i < stars.Count; i++) {
                var star = stars[i];
                if (i + 1 <= RateScore) {
                    star.Activate(activeSprite, activeColor, animate);
                }
                else {
                    star.Deactivate(inactiveSprite, inactiveColor);
                }
            }
        }

        /// <summary>
        /// The dialog starts at one lit star with no animation. Portrait or landscape is chosen
        /// once here, so rotating the screen later does not change it.
        /// </summary>
        private void Awake() {
            // Init.
            SetRateScore(MinRateScore, false);
            UpdateCanvasScaler();
            InputUtility.CreateEventSystem();
        }

        public virtual void Show(string title) {
            isAvailable = true;

            // Set active true.
            gameObject.SetActive(true);

            // Set title.
            titleLabel.text = title;
        }

        public virtual void Hide() {
            isAvailable = false;

            // Destroy dialog.
            Destroy(gameObject);
        }

        /// <summary>
        /// Uses a 900x1600 reference resolution when the screen is taller than it is wide;
        /// otherwise 1600x900.
        /// </summary>
        private void UpdateCanvasScaler() {
            if (Screen.width < Screen.height) {
                // Vertical.
                canvas.referenceResolution = new Vector2(900, 1600);
            }
            else {
                // Horizontal.
                canvas.referenceResolution = new Vector2(1600, 900);
            }
        }

        public void PostponeToRate() {
            if (!isAvailable) {
                return;
            }

            // Postpone.
            RateManager.Instance.Postpone();

            // Hide.
            Hide();
        }

        /// <summary>
        /// Only acts while a press is held, so hovering alone never changes the score.
        /// </summary>
        public void OnPointerEnterAtStar(int index) {
            if (!isAvailable || !isSelecting) {
                return;
            }

            // Set rate.
            SetRateScore(index + 1);
        }

        public void OnPointerDownAtStar(int index) {
            if (!isAvailable) {
                return;
            }

            // Set flag.
            isSelecting = true;

            // Set rate.
            SetRateScore(index + 1);
        }

        /// <summary>
        /// The submitted value is the current RateScore, not the released star's index. The score
        /// is therefore the last star set by press or drag.
        /// </summary>
        public void OnPointerUpAtStar(int index) {
            if (!isAvailable) {
                return;
            }

            // Set flag.
            isSelecting = false;

            // Rate.
            RateManager.Instance.Rate(RateScore);

            // Hide.
            Hide();
        }

        public void OnPointerExitAtStar(int index) {}
    }
}
