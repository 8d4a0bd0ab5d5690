// Stand-in for Unity's UnityEngine.EventSystems event data types (headless engine for .NET; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds pointer and raycast state as plain fields and properties. Unlike Unity, BaseEventData
    /// and PointerEventData take no EventSystem in their constructors, and BaseEventData has no
    /// used flag and no Use method.
    /// </summary>
    public class BaseEventData
    {
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }

        public PointerEventData()
        {
            eligibleForClick = false;
            pointerId = -1;
            useDragThreshold = true;
        }

        public Camera pressEventCamera
        {
            get { return CameraOf(pointerPressRaycast); }
        }

        public bool IsPointerMoving()
        {
            return delta.sqrMagnitude > 0.0f;
        }

        private static Camera CameraOf(RaycastResult result)
        {
            return result.module != null ? result.module.eventCamera : null;
        }
    }
}
