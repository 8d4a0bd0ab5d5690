/*
 * Adds a Rotation tween slot to the move-between-two controllers so subclasses can set the angles
 * it animates; SetPlayParam is inherited unchanged.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Logic.UI
{
    public abstract class UIDynamicEffectControllerMoveAndRotateBetweenTwo : UIDynamicEffectControllerMoveBetweenTwo
    {
        /// <summary>
        /// First tween of the view with the Rotation acting type, or null when none was found at
        /// construction.
        /// </summary>
        protected Tween RotationTween;

        protected UIDynamicEffectControllerMoveAndRotateBetweenTwo(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view,
            UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
            // A null view leaves the slot empty instead of throwing.
            if (null == View)
            {
                return;
            }
            List<Tween> rotationList = View.GetUIActorsFromType(ActingType.Rotation);
            if (rotationList.Count >= 1)
            {
                RotationTween = rotationList[0];
            }
        }
    }
}
