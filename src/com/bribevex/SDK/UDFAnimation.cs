/*
 * Overrides the base component's three preload hooks and forwards each one to an
 * AnimationEffectComponent on the same GameObject. When there is no such component, each hook does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
	/// <summary>
	/// UDF动画
	/// </summary>
	public class UDFAnimation : UDFAnimationBase
	{		


		/// <summary>
		/// 异步预加载
		/// </summary>
		/// <param name="animationIds"></param>
		/// <returns></returns>
		public override IEnumerator PreloadAsync(AnimationId[] animationIds)
		{
			var animationEffectComponent = GetComponent<AnimationEffectComponent>();

			if (animationEffectComponent !=null)
			{
				// When Unity runs this as a coroutine, yielding the nested IEnumerator runs the
				// effect preload to completion before this routine finishes.
				// PreloadEffectShowAsync below behaves the same way.
				yield return animationEffectComponent.PreloadAsync(animationIds);
			}
		}

        public override IEnumerator PreloadEffectShowAsync(AnimationId[] animationIds)
        {
            var animationEffectComponent = GetComponent<AnimationEffectComponent>();

            if (animationEffectComponent != null)
            {
                yield return animationEffectComponent.PreloadShowEffectsAsync(animationIds);
            }
        }

        public override void PreloadEffectHide()
        {
            var animationEffectComponent = GetComponent<AnimationEffectComponent>();

            if (animationEffectComponent != null)
            {
                animationEffectComponent.PreloadHideEffects();
            }
        }

    }
}
