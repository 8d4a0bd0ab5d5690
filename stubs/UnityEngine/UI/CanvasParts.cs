// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster, CanvasScaler, Mask, ContentSizeFitter (headless engine for .NET; not Unity's code).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        private Canvas canvas
        {
            get { return (Canvas)gameObject.FindComponent(typeof(Canvas)); }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                return c != null ? CameraOf(c) : null;
            }
        }

        public override int sortOrderPriority
        {
            get
            {
                Canvas c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.EffectiveSortingOrder : base.sortOrderPriority;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c != null && c.isActiveAndEnabled)
            {
                RaycastCanvas(c, this, eventData, resultAppendList);
            }
        }

        internal static Camera CameraOf(Canvas canvas)
        {
            Canvas root = canvas.rootCanvas;
            if (root.renderMode == RenderMode.ScreenSpaceOverlay || (root.renderMode == RenderMode.ScreenSpaceCamera && root.worldCamera == null))
            {
                return null;
            }
            return root.worldCamera != null ? root.worldCamera : Camera.main;
        }

        internal static void RaycastCanvas(Canvas canvas, BaseRaycaster module, PointerEventData eventData, List<RaycastResult> results)
        {
            canvas.UpdateRootRect();
            Camera cam = CameraOf(canvas);
            int depth = 0;
            Visit(canvas.transform, canvas, canvas, module, cam, eventData.position, results, ref depth);
        }

        private static void Visit(Transform t, Canvas owner, Canvas current, BaseRaycaster module, Camera cam, Vector2 position,
            List<RaycastResult> results, ref int depth)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            Canvas nested = (Canvas)t.gameObject.FindComponent(typeof(Canvas));
            if (nested != null && nested != owner && nested.enabled)
            {
                GraphicRaycaster own = (GraphicRaycaster)t.gameObject.FindComponent(typeof(GraphicRaycaster));
                if (module != null && own != null && own != module && own.isActiveAndEnabled)
                {
                    return;
                }
                current = nested;
            }
            foreach (Graphic g in t.GetComponents<Graphic>())
            {
                depth++;
                if (!g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null
                    || !RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, position, cam) || !g.Raycast(position, cam))
                {
                    continue;
                }
                float distance = 0f;
                Vector3 worldPosition = g.transform.position;
                Vector3 forward = cam != null ? cam.transform.forward : Vector3.forward;
                if (cam != null)
                {
                    Ray ray = cam.ScreenPointToRay(position);
                    float along = Vector3.Dot(forward, ray.direction);
                    distance = along != 0f ? Vector3.Dot(forward, g.transform.position - ray.origin) / along : 0f;
                    if (distance < 0f)
                    {
                        continue;
                    }
                    worldPosition = ray.GetPoint(distance);
                }
                results.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = module,
                    distance = distance,
                    index = results.Count,
                    depth = depth,
                    sortingLayer = current.sortingLayerID,
                    sortingOrder = current.EffectiveSortingOrder
                });
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Visit(t.GetChild(i), owner, current, module, cam, position, results, ref depth);
            }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;

        protected virtual void Update()
        {
            Handle();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        protected virtual void Handle()
        {
            Canvas canvas = (Canvas)gameObject.FindComponent(typeof(Canvas));
            // A world-space canvas is left untouched here, whereas Unity's CanvasScaler sets its
            // scale factor from dynamicPixelsPerUnit.
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            float scale = scaleFactor;
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize && referenceResolution.x > 0f && referenceResolution.y > 0f)
            {
                float w = Screen.width / referenceResolution.x;
                float h = Screen.height / referenceResolution.y;
                switch (screenMatchMode)
                {
                    case ScreenMatchMode.Expand:
                        scale = Mathf.Min(w, h);
                        break;
                    case ScreenMatchMode.Shrink:
                        scale = Mathf.Max(w, h);
                        break;
                    default:
                        scale = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchWidthOrHeight));
                        break;
                }
            }
            else if (uiScaleMode == ScaleMode.ConstantPhysicalSize)
            {
                // Unity's CanvasScaler divides the DPI by a target that depends on its physical
                // unit (72 for its default, points) and uses a fallback DPI when Screen.dpi is 0;
                // this stub always divides by 96, so a zero Screen.dpi gives a scale of 0.
                scale = Screen.dpi / 96f;
            }
            canvas.referencePixelsPerUnit = referencePixelsPerUnit;
            canvas.scaleFactor = scale;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Unity's enum also has MinSize between these two, so PreferredSize is 2 there but 1 here;
        /// only the horizontal axis is fitted, while Unity's ContentSizeFitter also has
        /// verticalFit.
        /// </summary>
        public enum FitMode
        {
            Unconstrained,
            PreferredSize
        }

        [SerializeField]
        private FitMode m_HorizontalFit;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set
            {
                m_HorizontalFit = value;
                Fit();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Fit();
        }

        protected virtual void LateUpdate()
        {
            Fit();
        }

        internal void Fit()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || !isActiveAndEnabled)
            {
                return;
            }
            FitAxis(rt, RectTransform.Axis.Horizontal, m_HorizontalFit);
        }

        private void FitAxis(RectTransform rt, RectTransform.Axis axis, FitMode fit)
        {
            if (fit == FitMode.Unconstrained)
            {
                return;
            }
            float size = 0f;
            if (fit == FitMode.PreferredSize)
            {
                foreach (ILayoutElement e in GetComponents<ILayoutElement>())
                {
                    Behaviour b = e as Behaviour;
                    if (b == null || b.isActiveAndEnabled)
                    {
                        // Takes the largest preferred value over all enabled layout elements,
                        // ignoring layoutPriority, whereas Unity's LayoutUtility uses only the
                        // elements with the highest priority.
                        size = Mathf.Max(size, axis == RectTransform.Axis.Horizontal ? e.preferredWidth : e.preferredHeight);
                    }
                }
            }
            rt.SetSizeWithCurrentAnchors(axis, size);
        }
    }
}
