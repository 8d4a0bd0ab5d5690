/*
 * Moves a view between two Transforms seen by the 3D camera, and also turns it from the start
 * Transform's world rotation to the end's by filling the view's first Rotation tween with their
 * Euler angles.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Logic.UI
{
    public class UIDynamicEffectControllerMoveAndRotate3To3 : UIDynamicEffectControllerMoveAndRotateBetweenTwo
    {
        public UIDynamicEffectControllerMoveAndRotate3To3(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view,
            UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
            From2D = false;
            To2D = false;
        }

        public override void SetPlayParam(params object[] modeParams)
        {
            base.SetPlayParam(modeParams);

            Transform from;
            Transform to;
            GetTwo(out from, out to, modeParams);
            // The constructor may have found no Rotation tween, for instance when the view was
            // null at that time, so the lookup is retried here.
            if (null == RotationTween)
            {
                var rotationList = View.GetUIActorsFromType(ActingType.Rotation);
                if (rotationList.Count >= 1)
                {
                    RotationTween = rotationList[0];
                }
            }
            // Missing pieces end the setup quietly; the move from the base call has already been
            // applied.
            if (null == RotationTween || null == from || null == to)
            {
                return;
            }
            RotationTween.TweenData.From = from.eulerAngles;
            RotationTween.TweenData.To = to.eulerAngles;
        }
    }
}
