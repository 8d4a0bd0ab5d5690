/*
 * Drives an effect that stretches a line renderer from a start point to an end point in the same
 * UI plane. After the inherited move setup, it reads the view's first LineRendererStartPosition
 * tween. It maps both Transforms through the UI 2D camera into the parent's rectangle, and sets
 * that tween to run from zero to the offset between the two ends.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Logic.UI
{
    public class UIDynamicEffectControllerLineRenderMove2To2D : UIDynamicEffectControllerMoveBetweenTwo
    {
        public UIDynamicEffectControllerLineRenderMove2To2D(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view,
            UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
            From2D = true;
            To2D = true;
        }

        public override void SetPlayParam(params object[] modeParams)
        {
            // Runs the inherited move first, which places the view and performs its RectPosition
            // tween; the line setup below reads the same parameters.
            base.SetPlayParam(modeParams);

            Tween lineRendererPositionTween = null;
            List<Tween> lineRendererPositionList = View.GetUIActorsFromType(ActingType.LineRendererStartPosition);
            if (lineRendererPositionList.Count >= 1)
            {
                lineRendererPositionTween = lineRendererPositionList[0];
            }
            if (null == lineRendererPositionTween)
            {
                LogManager.LogError(
						new object[]
						{
						    "Can't find LineRendererStartPosition WidgetActor 0"
						});
                return;
            }

            Transform from;
            Transform to;
            // GetTwo runs again on the same parameters, so a bad parameter is logged by both this
            // call and the inherited one.
            GetTwo(out from, out to, modeParams);
            if (null == from || null == to)
            {
                LogManager.LogError(new object[] { "Can't find from or to Transform" });
                return;
            }

            RectTransform parentRectTransform = View.transform.parent.GetComponent<RectTransform>();
            Vector3 anchoredPosition3D = View.gameObject.GetComponent<RectTransform>().anchoredPosition3D;

            // Each end is a Transform's world position mapped into the parent's rectangle, through
            // the camera chosen by From2D or To2D, which the constructor set to the UI 2D camera
            // for both.
            Vector3 flyingVec = VectorHelper.Frozen(RectTransformHelper.GetPointInRectangle(parentRectTransform, from.position, From2D ? Singleton<UIModel>.Instance.UI2DCamera : Singleton<UIModel>.Instance.UI3DCamera), Vector3.forward, anchoredPosition3D);
            Vector3 toVec = VectorHelper.Frozen(RectTransformHelper.GetPointInRectangle(parentRectTransform, to.position, To2D ? Singleton<UIModel>.Instance.UI2DCamera : Singleton<UIModel>.Instance.UI3DCamera), Vector3.forward, anchoredPosition3D);
            lineRendererPositionTween.TweenData.From = Vector3.zero;
            // The tween ends at start minus end: a start at (100, 50, 0) and an end at (300, 50,
            // 0) make it run from zero to (-200, 0, 0).
            lineRendererPositionTween.TweenData.To = flyingVec - toVec;
            View.transform.position = flyingVec;
        }
    }
}
