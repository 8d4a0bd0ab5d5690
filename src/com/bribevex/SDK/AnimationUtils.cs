/*
 * Static helpers that link the AnimationId enum to a UDFAnimation component: they turn ids into
 * clip names and names back into ids, start and stop clips together with their
 * AnimationEffectComponent effects, and report clip length through a callback. Each string
 * overload parses the name with GetAnimationType and hands the resulting id to the matching
 * AnimationId overload.
 */
using System;
using System.Runtime.InteropServices;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
	public static class AnimationUtils
	{
		/// <summary>
		/// 获取动画的名称 与tank.2dmax表里动画种类一样 Anim开头
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationId"></param>
		/// <returns></returns>
		public static string GetAnimationName(UDFAnimation udfAnimation, AnimationId animationId)
		{
			// A null component or an undefined id yields an empty string instead of an exception,
			// so callers test the result with IsNullOrEmpty.
			if (null == udfAnimation || !TypeUtils.IsEnumDefined(animationId))
			{
				return string.Empty;
			}
			return udfAnimation.GetAnimationName(animationId);
		}

		/// <summary>
		/// 获取动画的类型
		/// </summary>
		/// <param name="animationName"></param>
		/// <returns></returns>
		public static AnimationId GetAnimationType(string animationName)
		{
			// The name is split on '_' and the text after the first segment is parsed as an
			// AnimationId, with the enum's invalid value as the fallback when parsing fails.
			string typeName = StringUtils.GetSplitStringExceptFirst(animationName, '_');
			return StringUtils.ToEnum(typeName, TypeUtils.GetEnumInvalid<AnimationId>());
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationName"></param>
		/// <param name="isPlayEffect"></param>
		public static bool PlayAnimation(UDFAnimation udfAnimation, string animationName, bool isPlayEffect = true)
		{
			// A name whose suffix does not parse becomes the invalid id, so the check in the id
			// overload makes this return false.
			return PlayAnimation(udfAnimation, GetAnimationType(animationName), isPlayEffect);
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationId"></param>
		/// <param name="isPlayEffect"></param>
		public static bool PlayAnimation(UDFAnimation udfAnimation, AnimationId animationId, bool isPlayEffect = true)
		{
			if (null == udfAnimation || !TypeUtils.IsEnumDefined(animationId))
			{
				return false;
			}
			// Play returns the clip name it resolved, or an empty string when no Anims entry maps
			// to the id. That name is needed to index the Animation component.
			var name = udfAnimation.Play(animationId);
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			Animation animation = udfAnimation.gameObject.GetComponent<Animation>();

			if (isPlayEffect)
			{
				AnimationEffectComponent effectComponent = udfAnimation.gameObject.GetComponent<AnimationEffectComponent>();
				// The clip may still be loading, so animation[name] can be null here; in that case
				// the effects are not started.
				if (null != animation && null != animation[name])
				{
					// Effects start at the clip's current playback speed so that they stay in step
					// with it.
					effectComponent.PlayEffect(name, animation[name].speed);
				}
			}
			return true;
		}

		/// <summary>
		/// 停止动画
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationName"></param>
		/// <param name="isFadeOut"></param>
		public static void StopPlayAnimation(UDFAnimation udfAnimation, string animationName, bool isFadeOut = true)
		{
			StopPlayAnimation(udfAnimation, GetAnimationType(animationName), isFadeOut);
		}

		/// <summary>
		/// 停止播放动画
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationId"></param>
		/// <param name="isFadeOut"></param>
		public static void StopPlayAnimation(UDFAnimation udfAnimation, AnimationId animationId, bool isFadeOut = true)
		{
			if (null == udfAnimation)
			{
				return;
			}
			// For an undefined id, the name resolves to empty and the component stops whatever
			// clip it last started.
			udfAnimation.Stop(animationId);
			var animationEffect = udfAnimation.gameObject.GetComponent<AnimationEffectComponent>();
			if (null == animationEffect)
			{
				return;
			}
			//不关心具体动画类型,直接停掉所有动画
			if (!TypeUtils.IsEnumDefined(animationId))
			{
				animationEffect.StopAll(true);	//因为坦克动画天然依赖这种关闭方式,而播放动画时不再霸道的StopAll，所以这里做个修改，要求固定关闭所有光效
				return;
			}
			var name = udfAnimation.GetAnimationName(animationId);
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			animationEffect.StopEffect(name, isFadeOut);
		}

		/// <summary>
		/// 获取动画长度
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationName"></param>
		/// <param name="action"></param>
		public static void GetAnimationLength(UDFAnimation udfAnimation, string animationName, Action<float> action)
		{
			GetAnimationLength(udfAnimation, GetAnimationType(animationName), action);
		}

		/// <summary>
		/// 获取动画的长度
		/// </summary>
		/// <param name="udfAnimation"></param>
		/// <param name="animationId"></param>
		/// <param name="action"></param>
		public static void GetAnimationLength(UDFAnimation udfAnimation, AnimationId animationId, Action<float> action)
		{
			if (null == udfAnimation || !TypeUtils.IsEnumDefined(animationId))
			{
				// The callback is still invoked, with 0, so a caller waiting for a length always
				// gets an answer on this path.
				action.Invoke(0);
				return;
			}
			udfAnimation.GetLength(animationId, action);
		}

		/// <summary>
		/// 检查是否为战斗动画
		/// </summary>
		public static bool IsAnimationForBattle(string animationName)
		{
			// The check is case-sensitive. For example, "Tank_Fire" passes, while "UI_Show" and
			// "Tank_ZhuiJi" do not.
			return !string.IsNullOrEmpty(animationName) && !animationName.Contains("UI") && !animationName.Contains("ZhuiJi");
		}
	}
}
