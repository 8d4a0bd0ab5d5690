/*
 * Moves an effect view between two Transforms. SetPlayParam resolves both Transforms with GetTwo,
 * maps each world position into the view's parent rectangle through the UI 2D or 3D camera picked
 * by From2D and To2D, places the view at the start, and starts the view's first RectPosition tween
 * from start to end. Subclasses set the two flags in their constructors and may run extra setup
 * after calling this method.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Logic.UI
{
    public abstract class UIDynamicEffectControllerMoveBetweenTwo : UIDynamicEffectControllerBetweenTwo
    {
        /// <summary>
        /// True projects the start Transform through the UI 2D camera, false through the UI 3D
        /// camera.
        /// </summary>
        protected bool From2D
        {
            get;
            set;
        }

        /// <summary>
        /// True projects the end Transform through the UI 2D camera, false through the UI 3D
        /// camera.
        /// </summary>
        protected bool To2D
        {
            get;
            set;
        }

        protected UIDynamicEffectControllerMoveBetweenTwo(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view,
            UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
        }

        /// <summary>
        /// Each missing piece logs an error and returns before the view is moved.
        /// </summary>
        public override void SetPlayParam(params object[] modeParams)
        {
            Transform from;
            Transform to;
            GetTwo(out from, out to, modeParams);

            if (null == from)
            {
                LogManager.LogError(new object[]
					{
						Name, " invalid ui dynamic effect mode param: can't find From Transform"
					});
                return;
            }

            if (null == to)
            {
                LogManager.LogError(new object[]
					{
						Name, " invalid ui dynamic effect mode param: can't find To Transform"
					});
                return;
            }
            RectTransform parentRectTransform = View.transform.parent.GetComponent<RectTransform>();
            // Captured before the view is moved below, so the start and the end are both computed
            // against the view's position from before this call.
            Vector3 anchoredPosition3D = View.gameObject.GetComponent<RectTransform>().anchoredPosition3D;

            Tween positionTween = null;
            List<Tween> rectPositionList = View.GetUIActorsFromType(ActingType.RectPosition);
            if (rectPositionList.Count >= 1)
            {
                positionTween = rectPositionList[0];
            }
            if (null == positionTween)
            {
                LogManager.LogError(
						new object[]
						{
						    "Can't find RectPosition WidgetActor"
						});
                return;
            }

            Vector3 fromVec = VectorHelper.Frozen(RectTransformHelper.GetPointInRectangle(parentRectTransform, from.position, From2D ? Singleton<UIModel>.Instance.UI2DCamera : Singleton<UIModel>.Instance.UI3DCamera), Vector3.forward, anchoredPosition3D);

            // The view is placed at the start now, matching the tween's From value.
            View.transform.GetComponent<RectTransform>().anchoredPosition3D = fromVec;
            positionTween.TweenData.From = fromVec;

            Vector3 toVec = VectorHelper.Frozen(RectTransformHelper.GetPointInRectangle(parentRectTransform, to.position, To2D ? Singleton<UIModel>.Instance.UI2DCamera : Singleton<UIModel>.Instance.UI3DCamera), Vector3.forward, anchoredPosition3D);
            positionTween.TweenData.To = toVec;
            // Starts the position tween only after both ends are filled in.
            positionTween.PerformActing();
        }
    }
}
