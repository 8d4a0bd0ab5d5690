/*
 * Converts positions between world, viewport, screen, UI and GUI coordinates. The world
 * conversions go through the camera's viewport and fail when the point is behind the camera.
 */
namespace com.bribevex.SDK
{
    using UnityEngine;

    public static class PositionHelper
    {
        /// <summary>
        /// Returns false with (0,0) when the point is behind the camera; otherwise it scales
        /// viewport x and y to pixels, e.g. (0.5, 0.25) on 1920x1080 gives (960, 270).
        /// </summary>
        public static bool WorldToScreenPoint(this Camera camera, Vector3 worldPosition, out Vector2 screenPosition)
        {
            screenPosition = Vector2.zero;
            var viewportPoint = camera.WorldToViewportPoint(worldPosition);
            // A negative viewport z means the point lies behind the camera.
            if (viewportPoint.z < 0)
            {
                return false;
            }

            Common.LogManager.LogWarning("viewportPoint", viewportPoint);
            screenPosition.x = Screen.width * viewportPoint.x;
            screenPosition.y = Screen.height * viewportPoint.y;

            Common.LogManager.LogWarning("screenPosition", screenPosition);

            return true;
        }

        /// <summary>
        /// Maps the viewport point into the parent's sizeDelta, measured from its lower-left
        /// corner; e.g. (0.5, 0.5) on an 800x600 parent gives (400, 300).
        /// </summary>
        public static bool WorldToUIPosition(this Camera camera, Vector3 worldPosition, RectTransform parentRectTransform, out Vector2 canvasPosition)
        {
            canvasPosition = Vector2.zero;
            var viewportPoint = camera.WorldToViewportPoint(worldPosition);
            if (viewportPoint.z < 0)
            {
                return false;
            }

            var viewWidth = parentRectTransform.sizeDelta.x;
            var viewHeight = parentRectTransform.sizeDelta.y;
            canvasPosition = new Vector2(viewportPoint.x * viewWidth, viewportPoint.y * viewHeight);
            return true;
        }

        /// <summary>
        /// Flips y, because screen space starts at the bottom and GUI space at the top: y 100 on a
        /// 1080-high screen becomes 980.
        /// </summary>
        public static Vector2 ScreenToGUIPosition(Vector2 screenPosition)
        {
            return new Vector2(screenPosition.x, Screen.height - screenPosition.y);
        }
    }
}
