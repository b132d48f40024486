/*
 * Extends GridLayoutGroup so the cells stretch to fill the container along the constrained axis.
 * Resize runs before every layout calculation and set pass. It sets the constrained size from the
 * rect size, padding, spacing and constraintCount, and scales the other size to keep the ratio of
 * the previous cellSize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.UI
{
    public class ResizedGridLayoutGroup : GridLayoutGroup
    {
        private RectTransform _transform = null;

        private RectTransform transform {
            get {
                if (_transform == null) {
                    _transform = base.transform as RectTransform;
                }
                return _transform;
            }
        }

        public override void CalculateLayoutInputHorizontal() {
            Resize();
            base.CalculateLayoutInputHorizontal();
        }

        public override void CalculateLayoutInputVertical() {
            Resize();
            base.CalculateLayoutInputVertical();
        }

        public override void SetLayoutHorizontal() {
            Resize();
            base.SetLayoutHorizontal();
        }

        public override void SetLayoutVertical() {
            Resize();
            base.SetLayoutVertical();
        }

        /// <summary>
        /// For FixedColumnCount with width 500, padding 10+10, spacing.x 20 and 3 columns: (480 -
        /// 40) / 3 ≈ 146.7 wide. A previous 100x150 cell then gives 1.5 × 146.7 = 220 tall.
        /// FixedRowCount works the same way on the vertical axis. Flexible leaves cellSize
        /// unchanged.
        /// </summary>
        public void Resize() {
            switch (constraint) {
                case Constraint.FixedColumnCount: {
                    var dim
                        = transform.GetWidth() - (padding.left + padding.right);
                    // With a count of zero or less, one cell takes the whole inner length.
                    if (constraintCount > 0) {
                        dim = (dim - (constraintCount - 1) * spacing.x) / constraintCount;
                    }
                    var hei = 0f;
                    // A zero source width has no ratio to keep, so the height becomes 0.
                    if (cellSize.x != 0) {
                        hei = cellSize.y / cellSize.x * dim;
                    }
                    cellSize = new Vector2(dim, hei);
                }
                break;

                case Constraint.FixedRowCount: {
                    var hei
                        = transform.GetHeight() - (padding.top + padding.bottom);
                    if (constraintCount > 0) {
                        hei = (hei - (constraintCount - 1) * spacing.y) / constraintCount;
                    }
                    var dim = 0f;
                    if (cellSize.y != 0) {
                        dim = cellSize.x / cellSize.y * hei;
                    }
                    cellSize = new Vector2(dim, hei);
                }
                break;
            }
        }
    }
}
