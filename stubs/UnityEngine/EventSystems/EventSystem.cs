// Stand-in for Unity's UnityEngine.EventSystems.EventSystem, with a touch driver for tests and drivers (headless engine for .NET; not Unity's code).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps each enabled event system in a static list whose first entry is current, selects
    /// objects by sending deselect and select events, and gathers and sorts raycast hits. Unlike
    /// Unity, no input module is ticked or processed here.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [SerializeField]
        private int m_DragThreshold = 10;

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData());
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            bool anyModule = false;
            foreach (BaseRaycaster module in BaseRaycaster.s_Raycasters.ToArray())
            {
                if (module != null && module.IsActive())
                {
                    anyModule = true;
                    module.Raycast(eventData, raycastResults);
                }
            }
            if (!anyModule)
            {
                // A scene built without raycaster components: every root canvas is hit as if it had one.
                foreach (Canvas canvas in FindObjectsOfType<Canvas>())
                {
                    if (canvas.isActiveAndEnabled && canvas.isRootCanvas)
                    {
                        GraphicRaycaster.RaycastCanvas(canvas, null, eventData, raycastResults);
                    }
                }
            }
            raycastResults.Sort(CompareResults);
        }

        private static int CompareResults(RaycastResult a, RaycastResult b)
        {
            if (a.module != b.module && a.module != null && b.module != null)
            {
                Camera ca = a.module.eventCamera;
                Camera cb = b.module.eventCamera;
                if (ca != null && cb != null && ca.depth != cb.depth)
                {
                    return cb.depth.CompareTo(ca.depth);
                }
                if (a.module.sortOrderPriority != b.module.sortOrderPriority)
                {
                    return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                }
                if (a.module.renderOrderPriority != b.module.renderOrderPriority)
                {
                    return b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
                }
            }
            if (a.sortingLayer != b.sortingLayer)
            {
                return b.sortingLayer.CompareTo(a.sortingLayer);
            }
            if (a.sortingOrder != b.sortingOrder)
            {
                return b.sortingOrder.CompareTo(a.sortingOrder);
            }
            if (a.depth != b.depth)
            {
                return b.depth.CompareTo(a.depth);
            }
            if (a.distance != b.distance)
            {
                return a.distance.CompareTo(b.distance);
            }
            return a.index.CompareTo(b.index);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        /// <summary>
        /// In Unity the active input module sends updateSelected while it processes input. Here
        /// Update sends updateSelected to the selected object itself each frame, then plays queued
        /// touches through PointerDriver.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            if (m_CurrentSelected != null)
            {
                ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(), ExecuteEvents.updateSelectedHandler);
            }
            PointerDriver.Tick(this);
        }

        // Driver API (not Unity's): queue touches that the current EventSystem plays, one step per frame, as a finger would.
        public static bool HasPendingPointerInput
        {
            get { return PointerDriver.Busy; }
        }

        public static void SendPointerDown(GameObject target, Vector2 position)
        {
            PointerDriver.Enqueue(PointerDriver.Kind.Down, target, position);
        }

        public static void SendPointerMove(Vector2 position, GameObject over = null)
        {
            PointerDriver.Enqueue(PointerDriver.Kind.Move, over, position);
        }

        public static void SendPointerUp(GameObject target, Vector2 position)
        {
            PointerDriver.Enqueue(PointerDriver.Kind.Up, target, position);
        }

        public static void SendPointerClick(GameObject target)
        {
            Vector2 position = ScreenPositionOf(target);
            SendPointerDown(target, position);
            SendPointerUp(target, position);
        }

        public static void SendDrag(GameObject target, Vector2 from, Vector2 to, int steps)
        {
            SendPointerDown(target, from);
            steps = Mathf.Max(1, steps);
            for (int i = 1; i <= steps; i++)
            {
                SendPointerMove(Vector2.Lerp(from, to, (float)i / steps));
            }
            PointerDriver.Enqueue(PointerDriver.Kind.Up, null, to);
        }

        public static Vector2 ScreenPositionOf(GameObject target)
        {
            if (target == null)
            {
                return Vector2.zero;
            }
            RectTransform rt = target.transform as RectTransform;
            Canvas canvas = target.GetComponentInParent<Canvas>();
            Camera cam = canvas != null ? GraphicRaycaster.CameraOf(canvas) : Camera.main;
            Vector3 world = rt != null ? rt.TransformPoint(rt.rect.center) : target.transform.position;
            return RectTransformUtility.WorldToScreenPoint(cam, world);
        }
    }
}
