/*
 * Reads a RectTransform's width and height from its rect, the size computed after anchors are
 * applied rather than sizeDelta.
 */
using UnityEngine;

namespace HyperCasual.UI
{
    public static class RectTransformExtensions
    {
        public static float GetWidth(this RectTransform transform)
        {
            return transform.rect.width;
        }

        public static float GetHeight(this RectTransform transform)
        {
            return transform.rect.height;
        }
    }
}
