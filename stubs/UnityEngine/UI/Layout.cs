// Stand-in for UnityEngine.UI layout: RectOffset, LayoutGroup, GridLayoutGroup (upper-left start, rows
// first; a fixed column or row count) and CanvasScaler. The layout pass runs in LateUpdate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        protected List<RectTransform> rectChildren = new List<RectTransform>();

        public RectOffset padding { get; set; } = new RectOffset();

        public virtual void CalculateLayoutInputHorizontal()
        {
            rectChildren.Clear();
            foreach (Transform child in transform)
            {
                if (child is RectTransform rt && child.gameObject.activeInHierarchy) rectChildren.Add(rt);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected void LateUpdate()
        {
            CalculateLayoutInputHorizontal();
            CalculateLayoutInputVertical();
            SetLayoutHorizontal();
            SetLayoutVertical();
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        /// <summary>
        /// Any value is kept here, while Unity's setter raises values below 1 to 1.
        /// </summary>
        public int constraintCount { get; set; } = 2;

        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() => Place(true);
        public override void SetLayoutVertical() => Place(false);

        private int Columns()
        {
            var n = rectChildren.Count;
            return constraint == Constraint.FixedColumnCount ? constraintCount : Math.Max(1, (n + constraintCount - 1) / constraintCount);
        }

        // Cell centres measured from the group's upper-left corner (anchors upper-left, pivot centre).
        private void Place(bool horizontal)
        {
            var columns = Columns();
            for (var i = 0; i < rectChildren.Count; i++)
            {
                var child = rectChildren[i];
                var size = child.sizeDelta;
                var pos = child.anchoredPosition;
                if (horizontal)
                {
                    size.x = cellSize.x;
                    pos.x = padding.left + i % columns * (cellSize.x + spacing.x) + cellSize.x / 2;
                }
                else
                {
                    size.y = cellSize.y;
                    pos.y = -(padding.top + i / columns * (cellSize.y + spacing.y) + cellSize.y / 2);
                }
                // Anchors and pivot are left as they are here, while Unity's layout group sets
                // each child's anchors to the upper-left corner and places it by its actual pivot.
                child.sizeDelta = size;
                child.anchoredPosition = pos;
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
