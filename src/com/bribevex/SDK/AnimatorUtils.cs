/*
 * Helpers for Unity's Animator and legacy Animation. A MonoBehaviour helper restarts an Animator
 * state one frame after resetting it. Other helpers load a controller onto an Animator, freeze a
 * clip on its first or last frame, and scrub a recorded range of Animator frames with a linear
 * tween. The Animator extension methods that play or stop always go through the helper component
 * on the Animator's own GameObject.
 */
using System;
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK
{
	/// <summary>
	/// 协程所用类型，停止时会自动结束
	/// </summary>
	public class AnimatorMonoBehaviourHelper : MonoBehaviour
	{
		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="animationNname"></param>
		public void Play(string animationNname = null)
		{
			// Unity cannot start a coroutine on an inactive GameObject, so the request is dropped.
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			StartCoroutine(PrivatePlay(animationNname));
		}
		/// <summary>
		/// 停止动
		/// </summary>
		public void Stop()
		{
			// This assumes the controller has a state named "Default". Update(0f) applies the
			// current state before the switch.
			Animator animator =GetComponent<Animator>();
			animator.Update(0f);
			animator.Play("Default");
		}
	
		private System.Collections.IEnumerator PrivatePlay(string animationNname = null)
		{
			// The Animator is reset to Default and kept there until the end of the frame. Then it
			// plays the requested state, or "Run" when the name is null or empty.
			Stop();
			yield return new WaitForEndOfFrame();
			GetComponent<Animator>().Play(string.IsNullOrEmpty(animationNname)?"Run":animationNname);
		}
	}

	public static class AnimatorUtils
	{
		/// <summary>
		/// 创建一个Animator
		/// </summary>
		/// <param name="go"></param>
		/// <param name="animatorControllerResourcePath"></param>
		public static void CreateAnimator(GameObject go, string animatorControllerResourcePath)
		{
			// The Animator is obtained before the asynchronous load so that the load callback can
			// assign the controller to it.
			var animator = GameObjectHelper.TouchComponent<Animator>(go);
			RSimpleResourceLoader<RRuntimeAnimatorControllerLoader, RuntimeAnimatorController>.Load(
				animatorControllerResourcePath,
				(isOk, controller) =>
				{
					animator.runtimeAnimatorController = controller;					
					animator.Rebind();	//不加这个行不通，虽然不知道为什么
				});
		}

		#region 公共播放函数
		/// <summary>
		/// Animator播放动画
		/// </summary>
		/// <param name="animator">Animator</param>
		/// <param name="animatorName">动画名，为空值播放Run</param>
		public static void PlayAnimator(this Animator animator, string animatorName = null)
		{
			// The coroutine runs on the Animator's GameObject, so it ends when that object is
			// disabled.
			animator.gameObject.TouchComponent<AnimatorMonoBehaviourHelper>().Play(animatorName);
		}

		/// <summary>
		/// Animator停止动画
		/// </summary>
		/// <param name="animator">Animator</param>
		public static void StopAnimator(this Animator animator)
		{
			animator.gameObject.TouchComponent<AnimatorMonoBehaviourHelper>().Stop();
		}

		/// <summary>
		/// With no clip name, the component's default clip is checked. A state that does not exist
		/// counts as not finished, and any state whose normalizedTime has reached 1 counts as
		/// finished.
		/// </summary>
		public static bool AnimationIsPlayFinsh(Animation animationComponent, string chipname = null)
		{
			if (chipname == null)
				chipname = animationComponent.clip.name;
			if (animationComponent[chipname] == null)
			{
				return false;
			}

			if (animationComponent[chipname].normalizedTime >= 1f)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 设置动画为首帧
		/// </summary>
		/// <param name="animator">Animator</param>
		public static void SetAnimationFirstFarme(this Animator animator, string chipname)
		{
			// The Animator is enabled only long enough for Update(0) to write the pose at
			// normalized time 0 in layer 0. Disabling it afterwards freezes that pose.
			animator.enabled = true;
			animator.Play(chipname, 0, 0f);
			animator.Update(0);
			animator.enabled = false;
		}

		/// <summary>
		/// 设置动画为结束游，
		/// </summary>
		/// <param name="animationComponent"></param>
		/// <param name="chipname"></param>
		public static void SetAnimationLastFarme(Animation animationComponent, string chipname = null)
		{
			if (chipname == null)
				chipname = animationComponent.clip.name;
			if (animationComponent[chipname] == null)
			{
				return;
			}

			// The state is enabled, moved to its end, and sampled to write the final pose. It is
			// then disabled so it does not advance further.
			animationComponent[chipname].enabled = true;
			animationComponent[chipname].normalizedTime = 1;
			animationComponent.Sample();
			animationComponent[chipname].enabled = false;
		}

		/// <summary>
		/// 播放Animator的动画，范围内的帧
		/// 
		/// 内部是录制，再执行，大概可能多记录一次的样子
		/// </summary>
		/// <param name="fromTime"></param>
		/// <param name="toTime"></param>
		/// <param name="time"></param>
		/// <param name="frameCount"></param>
		public static void PlayAnimationClip(this Animator animator, float fromTime, float toTime, float time = 0, int frameCount = 30)
		{
			// Rebind and StopPlayback clear earlier state. Recording then starts with a buffer of
			// frameCount frames, timed from 0.
			animator.Rebind();
			animator.StopPlayback();
			animator.recorderStartTime = 0;
			animator.StartRecording(frameCount);

			// There are frameCount-1 steps of 1/30 s. With the default 30, that records 29 steps,
			// about 0.967 s of animation.
			for (int i = 0; i < frameCount - 1; i++)
			{
				animator.Update(1f / 30f);
			}

			animator.StopRecording();
			// After StopRecording, recorderStopTime marks the recorded end, and StartPlayback lets
			// playbackTime scrub within that range.
			animator.StartPlayback();

			// A time of -1 asks for a duration derived from the from/to span and the recorded
			// range. Any other value is used as the tween duration.
			time = time == -1 ? MathUtils.SafeDivideFloat(Math.Abs(toTime - fromTime), animator.recorderStopTime - animator.recorderStartTime) * (animator.recorderStopTime - animator.recorderStartTime) : time;
			// Both ends are clamped to what was recorded. For example, asking for 0 to 2 after
			// recording 0.967 s plays 0 to 0.967.
			fromTime = Mathf.Clamp(fromTime, animator.recorderStartTime, animator.recorderStopTime);
			toTime = Mathf.Clamp(toTime, animator.recorderStartTime, animator.recorderStopTime);

			TweenBase.DoValueActing((value) =>
			{
				// Each tween step sets playbackTime and calls Update(0), which applies that pose
				// without advancing time.
				animator.playbackTime = value;
				animator.Update(0);
			}, fromTime, toTime, time, Ease.Linear, 0);
		}
		/// <summary>
		/// 定位到动画的某帧
		/// </summary>
		/// <param name="animator"></param>
		/// <param name="time"></param>
		public static void LocationAnimatorFrame(this Animator animator, float time)
		{
		}

		/// <summary>
		/// 设置Animator，自身无法调用涉及神兵动画的最后一帧，使用该方法强制显示对象最后一帧状态
		/// 可能不支持多个片段一起的动画
		/// </summary>
		/// <param name="animator"></param>
		public static void SetAnimatorLastFarme(this Animator animator, string chipname = null)
		{
			if (null == animator || string.IsNullOrEmpty(chipname) || null == animator.runtimeAnimatorController)
			{
				animator.Update(0);
				return;
			}
			var rAnimatorController = animator.runtimeAnimatorController;
			var clips = rAnimatorController.animationClips;
			if (clips == null || clips.Length == 0)
			{
				animator.Update(0);
				return;
			}
			// Clips are matched by exact name. The first match is advanced by its full length in a
			// single Update to land on its end; if nothing matches, only Update(0) runs.
			foreach (var clip in clips)
			{
				if (null != clip && clip.name == chipname)
				{
					animator.enabled = true;
					LogManager.Log("动画长度",clip.length);
					animator.Update(clip.length);
					return;
				}
			}
			animator.Update(0);
		}
		#endregion
	}
	
}
