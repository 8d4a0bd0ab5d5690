/*
 * A MonoBehaviour that keeps a serialized list of clip resource paths (Anims) and loads those
 * clips into the legacy Animation component when they are needed. An AnimationId is resolved by
 * parsing each entry's file name with AnimationUtils.GetAnimationType. Play stops any running
 * clip, plays one clip, and records its name in _playingAnimationName. Stop relies on that name,
 * so it ends only the clip this component last started. Clips not yet on the component are loaded
 * asynchronously and played when the load completes. Battle clips can be loaded ahead of time.
 * Awake must have run first, because it sets _animationComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
	[RequireComponent(typeof(Animation))]
	public class UDFAnimationBase : MonoBehaviour
	{
		[Serializable]
		public class AnimationClipAssetPath
		{
			public string ResourcePath;

			public string Name
			{
				// The name is the file name without its extension; for example,
				// "Anim/Tank_Fire.anim" gives "Tank_Fire". That string is both the clip key on the
				// Animation component and the text parsed into an AnimationId.
				get { return Path.GetFileNameWithoutExtension(ResourcePath); }
			}

			public AnimationClipAssetPath(string resourcePath)
			{
				ResourcePath = resourcePath;
			}
		}

		public AnimationClipAssetPath[] Anims;

		private Animation _animationComponent;	//动画组件
		private string _playingAnimationName;	//正在播放的动画名字 目前只支持一个动画一个播放,主要用来解决Stop的时候Clip被动变化的问题

		/// <summary>
		/// Any call made before Awake sees a null _animationComponent, and Play(string) returns
		/// early in that case.
		/// </summary>
		void Awake()
		{
			//确保拥有Animation组件
			_animationComponent = GameObjectHelper.TouchComponent<Animation>(gameObject);
		}


		void Start()
		{
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="animationId"></param>
		/// <param name="wrapMode"></param>
		public string Play(AnimationId animationId, WrapMode wrapMode = WrapMode.Default)
		{
			// The name is returned even when the clip is still loading, so the state may not exist
			// yet when the caller indexes it.
			string name = GetAnimationName(animationId);
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}
			Play(name, wrapMode);
			return name;
		}

		public string Play(int animationIndex, WrapMode wrapMode = WrapMode.Default)
		{
			// Playing by index skips id parsing. An out-of-range index logs an error and returns
			// an empty string.
			string name = GetAnimationName(animationIndex);
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}
			Play(name, wrapMode);
			return name;
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="animName"></param>
		/// <param name="wrapMode"></param>
		public void Play(string animName, WrapMode wrapMode = WrapMode.Default)
		{
			if (null == _animationComponent)
			{
				return;
			}

			// With no Anims entries nothing is played, even if the component already holds clips.
			if (null == Anims || Anims.Length == 0)
			{
				return;
			}


			// A clip already on the component plays at once. Otherwise its path is looked up in
			// Anims and loaded first.
			if (null != _animationComponent.GetClip(animName))
			{
				Play(_animationComponent, animName, wrapMode);
			}
			else
			{
				AnimationClipAssetPath animAssetPath = IsContains(animName);
				if (null == animAssetPath)
				{
					LogManager.LogError("UDFAnimation Play None animName = ", animName);
					return;
				}
				RSimpleResourceLoader<RAnimationClipLoader, AnimationClip>.Load(animAssetPath.ResourcePath,
					(isOk, obj) =>
					{
						if (isOk && null != obj)
						{
							// The clip is added under animName, so the next Play of the same name
							// takes the immediate branch above.
							_animationComponent.AddClip(obj, animName);
							Play(_animationComponent, animName, wrapMode);
						}
						else
						{
							LogManager.LogError("UDFAnimation GetClip err! animAssetPath = ", animAssetPath.ResourcePath);
						}
					});
			}
		}

		/// <summary>
		/// 重置动画
		/// </summary>
		public void ResetAll()
		{
			// Clips that are not loaded are skipped. For each loaded clip, Play followed by Sample
			// writes its pose at once, and disabling the state keeps it from advancing.
			for (int i = 0, length = Anims.Length; i < length; i++)
			{
				if (null == _animationComponent[Anims[i].Name]) continue;
				_animationComponent[Anims[i].Name].enabled = true;
				_animationComponent.Play(Anims[i].Name);
				_animationComponent.Sample();
				_animationComponent[Anims[i].Name].enabled = false;
			}
		}

		/// <summary>
		/// 将为止重置到动画播放的最后一帧
		/// </summary>
		public void ResetAllAtLastFrame()
		{
			for (int i = 0, length = Anims.Length; i < length; i++)
			{
				if (null == _animationComponent[Anims[i].Name]) continue;
				// Only partly played clips are moved to their end. A clip at 0.4 is set to 1 and
				// sampled; clips at 0 or at 1 and above are left alone.
				if (_animationComponent[Anims[i].Name].normalizedTime >= 1) continue;
				if (_animationComponent[Anims[i].Name].normalizedTime <= 0) continue;
				_animationComponent[Anims[i].Name].enabled = true;
				_animationComponent[Anims[i].Name].normalizedTime = 1;
				_animationComponent.Sample();
				_animationComponent[Anims[i].Name].enabled = false;
			}
		}

		/// <summary>
		/// 停止播放动画
		/// </summary>
		/// <param name="animationId"></param>
		public void Stop(AnimationId animationId)
		{
			// An unknown or undefined id resolves to an empty name, which the private Stop treats
			// as "stop the clip this component is playing".
			Stop(GetAnimationName(animationId));
		}

		/// <summary>
		/// 获取动画的名称
		/// </summary>
		/// <param name="animationId"></param>
		/// <returns></returns>
		public string GetAnimationName(AnimationId animationId)
		{
			if (!TypeUtils.IsEnumDefined(animationId))
			{
				return string.Empty;
			}
			// This is a linear scan, and the first entry whose parsed type equals the id wins.
			// Later entries with the same type cannot be reached by id.
			for (int i = 0; i < Anims.Length; i++)
			{
				if (animationId == AnimationUtils.GetAnimationType(Anims[i].Name))
				{
					return Anims[i].Name;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// 获取动画的名称
		/// </summary>
		/// <param name="animationIndex"></param>
		/// <returns></returns>
		public string GetAnimationName(int animationIndex)
		{
			// Valid indices run from 0 to Anims.Length-1.
			if(animationIndex<0 || animationIndex>=Anims.Length)
			{
				LogManager.LogError(name,"上不存在动画，序号为",animationIndex);
				return string.Empty;
			}
			return Anims[animationIndex].Name;
		}

		/// <summary>
		/// 获取动画长度
		/// </summary>
		/// <param name="animationId"></param>
		/// <param name="action"></param>
		public void GetLength(AnimationId animationId, Action<float> action)
		{
			var animName = GetAnimationName(animationId);
			if (string.IsNullOrEmpty(animName))
			{
				action.Invoke(0);
				return;
			}
			AnimationClipAssetPath animAssetPath = IsContains(animName);
			if (null == animAssetPath)
			{
				LogManager.LogError("UDFAnimation Play None animName = ", animName);
				action.Invoke(0);
				return;
			}
			// The clip is fetched through the resource loader to read its length, even if the
			// component already holds it.
			RSimpleResourceLoader<RAnimationClipLoader, AnimationClip>.Load(animAssetPath.ResourcePath,
				(isOk, obj) =>
				{
					if (isOk && null != obj)
					{
						// A looping clip reports -1. Any other clip reports its length in seconds,
						// so a 2.5 s clip gives 2.5. Failures report 0.
						action.Invoke(WrapMode.Loop == obj.wrapMode ? -1 : obj.length);
					}
					else
					{
						LogManager.LogError("UDFAnimation GetClip err! animAssetPath = ", animAssetPath.ResourcePath);
						action.Invoke(0);
					}
				});
		}

		/// <summary>
		/// 正在播放动画
		/// </summary>
		public bool IsPlaying()
		{
			// This reports whether any clip on the component is playing, not only the one this
			// class started.
			return null != _animationComponent && _animationComponent.isPlaying;
		}

		/// <summary>
		/// 动画是否正在播放，针对指定动作
		/// </summary>
		/// <param name="animationId"></param>
		/// <returns></returns>
		public bool IsPlaying(AnimationId animationId)
		{
			return null != _animationComponent && _animationComponent.IsPlaying(GetAnimationName(animationId));
		}

		/// <summary>
		/// 预加载战斗动画
		/// </summary>
		public IEnumerator PreloadBattleAnimationsAsync()
		{
			// The routine returns immediately when there is no component or when Anims is empty.
			if (null == _animationComponent || null == Anims || Anims.Length == 0)
			{
				yield break;
			}
			for (int i = 0, length = Anims.Length; i < length; i++)
			{
				if (null == Anims[i])
				{
					continue;
				}
				if (null != _animationComponent.GetClip(Anims[i].Name))
				{
					continue;
				}
				// The filter is applied to the resource path, so a "UI" or "ZhuiJi" anywhere in
				// the path excludes the clip.
				if (AnimationUtils.IsAnimationForBattle(Anims[i].ResourcePath))
				{
					//只加载战斗动画
					var anim = Anims[i];
					// anim is a local for each iteration, so each callback adds its own entry
					// rather than whatever the loop index points to when the load finishes.
					RSimpleResourceLoader<RAnimationClipLoader, AnimationClip>.Load(anim.ResourcePath,
						(isOk, obj) =>
						{
							if (isOk && null != obj)
							{
								_animationComponent.AddClip(obj, anim.Name);
							}
							else
							{
								LogManager.LogError("UDFAnimation PreloadBattleAnimationsAsync err! animAssetPath = ",
									anim.ResourcePath);
							}
						});
					
					// The routine yields one frame after each request to spread the requests over
					// frames. It does not wait for the loads themselves to finish.
					yield return null;
				}
			}
		}

		/// <summary>
		/// 异步预加载
		/// </summary>
		/// <param name="animationIds"></param>
		/// <returns></returns>
		public virtual IEnumerator PreloadAsync(AnimationId[] animationIds = null)
		{
			// These default hooks do nothing; UDFAnimation overrides them.
			yield return null;
		}

        public virtual IEnumerator PreloadEffectShowAsync(AnimationId[] animationIds)
        {
            yield return null;
        }

        public virtual void PreloadEffectHide()
        {
        }

        /// <summary>
        /// This returns the Anims entry whose Name matches exactly, using case-sensitive string
        /// equality. It returns null for an empty name or when nothing matches.
        /// </summary>
        private AnimationClipAssetPath IsContains(string animName)
		{
			if (string.IsNullOrEmpty(animName))
			{
				return null;
			}
			for (int i = 0, length = Anims.Length; i < length; i++)
			{
				if (animName.Equals(Anims[i].Name))
				{
					return Anims[i];
				}
			}
			return null;
		}


		private void Play(Animation selfAnimation, string animationName, WrapMode wrapMode)
		{
			if (_animationComponent.isPlaying)	//正在播放的要先停止
			{
				_animationComponent.Stop();
			}
		
			_animationComponent.Play(animationName);

			// WrapMode.Default keeps the clip's own wrap mode. Any other value is written to the
			// state and stays set for later plays of that clip.
			if (wrapMode != WrapMode.Default)
			{
				_animationComponent[animationName].wrapMode = wrapMode;
			}

			// Stop reads this name to decide which clip it may end.
			_playingAnimationName = animationName;	
		}

		private void Stop(string animationName)
		{
			if (!string.IsNullOrEmpty(animationName) && string.Compare(animationName, _playingAnimationName, StringComparison.Ordinal) != 0)	//指定了一个和方法记录的不一样的动画 则不予理睬
			{
				return;
			}

			// When nothing is playing, the recorded name is kept. It is cleared only after an
			// actual stop.
			if (!_animationComponent.isPlaying)
			{
				return;
			}
			_animationComponent.Stop(_playingAnimationName);
			_playingAnimationName = string.Empty;
		}
	}
}
