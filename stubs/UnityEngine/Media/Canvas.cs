// Stand-in for Unity's UnityEngine.Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility (headless engine for .NET; not Unity's code).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode;
        private Camera m_WorldCamera;
        private float m_ScaleFactor = 1f;

        public Canvas()
        {
            EngineLoop.Post(() =>
            {
                if (this != null)
                {
                    UpdateRootRect();
                }
            });
        }

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set
            {
                m_RenderMode = value;
                UpdateRootRect();
            }
        }

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set
            {
                m_WorldCamera = value;
                UpdateRootRect();
            }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set
            {
                m_ScaleFactor = value;
                UpdateRootRect();
            }
        }

        public float planeDistance { get; set; } = 100f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        /// <summary>
        /// sortingLayerID and sortingLayerName are stored separately here, so setting one leaves
        /// the other unchanged; in Unity both name the same layer and setting either updates the
        /// other.
        /// </summary>
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public bool isRootCanvas
        {
            get { return ParentCanvas == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Canvas p = ParentCanvas; p != null; p = p.ParentCanvas)
                {
                    c = p;
                }
                return c;
            }
        }

        internal Canvas ParentCanvas
        {
            get
            {
                Transform parent = transform.parent;
                return parent != null ? parent.GetComponentInParent<Canvas>() : null;
            }
        }

        // Drives a root screen-space canvas's RectTransform to cover the screen, as Unity's native canvas does.
        internal void UpdateRootRect()
        {
            RectTransform rt = gameObject != null ? transform as RectTransform : null;
            if (rt == null || !isRootCanvas || renderMode == RenderMode.WorldSpace)
            {
                return;
            }
            Camera cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            Rect pixels = cam != null ? cam.pixelRect : new Rect(0f, 0f, Screen.width, Screen.height);
            float scale = scaleFactor > 0f ? scaleFactor : 1f;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(pixels.width / scale, pixels.height / scale);
            if (cam == null)
            {
                rt.localScale = new Vector3(scale, scale, scale);
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(pixels.x + pixels.width * 0.5f, pixels.y + pixels.height * 0.5f, 0f);
                return;
            }
            float halfHeight = cam.orthographic ? cam.orthographicSize : Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * planeDistance;
            float unitsPerPixel = pixels.height > 0f ? halfHeight * 2f / pixels.height : 1f;
            rt.localScale = Vector3.one * (unitsPerPixel * scale);
            rt.rotation = cam.transform.rotation;
            rt.position = cam.transform.position + cam.transform.forward * planeDistance;
        }

        internal int EffectiveSortingOrder
        {
            get
            {
                Canvas parent = ParentCanvas;
                return parent == null || overrideSorting ? sortingOrder : parent.EffectiveSortingOrder;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            Vector3 p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }

        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null)
            {
                return cam.ScreenPointToRay(screenPos);
            }
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denominator = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denominator) < 1e-6f)
            {
                return false;
            }
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / denominator;
            if (distance < 0f)
            {
                return false;
            }
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return rect != null && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }
}
