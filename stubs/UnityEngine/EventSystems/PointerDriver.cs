// Stand-in for the touch part of Unity's input module: plays queued touches through ExecuteEvents (headless engine for .NET; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    internal static class PointerDriver
    {
        internal enum Kind
        {
            Down,
            Move,
            Up
        }

        private struct Step
        {
            public Kind kind;
            public GameObject target;
            public Vector2 position;
        }

        private const float k_DoubleClickTime = 0.3f;

        private static readonly Queue<Step> s_Steps = new Queue<Step>();
        private static readonly List<RaycastResult> s_Results = new List<RaycastResult>();
        private static bool s_Released;
        private static GameObject s_LastPress;
        private static float s_LastClickTime = -1f;
        private static int s_LastClickCount;
        private static int s_SeenFrame;

        internal static PointerEventData Pointer { get; private set; }

        internal static bool Busy
        {
            get { return s_Steps.Count > 0; }
        }

        // Forget queued touches, the held finger and the click history.
        internal static void ResetState()
        {
            s_SeenFrame = 0;
            s_Steps.Clear();
            s_Released = false;
            s_LastPress = null;
            s_LastClickTime = -1f;
            s_LastClickCount = 0;
            Pointer = null;
        }

        // A frame count that went back means the engine was reset since the last touch.
        private static void CheckReset()
        {
            if (Time.frameCount < s_SeenFrame)
            {
                ResetState();
            }
            s_SeenFrame = Time.frameCount;
        }

        internal static void Enqueue(Kind kind, GameObject target, Vector2 position)
        {
            CheckReset();
            // Unity never creates an EventSystem by itself; here queuing a touch while none exists
            // makes one, kept across scene loads, so the queued steps have a system to play
            // through.
            if (EventSystem.current == null)
            {
                GameObject go = new GameObject("EventSystem");
                go.AddComponent<EventSystem>();
                Object.DontDestroyOnLoad(go);
            }
            s_Steps.Enqueue(new Step { kind = kind, target = target, position = position });
        }

        internal static void Tick(EventSystem system)
        {
            CheckReset();
            if (s_Released)
            {
                s_Released = false;
                SetTouch(Vector2.zero, Vector2.zero, null);
            }
            if (s_Steps.Count == 0)
            {
                if (Pointer != null)
                {
                    Pointer.delta = Vector2.zero;
                    SetTouch(Pointer.position, Vector2.zero, TouchPhase.Stationary);
                }
                return;
            }
            // Each Tick plays at most one queued step, so a press, its moves and its release land
            // on separate frames, whereas Unity's module reads whatever touches the device reports
            // in that frame.
            Step step = s_Steps.Dequeue();
            switch (step.kind)
            {
                case Kind.Down:
                    Press(system, step.target, step.position);
                    break;
                case Kind.Move:
                    if (Pointer != null)
                    {
                        Move(step.position, step.target);
                        SetTouch(step.position, Pointer.delta, TouchPhase.Moved);
                    }
                    break;
                case Kind.Up:
                    Release(step.target, step.position);
                    break;
            }
        }

        // The finger as Unity's Input shows it: one touch, and the mouse button 0 it simulates.
        private static void SetTouch(Vector2 position, Vector2 delta, TouchPhase? phase)
        {
            if (phase == null)
            {
                Input.touches = new Touch[0];
                return;
            }
            Input.touches = new[]
            {
                new Touch { position = position, deltaPosition = delta, phase = phase.Value }
            };
            Input.mousePosition = new Vector3(position.x, position.y, 0f);
            if (phase == TouchPhase.Began || phase == TouchPhase.Ended)
            {
                Input.SetKey(KeyCode.Mouse0, phase == TouchPhase.Began);
            }
        }

        private static RaycastResult HitOn(GameObject target, Vector2 position)
        {
            s_Results.Clear();
            PointerEventData probe = new PointerEventData { position = position };
            if (EventSystem.current != null)
            {
                EventSystem.current.RaycastAll(probe, s_Results);
            }
            foreach (RaycastResult r in s_Results)
            {
                if (target == null || r.gameObject == target)
                {
                    return r;
                }
            }
            // When no raycast hit matches, the named target is used anyway, with the raycaster
            // found in its parents; Unity's module sends pointer events only to what the raycast
            // found.
            RaycastResult result = new RaycastResult();
            if (target != null)
            {
                result.gameObject = target;
                result.module = target.GetComponentInParent<BaseRaycaster>();
            }
            return result;
        }

        private static void Press(EventSystem system, GameObject target, Vector2 position)
        {
            // Unity tracks each finger separately by its id; here there is one pointer, so a press
            // while a finger is still held first releases that finger and clears the touch.
            if (Pointer != null)
            {
                Release(null, Pointer.position);
                SetTouch(Vector2.zero, Vector2.zero, null);
            }
            PointerEventData e = new PointerEventData();
            e.pointerId = 0;
            e.position = position;
            e.pressPosition = position;
            e.eligibleForClick = true;
            e.useDragThreshold = true;
            RaycastResult hit = HitOn(target, position);
            // Unity also fills pointerCurrentRaycast on every event and rawPointerPress on press;
            // neither is set here.
            e.pointerPressRaycast = hit;
            Pointer = e;
            SetTouch(position, Vector2.zero, TouchPhase.Began);

            GameObject over = hit.gameObject;
            EnterExit(e, over);
            GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(over);
            if (selectHandler != system.currentSelectedGameObject)
            {
                system.SetSelectedGameObject(null, e);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            }
            float now = Time.unscaledTime;
            if (pressed != null && pressed == s_LastPress && now - s_LastClickTime < k_DoubleClickTime)
            {
                e.clickCount = s_LastClickCount + 1;
            }
            else
            {
                e.clickCount = 1;
            }
            e.clickTime = now;
            e.pointerPress = pressed;
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (e.pointerDrag != null)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.initializePotentialDrag);
            }
        }

        private static void Move(Vector2 position, GameObject over)
        {
            PointerEventData e = Pointer;
            e.delta = position - e.position;
            e.position = position;
            RaycastResult hit = HitOn(over, position);
            EnterExit(e, hit.gameObject);
            if (e.pointerDrag == null || !e.IsPointerMoving())
            {
                return;
            }
            if (!e.dragging)
            {
                float threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
                if (!e.useDragThreshold || (e.pressPosition - e.position).sqrMagnitude >= threshold * threshold)
                {
                    ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                    e.dragging = true;
                }
            }
            if (e.dragging)
            {
                if (e.pointerPress != e.pointerDrag)
                {
                    ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                    e.eligibleForClick = false;
                    e.pointerPress = null;
                }
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
            }
        }

        private static void Release(GameObject target, Vector2 position)
        {
            PointerEventData e = Pointer;
            if (e == null)
            {
                return;
            }
            if (position != e.position)
            {
                Move(position, target);
            }
            else
            {
                e.delta = Vector2.zero;
            }
            SetTouch(position, e.delta, TouchPhase.Ended);
            s_Released = true;
            RaycastResult hit = HitOn(target, position);
            GameObject over = hit.gameObject;

            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (e.pointerPress != null && e.pointerPress == clickHandler && e.eligibleForClick)
            {
                s_LastPress = e.pointerPress;
                s_LastClickTime = e.clickTime;
                s_LastClickCount = e.clickCount;
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            }
            else if (e.pointerDrag != null && e.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.dropHandler);
            }
            e.eligibleForClick = false;
            e.pointerPress = null;
            if (e.pointerDrag != null && e.dragging)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            }
            e.dragging = false;
            e.pointerDrag = null;
            EnterExit(e, null);
            Pointer = null;
        }

        private static void EnterExit(PointerEventData e, GameObject newEnter)
        {
            if (newEnter == null || e.pointerEnter == null)
            {
                foreach (GameObject h in e.hovered.ToArray())
                {
                    ExecuteEvents.Execute(h, e, ExecuteEvents.pointerExitHandler);
                }
                e.hovered.Clear();
                if (newEnter == null)
                {
                    e.pointerEnter = null;
                    return;
                }
            }
            if (e.pointerEnter == newEnter)
            {
                return;
            }
            Transform common = null;
            for (Transform a = e.pointerEnter != null ? e.pointerEnter.transform : null; a != null && common == null; a = a.parent)
            {
                for (Transform b = newEnter.transform; b != null; b = b.parent)
                {
                    if (a == b)
                    {
                        common = a;
                        break;
                    }
                }
            }
            if (e.pointerEnter != null)
            {
                for (Transform t = e.pointerEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerExitHandler);
                    e.hovered.Remove(t.gameObject);
                }
            }
            e.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
                e.hovered.Add(t.gameObject);
            }
        }
    }
}
