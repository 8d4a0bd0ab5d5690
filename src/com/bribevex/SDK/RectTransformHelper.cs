/*
 * Extension helpers for uGUI RectTransforms cover several jobs: computing rect centres in another
 * rect's local space, reading and changing the effective canvas sorting layer and order, stacking
 * children vertically or horizontally, tinting whole subtrees, and anchoring one rect beside
 * another. Conversions between rects always go world position → screen point (through the given
 * camera) → parent local point (through UIModel's UI2DCamera), so that camera must exist.
 * AutoAlignInsideOfCanvas builds on GetCentrePointInRectangle, GetRectOffset, AnchorTo and
 * MoveInsideToArea in that order. SetElementMask passes a mask's world bounds to particle
 * materials so a shader can clip them.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public static class RectTransformHelper
    {
        /// <summary>
        /// Copies only the layout fields of the source onto a fresh object; children, other
        /// components and the parent are not copied, and a null source yields null.
        /// </summary>
        public static RectTransform Clone(this RectTransform rectTransform)
        {
            if (null == rectTransform)
            {
                return null;
            }

            // The new GameObject starts with no parent, so its anchors stay relative to nothing
            // until the caller reparents it.
            var newRectTransform = new GameObject(rectTransform.name).AddComponent<RectTransform>();
            if (null == newRectTransform)
            {
                return null;
            }
            newRectTransform.anchoredPosition3D = rectTransform.anchoredPosition3D;
            newRectTransform.anchorMax = rectTransform.anchorMax;
            newRectTransform.anchorMin = rectTransform.anchorMin;
            newRectTransform.offsetMax = rectTransform.offsetMax;
            newRectTransform.offsetMin = rectTransform.offsetMin;
            newRectTransform.pivot = rectTransform.pivot;
            newRectTransform.sizeDelta = rectTransform.sizeDelta;
            newRectTransform.anchorMax = rectTransform.anchorMax;
            return newRectTransform;
        }
        /// <summary>
        /// 获取ugui的第一个元素的中心点
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <returns></returns>
        public static Vector2 GetCentrePoint(this RectTransform rectTransform)
        {
            // anchoredPosition is where the pivot sits, so the centre is that point plus sizeDelta
            // times (0.5 - pivot). For example, anchoredPosition (100, 50), sizeDelta (200, 80)
            // and pivot (0, 1) give (100 + 100, 50 - 40) = (200, 10). This is the true centre only
            // when anchorMin equals anchorMax, since only then does sizeDelta equal the rect size.
            return new Vector2(rectTransform.anchoredPosition.x
                + rectTransform.sizeDelta.x * (0.5f - rectTransform.pivot.x),
                rectTransform.anchoredPosition.y
                + rectTransform.sizeDelta.y * (0.5f - rectTransform.pivot.y));
        }

        public static Vector2 GetCentrePointInRectangle(this RectTransform parentRectTransform, RectTransform childRectTransform, Camera childCamera)
        {
            // Maps the child's pivot into the parent's local space, then adds the pivot-to-centre
            // offset (GetCentrePoint minus anchoredPosition, which is sizeDelta * (0.5 - pivot)),
            // giving the child's centre in parent coordinates.
            return parentRectTransform.GetPointInRectangle(childRectTransform.position, childCamera) + childRectTransform.GetCentrePoint() - childRectTransform.anchoredPosition;
        }

        public static Vector2 GetPointInRectangle(this RectTransform parentRectTransform, Vector3 childWorldPosition, Camera childCamera)
        {
            // childCamera projects the world point to the screen, and the UI camera maps it back
            // into the parent rect, so the two cameras may differ (for example, a 3D scene camera
            // and the UI camera).
            var screenPoint = childCamera.WorldToScreenPoint(childWorldPosition);
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, screenPoint, Singleton<UIModel>.Instance.UI2DCamera, out localPoint);
            return localPoint;
        }

        public static SortingLayerType GetSortingLayerType(this RectTransform rectTransform)
        {
            // GetComponentInParent also checks this object itself, so a rect that carries its own
            // Canvas resolves to that canvas.
            var canvas = rectTransform.transform.GetComponentInParent<Canvas>();
            if (null == canvas)
            {
                LogManager.LogError("Is not a ui because don't has a parent with canvas ", rectTransform.name);
                return SortingLayerType.Default;
            }

            // A nested canvas without overrideSorting draws with its root canvas's settings, so
            // only a root or an overriding canvas reports its own layer.
            if (canvas.isRootCanvas || canvas.overrideSorting)
            {
                // The layer name is converted through ToEnum with SortingLayerType.Default passed
                // as the fallback, the same value the error paths return.
                return canvas.sortingLayerName.ToEnum(SortingLayerType.Default);
            }

            if (null == canvas.rootCanvas)
            {
                LogManager.LogError("Invalid root canvas");
                return SortingLayerType.Default;
            }
            return canvas.rootCanvas.sortingLayerName.ToEnum(SortingLayerType.Default);
        }

        public static int GetOrderInLayer(this RectTransform rectTransform)
        {
            // Uses the same canvas resolution as GetSortingLayerType, but reads sortingOrder and
            // returns 0 on the failure paths.
            var canvas = rectTransform.transform.GetComponentInParent<Canvas>();
            if (null == canvas)
            {
                LogManager.LogError("Is not a ui because don't has a parent with canvas ", rectTransform.name);
                return 0;
            }

            if (canvas.isRootCanvas || canvas.overrideSorting)
            {
                return canvas.sortingOrder;
            }

            if (null == canvas.rootCanvas)
            {
                LogManager.LogError("Invalid root canvas");
                return 0;
            }
            return canvas.rootCanvas.sortingOrder;
        }

        public static void SetSortingLayerType(this RectTransform rectTransform, SortingLayerType sortingLayerType)
        {
            // Compares against the effective layer (own or inherited from the root canvas), so
            // nothing is added when the rect already draws on the requested layer.
            if (null == rectTransform || sortingLayerType == rectTransform.GetSortingLayerType())
            {
                return;
            }

            rectTransform.gameObject.TouchComponent<SortingLayerComponent>().SetSortingLayer(true, sortingLayerType);
        }

        public static void SetOrderInLayer(this RectTransform rectTransform, int orderInLayer)
        {
            if (null == rectTransform || orderInLayer == rectTransform.GetOrderInLayer())
            {
                return;
            }

            // Keeps the current effective layer and changes only the order, since SetSortingLayer
            // takes both together.
            rectTransform.gameObject.TouchComponent<SortingLayerComponent>().SetSortingLayer(true, rectTransform.GetSortingLayerType(), orderInLayer);
        }
        /// <summary>
        /// 特效需要在某个界面的所有展示项之下，建筑之上可以使用该接口
        /// UI  
        /// 　1 HUD 
        /// 　2（自我可控制） 
        /// 　3 Model顶部
        /// </summary>
        /// <param name="rectTransform"></param>
        public static void TopOfModelOnUI(this RectTransform rectTransform)
        {
            if (null == rectTransform)
            {
                return;
            }
            // Order 2 is passed within the rect's current effective layer; the layer itself is
            // left unchanged.
            rectTransform.gameObject.TouchComponent<SortingLayerComponent>().SetSortingLayer(true, rectTransform.GetSortingLayerType(), 2);
        }
        /// <summary>
        /// 全屏幕
        /// </summary>
        /// <param name="rectTransform"></param>
        public static void FullScreenAsParent(this RectTransform rectTransform)
        {
            if (null == rectTransform)
            {
                return;
            }
            // Each edge call leaves a zero-sized rect with zero inset on that edge, so
            // anchoredPosition and sizeDelta both end at zero. Setting the anchors to 0..1
            // afterwards keeps those zeros, and the rect then covers its parent exactly.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
        }

        public static void SetHight(this RectTransform self, float hight, float topPadding = 0, float bottomPadding = 0)
        {
            // Only the height changes. For example, hight 100 with paddings 10 and 20 gives
            // sizeDelta.y = 130, and the width stays as it was.
            self.sizeDelta = new Vector2(self.sizeDelta.x, hight + topPadding + bottomPadding);
        }

        /// <summary>
        /// Lays the children out in sibling order, one under (or above) another, then resizes the
        /// parent to fit them. Every child that gets placed must have a RectTransform.
        /// </summary>
        public static void SortChildrenPositionVertically(this RectTransform parentRectTransform, bool fromTopToBottom = true, float verticalExtraDistance = 0, float horizontalAbsDistance = 0, float topPadding = 0, float bottomPadding = 0, bool isCheckActive = true)
        {
            var childCount = parentRectTransform.transform.childCount;
            float preHeight = 0.0f;
            RectTransform previousRectTransform = null;
            // The padding is counted once in the total, whatever the number of children; an empty
            // or fully inactive parent ends up exactly topPadding + bottomPadding tall.
            float totalHeight = topPadding + bottomPadding;
            for (int index = 0; index < childCount; ++index)
            {
                var child = parentRectTransform.GetChild(index);
                if (null == child)
                {
                    continue;
                }

                if (isCheckActive && !child.gameObject.activeSelf)
                {
                    continue;
                }

                var scroilRect = child.GetComponent<ScrollRect>();
                var rect = child.GetComponent<RectTransform>();
                var text = child.GetComponent<Text>();
                // Height source, in order of priority: the ScrollRect content height, then a
                // non-zero Text preferredHeight, then the rect height. A Text whose preferred
                // height is 0 falls back to its rect.
                float currentheight = scroilRect != null ? scroilRect.content.rect.height : (text != null && text.preferredHeight != 0 ? text.preferredHeight : rect.rect.height);

                if (null == previousRectTransform)
                {
                    // The first placed child is set absolutely at x = horizontalAbsDistance, with
                    // y shifted by topPadding downward (or upward when fromTopToBottom is false).
                    rect.anchoredPosition = new Vector2(horizontalAbsDistance, (fromTopToBottom ? -1 : 1) * topPadding);
                    totalHeight += currentheight;
                }
                else
                {
                    // x is added again for each child, so a non-zero horizontalAbsDistance
                    // produces a staircase rather than a column.
                    float tmpx = previousRectTransform.anchoredPosition.x + horizontalAbsDistance;
                    float tmpy = previousRectTransform.anchoredPosition.y + (fromTopToBottom ? -1 : 1) * (preHeight + verticalExtraDistance);
                    rect.anchoredPosition = new Vector3(tmpx, tmpy);
                    totalHeight += currentheight + verticalExtraDistance;
                }
                preHeight = currentheight;
                previousRectTransform = rect;
            }
            // For example, paddings 10 and 5, child heights 30 and 40 and an extra spacing of 4
            // place the children at y = -10 and -10 - (30 + 4) = -44, and the parent height
            // becomes 15 + 30 + 40 + 4 = 89.
            parentRectTransform.sizeDelta = new Vector2(parentRectTransform.sizeDelta.x, totalHeight);
        }

        /// <summary>
        /// Not an extension method, and childlist must be non-null because Count is read straight
        /// away. Placement follows the same rules as SortChildrenPositionVertically, except the
        /// points noted below, and the parent is not resized.
        /// </summary>
        public static void SortChildrenListPositionVertically(bool fromTopToBottom = true, List<Transform> childlist = null, float verticalExtraDistance = 0, float horizontalAbsDistance = 0, float topPadding = 0, float bottomPadding = 0)
        {
            var childCount = childlist.Count;
            float preHeight = 0.0f;
            RectTransform previousRectTransform = null;
            float totalHeight = topPadding + bottomPadding;
            int i = 0;
            // Walks the list from the last element to the first, so the last item is placed first.
            // Inactive items are always skipped here.
            for (int index = childCount - 1; index >= 0; --index)
            {
                var child = childlist[index];
                if (null == child)
                {
                    continue;
                }

                if (!child.gameObject.activeSelf)
                {
                    continue;
                }

                var scroilRect = child.GetComponent<ScrollRect>();
                var rect = child.GetComponent<RectTransform>();
                var text = child.GetComponent<Text>();
                float currentheight = scroilRect != null ? scroilRect.content.rect.height : (text != null && text.preferredHeight != 0 ? text.preferredHeight : rect.rect.height);
                var anpos = rect.anchoredPosition;
                if (null == previousRectTransform)
                {
                    // Unlike the parent-based version, the first item is offset from its own
                    // current anchoredPosition rather than being set to an absolute position.
                    rect.anchoredPosition = new Vector2(anpos.x + horizontalAbsDistance, anpos.y + (fromTopToBottom ? -1 : 1) * topPadding);
                    totalHeight += currentheight;
                }
                else
                {
                    float tmpx = previousRectTransform.anchoredPosition.x + horizontalAbsDistance;
                    float tmpy = previousRectTransform.anchoredPosition.y + (fromTopToBottom ? -1 : 1) * (preHeight + verticalExtraDistance);
                    rect.anchoredPosition = new Vector3(tmpx, tmpy);
                    totalHeight += currentheight + verticalExtraDistance;
                }
                preHeight = currentheight;
                previousRectTransform = rect;
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical layout, with no padding. Inactive children are
        /// always skipped, and the parent's width is replaced while its height is kept.
        /// </summary>
        public static void SortChildrenPositionHorizontally(this RectTransform parentRectTransform, bool fromLeftToRight = true, float horizontalExtraDistance = 0, float verticalAbsDistance = 0)
        {
            var childCount = parentRectTransform.transform.childCount;
            float previousChildWidth = 0.0f;
            RectTransform previousRectTransform = null;
            float totalWidth = 0;
            for (int index = 0; index < childCount; ++index)
            {
                var child = parentRectTransform.transform.GetChild(index);
                if (null == child)
                {
                    continue;
                }

                if (!child.gameObject.activeSelf)
                {
                    continue;
                }

                var scroilRect = child.GetComponent<ScrollRect>();
                var rect = child.GetComponent<RectTransform>();
                var text = child.GetComponent<Text>();
                // Width source, in order of priority: the ScrollRect content width, then a
                // non-zero Text preferredWidth, then the rect width.
                float currentWidth = scroilRect != null ? scroilRect.content.rect.width : (text != null && text.preferredWidth != 0 ? text.preferredWidth : rect.rect.width);

                if (null == previousRectTransform)
                {
                    // The first placed child goes to the origin, so verticalAbsDistance applies
                    // only from the second child on, cumulatively.
                    rect.anchoredPosition = Vector3.zero;
                    totalWidth += currentWidth;
                }
                else
                {
                    float tmpx = previousRectTransform.anchoredPosition.x + (fromLeftToRight ? 1 : -1) * (previousChildWidth + horizontalExtraDistance);
                    float tmpy = previousRectTransform.anchoredPosition.y + verticalAbsDistance;
                    rect.anchoredPosition = new Vector3(tmpx, tmpy);
                    totalWidth += currentWidth + horizontalExtraDistance;
                }
                previousChildWidth = currentWidth;
                previousRectTransform = rect;
            }
            // For example, widths 50, 60 and 70 with spacing 5 place the children at x = 0, 55 and
            // 120, and the parent width becomes 50 + 60 + 70 + 2 * 5 = 190.
            parentRectTransform.sizeDelta = new Vector2(totalWidth, parentRectTransform.sizeDelta.y);
        }

        public static void MakeGrey(this RectTransform rectTransform, bool isGrey)
        {
            if (null == rectTransform)
            {
                return;
            }

            // Includes the root and inactive descendants, because includeInactive is true.
            var images = rectTransform.GetComponentsInChildren<Transform>(true);
            foreach (var image in images)
            {
                // An object with an Image is greyed as an image only, and its Text (if any) is
                // skipped; only objects without an Image have their Text greyed.
                Image tmpImage = image.GetComponent<Image>();
                if (tmpImage != null)
                {
                    ImageHelper.MakeGrey(tmpImage, isGrey);
                }
                else
                {
                    Text text = image.GetComponent<Text>();
                    if (text != null)
                    {
                        text.MakeGrey(isGrey);
                    }
                }
            }
        }

        public static void MakeAlpha(this RectTransform rectTransform, bool isAlpha, float alpha = 0.7f)
        {
            if (null == rectTransform)
            {
                return;
            }

            // Same traversal and Image-over-Text precedence as MakeGrey; alpha defaults to 0.7 and
            // is passed to both helpers.
            var images = rectTransform.GetComponentsInChildren<Transform>(true);
            foreach (var image in images)
            {
                Image tmpImage = image.GetComponent<Image>();
                if (tmpImage != null)
                {
                    ImageHelper.MakeAlpha(tmpImage, isAlpha, alpha);
                }
                else
                {
                    Text text = image.GetComponent<Text>();
                    if (text != null)
                    {
                        text.MakeAlpha(isAlpha, alpha);
                    }
                }
            }
        }

        /// <summary>
        /// <para> 所有图片黑白化 </para>
        /// <para> 凡是拥有Image，即使文字的图片也会黑白化 </para>
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="isBlack"></param>
        /// <param name="power"></param>
        public static void HalfBlack(this RectTransform rectTransform, bool isBlack, float power = 0.3f)
        {
            if (null == rectTransform)
            {
                return;
            }

            // Only Image components are affected, inactive ones included; Text on its own is left
            // alone.
            var images = rectTransform.GetComponentsInChildren<Image>(true);
            foreach (var tmpImage in images)
            {
                ImageHelper.HalfBlack(tmpImage, isBlack, power);
            }
        }

        public static void MakeColorTranslucent(this RectTransform rectTransform, bool isChange)
        {
            // There is no null guard here, so rectTransform must be non-null.
            var images = rectTransform.GetComponentsInChildren<Image>(true);
            foreach (var tmpImage in images)
            {
                // Replaces any existing tint: white at half alpha when isChange is true, plain
                // white otherwise.
                tmpImage.color = isChange ? new Color(1, 1, 1, 0.5f) : Color.white;
            }
        }

        public static void MakeColor(this RectTransform rectTransform, float time = 0, bool isYaHei = false)
        {
            var images = rectTransform.GetComponentsInChildren<Image>(true);
            foreach (var tmpImage in images)
            {
                // Each Image tweens from white to grey when isYaHei is true, or to white
                // otherwise, over time seconds; rectTransform must be non-null.
                TweenBase.DoColor(tmpImage, Color.white, isYaHei ? Color.gray : Color.white, time);
            }
        }

        public static void ChangeCanvas(this RectTransform rectTransform, SortingLayerType sortingLayerType)
        {
            // Finds the canvas registered for the layer; when none is found, it logs the error and
            // leaves the parent as it was.
            var canvas = Singleton<UIModel>.Instance.GetCanvas(sortingLayerType);
            if (null == canvas)
            {
                LogManager.LogError("找不到Canvas", sortingLayerType);
                return;
            }
            rectTransform.transform.SetParentSilent(canvas.transform);
        }

        /// <summary>
        /// Used both by SetAnchor and by GetRectOffset. GetRectOffset treats Center, Middle and
        /// Stretch as a zero offset.
        /// </summary>
        public enum HorizontalAnchorType
        {
            Left,
            Center,
            Right,
            Stretch,
        }

        public enum VerticalAnchorType
        {
            Top,
            Middle,
            Bottom,
            Stretch,
        }

        /// <summary>
        /// Sets anchors and pivot per axis. anchoredPosition and sizeDelta are not adjusted, so the
        /// rect can move on screen. For example, Left with Top gives anchors (0, 1) and pivot (0,
        /// 1), while Stretch spans 0..1 with a centred pivot.
        /// </summary>
        public static void SetAnchor(this RectTransform rectTransform, HorizontalAnchorType horizontalAnchorType, VerticalAnchorType verticalAnchorType)
        {
            Vector2 anchorMin = rectTransform.anchorMin;
            Vector2 anchorMax = rectTransform.anchorMax;
            Vector2 pivot = rectTransform.pivot;
            switch (horizontalAnchorType)
            {
                case HorizontalAnchorType.Left:
                    anchorMin.x = 0;
                    anchorMax.x = 0;
                    pivot.x = 0;
                    break;
                case HorizontalAnchorType.Center:
                    anchorMin.x = 0.5f;
                    anchorMax.x = 0.5f;
                    pivot.x = 0.5f;
                    break;
                case HorizontalAnchorType.Right:
                    anchorMin.x = 1.0f;
                    anchorMax.x = 1.0f;
                    pivot.x = 1.0f;
                    break;
                case HorizontalAnchorType.Stretch:
                    anchorMin.x = 0;
                    anchorMax.x = 1.0f;
                    pivot.x = 0.5f;
                    break;
                default:
                    break;
            }
            switch (verticalAnchorType)
            {
                case VerticalAnchorType.Top:
                    anchorMin.y = 1.0f;
                    anchorMax.y = 1.0f;
                    pivot.y = 1.0f;
                    break;
                case VerticalAnchorType.Middle:
                    anchorMin.y = 0.5f;
                    anchorMax.y = 0.5f;
                    pivot.y = 0.5f;
                    break;
                case VerticalAnchorType.Bottom:
                    anchorMin.y = 0.0f;
                    anchorMax.y = 0.0f;
                    pivot.y = 0.0f;
                    break;
                case VerticalAnchorType.Stretch:
                    anchorMin.y = 0;
                    anchorMax.y = 1.0f;
                    pivot.y = 0.5f;
                    break;
                default:
                    break;
            }
            rectTransform.anchorMin = anchorMin;
            rectTransform.anchorMax = anchorMax;
            rectTransform.pivot = pivot;
        }

        public static void Follow(this RectTransform rectTransform, RectTransform parentRectTransform, Camera camera, Transform followedTransform, Vector2 ignoreOffset)
        {
            // A missing rect or camera does nothing. A missing followed transform or parent,
            // handled next, hides the rect instead.
            if (null == rectTransform || null == camera)
            {
                return;
            }

            if (null == followedTransform || null == parentRectTransform)
            {
                rectTransform.gameObject.SetActiveSilent(false);
                return;
            }

            var position = followedTransform.position;
            // Raises the followed point by the configured head height times the screen scale, so
            // the UI sits above the model's head.
            position.y += ManagerMediator.ConfigManager.ClientGameConfig.ModelHeadHeightOffset * ManagerMediator.ScreenDevice.ScreenScale;
            Vector2 action;
            // The rect is hidden whenever the projection fails, and shown again as soon as it
            // succeeds.
            if (!PositionHelper.WorldToUIPosition(camera, position, parentRectTransform, out action))
            {
                rectTransform.gameObject.SetActiveSilent(false);
                return;
            }
            rectTransform.gameObject.SetActiveSilent(true);

            // Acts as a dead zone: the rect moves only if either axis changes by more than
            // ignoreOffset. For example, with ignoreOffset (2, 2), current (100, 50) and new (101,
            // 53), the y change of 3 exceeds 2, so the rect moves.
            if (((Mathf.Abs(action.x - rectTransform.anchoredPosition3D.x) <= ignoreOffset.x)) && ((Mathf.Abs(action.y - rectTransform.anchoredPosition3D.y) <= ignoreOffset.y)))
            {

            }
            else
            {
                rectTransform.anchoredPosition = action;
            }

        }
        /// <summary>
        /// 根据position自动对其画布
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="canvas"></param>
        public static void AutoAlignInsideOfCanvas(this RectTransform source, RectTransform target, Canvas canvas)
        {
            if (null == target || null == source || null == canvas)
            {
                return;
            }
            //根据target坐标移动source
            var targetPosition = canvas.GetComponent<RectTransform>().GetCentrePointInRectangle(target, canvas.worldCamera);
            HorizontalAnchorType sourceHorizontalAnchorType;
            VerticalAnchorType verticalAnchorType;
            HorizontalAnchorType targetHorizontalAnchorType;

            // Target coordinates are relative to the canvas pivot, so x < 0 means left of centre
            // there. The source then puts its left edge on the target's right edge, which places
            // it on the open side.
            if (targetPosition.x < 0)
            {
                sourceHorizontalAnchorType = HorizontalAnchorType.Left;
                targetHorizontalAnchorType = HorizontalAnchorType.Right;
            }
            else
            {
                sourceHorizontalAnchorType = HorizontalAnchorType.Right;
                targetHorizontalAnchorType = HorizontalAnchorType.Left;
            }

            VerticalAnchorType targetVerticalAnchorType;

            // If the target is at or below the canvas centre, the source's bottom edge meets the
            // target's top edge, putting the source above it; otherwise the source hangs below.
            if (targetPosition.y <= 0)
            {
                verticalAnchorType = VerticalAnchorType.Bottom;
                targetVerticalAnchorType = VerticalAnchorType.Top;
            }
            else
            {
                verticalAnchorType = VerticalAnchorType.Top;
                targetVerticalAnchorType = VerticalAnchorType.Bottom;
            }

            // Positions the source next to the target first, then clamps it so it stays within the
            // canvas.
            source.AnchorTo(sourceHorizontalAnchorType, verticalAnchorType, target, targetHorizontalAnchorType, targetVerticalAnchorType, canvas);
            //移动source使画布内所有元素都在画布中
            source.MoveInsideToArea(canvas);
        }

        /// <summary>
        /// source指定锚点（相对于自己）到target的某个指定锚点上
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sourceHorizontalAnchorType"></param>
        /// <param name="sourceVerticalAnchorType"></param>
        /// <param name="target"></param>
        /// <param name="targetHorizontalAnchorType"></param>
        /// <param name="targetVerticalAnchorType"></param>
        /// <param name="canvas"></param>
        public static void AnchorTo(this RectTransform source, HorizontalAnchorType sourceHorizontalAnchorType, VerticalAnchorType sourceVerticalAnchorType, RectTransform target, HorizontalAnchorType targetHorizontalAnchorType, VerticalAnchorType targetVerticalAnchorType, Canvas canvas)
        {
            // canvas is not checked here, so it must be non-null; its worldCamera is used for the
            // projection.
            if (null == target || null == source)
            {
                return;
            }

            // The target centre is measured in the source parent's space, the same space as
            // source.anchoredPosition.
            var targetPositionInCanvas = source.parent.GetComponent<RectTransform>().GetCentrePointInRectangle(target, canvas.worldCamera);
            // GetRectOffset returns the vector from the named edge to the rect centre. So target
            // centre minus the target offset gives the target's edge point, and adding the source
            // offset gives the source centre.
            var sourceOffset = RectTransformHelper.GetRectOffset(source.rect, sourceHorizontalAnchorType, sourceVerticalAnchorType);
            var targetOffset = RectTransformHelper.GetRectOffset(target.rect, targetHorizontalAnchorType, targetVerticalAnchorType);
            // For example, a target centred at (0, 0) and 100 wide, with a 60-wide source anchored
            // Left to the target's Right, gives x = 0 + 50 + 30 = 80. anchoredPosition is treated
            // as the source centre, which holds for a centred pivot with anchors at the parent's
            // pivot.
            source.anchoredPosition = targetPositionInCanvas - targetOffset + sourceOffset;
        }
        /// <summary>
        /// 移动source使画布内所有元素都在画布中
        /// </summary>
        /// <param name="source"></param>
        /// <param name="canvas"></param>
        public static void MoveInsideToArea(this RectTransform source, Canvas canvas)
        {
            if (null == source || null == canvas)
            {
                return;
            }
            // Canvas bounds are taken as ±half its width and height around its pivot point, and
            // the source is measured by its centre and full rect size.
            var sourcePosition = ((RectTransform)canvas.transform).GetCentrePointInRectangle(source, canvas.worldCamera);
            var sourceWidth = source.rect.width;
            var sourceHeight = source.rect.height;
            var canvasRect = ((RectTransform)canvas.transform).rect;
            var canvasWidth = canvasRect.width;
            var canvasHeight = canvasRect.height;
            var moveDistance = Vector2.zero;
            // For example, with a canvas 1000 wide and a source 200 wide centred at x = 450, the
            // right edge at 550 passes 500, so x shifts by -50. Left is checked before right, so a
            // source wider than the canvas is aligned to the left edge.
            if (sourcePosition.x - sourceWidth * 0.5f < -canvasWidth * 0.5f)//超出左方
            {
                moveDistance.x += sourceWidth * 0.5f - sourcePosition.x - canvasWidth * 0.5f;
            }
            else if (sourcePosition.x + sourceWidth * 0.5f > canvasWidth * 0.5f)//超出右方
            {
                moveDistance.x -= sourcePosition.x + sourceWidth * 0.5f - canvasWidth * 0.5f;
            }
            if (sourcePosition.y - sourceHeight * 0.5f < -canvasHeight * 0.5f)//超出下方
            {
                moveDistance.y += sourceHeight * 0.5f - sourcePosition.y - canvasHeight * 0.5f;
            }
            else if (sourcePosition.y + sourceHeight * 0.5f > canvasHeight * 0.5f)//超出上方
            {
                moveDistance.y -= sourcePosition.y + sourceHeight * 0.5f - canvasHeight * 0.5f;
            }
            // The shift is computed in canvas units and added to anchoredPosition, which is in the
            // source parent's units.
            source.anchoredPosition += moveDistance;
        }
        /// <summary>
        /// 返回距离轴中心(0.5,0.5)偏移，如左上角为(0.5,-0.5),max=对面的偏移，min=本方向的偏移。
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="horizontalAnchorType"></param>
        /// <param name="verticalAnchorType"></param>
        /// <returns></returns>
        public static Vector2 GetRectOffset(Rect rect, HorizontalAnchorType horizontalAnchorType, VerticalAnchorType verticalAnchorType)
        {
            // For example, a 200×100 rect with Left and Top gives (100, -50): from the top-left
            // corner, the centre lies 100 right and 50 down.
            var offset = Vector2.zero;
            switch (horizontalAnchorType)
            {
                case HorizontalAnchorType.Left:
                    offset.x = rect.size.x * 0.5f;
                    break;
                case HorizontalAnchorType.Right:
                    offset.x = -rect.size.x * 0.5f;
                    break;
                case HorizontalAnchorType.Stretch:
                default:
                    break;
            }
            switch (verticalAnchorType)
            {
                case VerticalAnchorType.Top:
                    offset.y = -rect.size.y * 0.5f;
                    break;
                case VerticalAnchorType.Bottom:
                    offset.y = rect.size.y * 0.5f;
                    break;
                case VerticalAnchorType.Stretch:
                default:
                    break;
            }
            return offset;
        }
        /// <summary>
        /// 设置RectTransform宽
        /// </summary>
        /// <param name="source"></param>
        /// <param name="wight"></param>
        /// <param name="overWight"></param>
        public static void SetRectTransformWight(this RectTransform source, float wight, float overWight = 0)
        {
            // The width becomes wight + overWight, and the height is kept.
            source.sizeDelta = new Vector2(wight + overWight, source.sizeDelta.y);
        }
        /// <summary>
        /// 根据父节点尺寸设置子节点尺寸
        /// </summary>
        /// <param name="child"></param>
        /// <param name="parent"></param>
        public static void FormatToFull(this RectTransform child, RectTransform parent)
        {
            // The parent's sizeDelta is copied, then the child's pivot is moved onto the parent's
            // local origin. The UI camera is used both to project the point and to map it back.
            child.sizeDelta = parent.sizeDelta;
            Vector2 localPoint = parent.GetPointInRectangle(child.transform.position, Singleton<UIModel>.Instance.UI2DCamera);
            // For example, if the child's pivot lies at (30, -20) in the parent's space and its
            // anchoredPosition is (50, 10), the result is (20, 30).
            child.anchoredPosition -= localPoint;
        }

        public static void SetElementMask(GameObject item, bool iscut)
        {
            // Does nothing unless iscut is true; when either a Canvas or a Mask is missing from
            // the item or its ancestors, each missing one is logged and nothing changes.
            if (!iscut)
            {
                return;
            }
            Canvas canvas = item.transform.GetComponentInSelfAndParent<Canvas>(true);
            Mask mask = item.transform.GetComponentInSelfAndParent<Mask>(true);
            if (null == canvas || null == mask)
            {
                if (null == canvas)
                {
                    LogManager.LogError("Is not a ui because don't has a parent with canvas ", item.name);
                }

                if (null == mask)
                {
                    LogManager.LogError("Is not a ui because don't has a parent with mask ", item.name);
                }
                return;
            }

            //找出相对于canvas的坐标
            Vector2 localPoint;
            // The mask is reparented nowhere; if the conversion reports failure, the method
            // returns before any material is touched.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mask.transform.position, canvas.GetComponent<Camera>(), out localPoint))
            {
                return;
            }
            RectTransform maskRectTransForm = mask.transform as RectTransform;
            if (maskRectTransForm == null)
            {
                return;
            }

            float minX = 0.0f;
            float minY = 0.0f;
            float maxX = 0.0f;
            float maxY = 0.0f;
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
            // gives the minimum and index 2 the maximum.
            Vector3[] targetWorldCorners = new Vector3[4]; //(Left-Bottom,Left-Top,Right-Top,Right-Bottom)
            maskRectTransForm.GetWorldCorners(targetWorldCorners);
            minX = targetWorldCorners[0].x;
            minY = targetWorldCorners[0].y;
            maxX = targetWorldCorners[2].x;
            maxY = targetWorldCorners[2].y;

            //找到所有该子物体下的粒子特效,不包括标记RuleOutHelper的
            ParticleSystem[] particles = item.transform.GetComponentsInChildren<ParticleSystem>();
            // Only active particle systems are found, since includeInactive defaults to false;
            // ones carrying RuleOutHelper on the same object keep their material unchanged.
            foreach (ParticleSystem particle in particles)
            {
                if (particle.GetComponent<RuleOutHelper>() != null)
                {
                    continue;
                }
                Renderer renderer = particle.GetComponent<Renderer>();
                if (null == renderer)
                {
                    continue;
                }
                // Renderer.material gives each renderer its own material instance, so the bounds
                // are set per renderer rather than on a shared asset.
                Material material = renderer.material;
                // Enables CUT_BOOL and passes the mask's world-space rectangle as _MinX, _MinY,
                // _MaxX and _MaxY; how the clip is applied depends on the shader.
                material.EnableKeyword("CUT_BOOL");
                material.SetFloat("_MinX", minX);
                material.SetFloat("_MinY", minY);
                material.SetFloat("_MaxX", maxX);
                material.SetFloat("_MaxY", maxY);
            }
        }
    }

}
