/*
 * Supplies the shared step for effects that run between two Transforms: GetTwo turns the play
 * parameters into a start and an end Transform, which the move and rotate controllers then map
 * into positions or angles.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.Logic.UI
{
    public abstract class UIDynamicEffectControllerBetweenTwo : UIDynamicEffectController
    {
        protected UIDynamicEffectControllerBetweenTwo(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityAction<IUIDynamicEffectController> destroyEvent)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
        }

        /// <summary>
        /// With two or more parameters, from is the first and to is the second. A single parameter
        /// serves as both ends only on the first play; on later plays it leaves from null and logs
        /// an error. An empty array returns both as null without logging, and items that aren't
        /// Transforms also come back null.
        /// </summary>
        protected void GetTwo(out Transform from, out Transform to, object[] modeParams)
        {
            from = null;
            to = null;
            if (0 == modeParams.Length)
            {
                return;
            }
            if (modeParams.Length >= 2)
            {
                from = modeParams[0] as Transform;
                to = modeParams[1] as Transform;
            }
            else
            {
                if (IsFirstPlay)
                {
                    from = modeParams[0] as Transform;
                }
                else
                {
                    from = null;
                }
                to = modeParams[0] as Transform;
            }

            if (null == from)
            {
                LogManager.LogError(new object[]
					{
						"invalid ui dynamic effect mode param: can't find From Transform"
					});
                return;
            }

            if (null == to)
            {
                LogManager.LogError(new object[]
					{
						"invalid ui dynamic effect mode param: can't find To Transform"
					});
                return;
            }
        }
    }
}
