/*
 * Drives the visible side of a logical actor. It spawns the actor's prefab from a pool in a
 * coroutine, then plays animations with their sounds, attaches and removes effects, moves the
 * object along spline paths and turns it over time. Nearly all state lives on the wrapped IActor
 * (Transform, ModelHelper, SplineWalker, effect collections, rotate info); only the two animation
 * ids are kept here. InstantiateAsync has to finish first, because most methods return early while
 * IActor.Transform is null. Animation starts and auto-stops are delayed tasks in TaskQueueManager
 * groups keyed by ToString() and by Guid plus animation id, so a newer request cancels older
 * pending ones. Destroy stops movement, rotation, animation and effects before handing the object
 * back to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

using com.bribevex.Common;
using com.bribevex.SDK.Curvy;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 带Controller的Actor
    /// </summary>
    public class ActorController : GuidObject, IActorController
    {
        /// <summary>
        /// Set once in the constructor and never replaced; every method reads and writes actor
        /// state through it.
        /// </summary>
        private readonly IActor _this;
        /// <summary>
        /// 当前对象Controller对应的逻辑对象
        /// </summary>
        public IActor IActor
        {
            get { return _this; }
        }

        /// <summary>
        /// Id started by StartToPlayAnimation. It holds the invalid enum value when nothing plays,
        /// which StopPlayAnimation and IsPlayingAnimation test with IsEnumDefined.
        /// </summary>
        private AnimationId _playingAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        /// <summary>
        /// Id requested by PlayAnimation but not started yet. It stays set during the start delay,
        /// so IsPlayingAnimation already reports true, and StartToPlayAnimation sets it back to
        /// invalid once the clip starts.
        /// </summary>
        private AnimationId _nextPlayAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        /// <summary>
        /// 最小动作间隔：秒，取值对应客户端一帧
        ///                     , 如果动作播放间隔小于此间隔将在此间隔后播放动作，详见PlayAnimation
        /// </summary>
        private const float PlayAnimationMinIntervalInSeconds = 0.02f;

        /// <summary>
        /// The guid goes to GuidObject; it later tags the spawned PrefabHelper, id-based effects
        /// and the per-animation auto-stop task groups.
        /// </summary>
        public ActorController(ulong guid, IActor actor) : base(guid)
        {
            _this = actor;
        }

        //物体是否可见
        public bool Active
        {
            // False before spawning and after Destroy, since Transform is null then. It checks
            // activeSelf, so an inactive parent does not make it false.
            get { return null != IActor.Transform && IActor.Transform.gameObject.activeSelf; }
        }


        /// <summary>
        /// A pool is created only when the actor is not yet instantiated; otherwise the existing
        /// PrefabPool is reused. The object is spawned under the actor root at the birth position,
        /// rotation and scale. Components are then wired up, the visibility is applied, and the
        /// actor is destroyed at once if it was flagged while loading.
        /// </summary>
        public IEnumerator InstantiateAsync(bool isShow, PrefabPoolManager prefabPoolManager, PrefabPoolManager.PrefabPriority priority = PrefabPoolManager.PrefabPriority.Medium)  // 创建根节点
        {
            //没创建过会去创建
            if (!IActor.IsInstantiated)
            {
                // Checked only when a new pool must be made, so an already instantiated actor can
                // respawn even with a null manager.
                if (prefabPoolManager == null)
                {
                    LogManager.LogError("没有设置预设池管理器");
                    yield break;
                }
                //模型优先用模型ID配置
                if (-1 != IActor.ModelId)
                {
                    // A ModelId of -1 keeps whatever PrefabResourcePath is already set; any other
                    // id replaces it with the model table's resource path.
                    IActor.PrefabResourcePath = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(IActor.ModelId).ModelResourcePath;
                }
                // Only the path and priority vary here; the other arguments are passed as null,
                // false and -1.
                IActor.PrefabPool = prefabPoolManager.NewPrefabPool(IActor.PrefabResourcePath, null, null, null, false, -1, priority);
            }

            // Also catches an actor that counts as instantiated but has no pool left.
            if (IActor.PrefabPool == null)
            {
                LogManager.LogError("无法创建预设池");
                yield break;
            }

            GameObject prefabGameObject = null;
            // SpawnAsync hands the object over through the callback, so the local is read only
            // after the yield returns; it stays null if spawning produced nothing.
            yield return IActor.PrefabPool.SpawnAsync(isShow, ManagerMediator.ActorObjectManager.RootTransform, IActor.BornPosition, IActor.BornRotation, IActor.BornScale
                                                      , (go) => {
                                                          prefabGameObject = go;
                                                      });
            //创建出来了
            if (null == prefabGameObject)
            {
                LogManager.LogError("Can not instantiate actor with prefab path ", IActor.PrefabResourcePath);
                yield break;
            }

            //模型ID脚本端读取不到 重新将模型ID传过去
            prefabGameObject.TouchComponent<ModelHelper>().ModelId = IActor.ModelId;

            //开始处理非渲染相关逻辑
            IActor.Transform = prefabGameObject.transform;

            // Must come after Transform is assigned, because InitModelComponents returns early
            // while Transform is null.
            InitModelComponents();
            Show(isShow);

            //是否需要马上销毁自身
            if (IsNeedDestroy)
            {
                // Destroy does nothing without a Transform, so an actor flagged for destruction
                // during loading can only be torn down here, once its object exists.
                Destroy();
            }
        }
     
        /// <summary>
        /// Only rotation advances per frame here; movement is driven by the SplineWalker component
        /// and animation timing by delayed tasks.
        /// </summary>
        public override void Tick(float deltaTimeInSecond)
        {
            TickTurnRotation(deltaTimeInSecond);
        }
        
        /// <summary>
        /// 逻辑Actor对象的销毁，不用实现IDestroy接口，RleACtor.IsNeedDestroy判断是否要马上销毁自身(比如addForce的那些东西就可以不需要，它们存在的意义是用于PreviewScene)
        /// </summary>
        public override void Destroy()
        {
            // Order: stop movement, rotation and the playing animation (no fade), remove every
            // effect (no fade), reset animations, cancel a pending delayed play, then despawn.
            // Clearing PrefabPool and Transform last turns later calls into no-ops.
            try
            {
                if (null == IActor.Transform)
                {
                    // Returns when the actor was never spawned or was already destroyed, so a
                    // second call does nothing.
                    return;
                }
                EndMove();
                StopRotate();
                StopPlayAnimation(false);
                RemoveAllEffect(false);
                ResetAllAnimations();
                // ToString() is the group key PlayAnimation uses for its delayed start. It is
                // built here while Transform is still set, so it matches the key used while the
                // actor was alive.
                ManagerMediator.TaskQueueManager.StopGroup(ToString());
                if (IActor.PrefabPool != null && null != IActor.Transform)
                {
                    //回收没清掉，就回收它身上的预设
                    IActor.PrefabPool.Despawn(IActor.Transform.gameObject);
                }
                // If any earlier step throws, these two assignments are skipped and the exception
                // is only logged as a warning.
                IActor.PrefabPool = null;
                IActor.Transform = null;
            }
            catch (System.Exception e)
            {
                LogManager.LogWarning("如果看到这句话，就说明有逻辑Actor没释放，不会有bug，但是要通知前端：", e);
            }
        }
        
        /// <summary>
        /// No-op before spawning or after Destroy; InstantiateAsync calls it right after the
        /// components are set up.
        /// </summary>
        public virtual void Show(bool isShow)
        {
            if (null == IActor.Transform)
            {
                return;
            }
            IActor.Transform.gameObject.SetActiveSilent(isShow);
        }

        public override string ToString()
        {
            // Joins the object name (null before spawning) with the base string. The result keys
            // TaskQueueManager groups, so the key differs before and after spawning, and it
            // changes if the object is renamed.
            return StringUtils.LinkText(null != IActor.Transform ? IActor.Transform.name : null, base.ToString());
        }

        /// <summary>
        /// 派生类做产品的定制
        /// </summary>
        protected void AddAudioTypeSource()
        {
        }

        /// <summary>
        /// 初始化预设的组件
        /// </summary>
        public virtual void InitModelComponents()
        {
            // Runs from InstantiateAsync once Transform is assigned.
            if (null == IActor.Transform)
            {
                return;
            }
            // Caches the ModelHelper on the actor. Animation, collider, model point, gravity and
            // audio code all read it from there.
            IActor.ModelHelper = IActor.Transform.gameObject.TouchComponent<ModelHelper>();

            // Writes this controller's Guid onto the spawned object's PrefabHelper.
            IActor.Transform.gameObject.TouchComponent<PrefabHelper>().Guid = Guid;
            AddAudioTypeSource();
        }

        /// <summary>
        /// Enabling puts a gravity-using Rigidbody on the root object and appends it to
        /// ModelHelper.Rigidbodys. Disabling destroys every Rigidbody in that list and empties it.
        /// Both branches need Transform and ModelHelper to be set.
        /// </summary>
        public void EnableGravity(bool enable)
        {
            if (enable)
            {
                Rigidbody pRigidBody = IActor.Transform.gameObject.TouchComponent<Rigidbody>();
                pRigidBody.useGravity = true;
                // The list is created on first use.
                IActor.ModelHelper.Rigidbodys = IActor.ModelHelper.Rigidbodys ?? new List<Rigidbody>();
                IActor.ModelHelper.Rigidbodys.Add(pRigidBody);
            }
            else
            {
                if (IActor.ModelHelper.Rigidbodys == null)
                {
                    return;
                }
                foreach(Rigidbody rigidbody in IActor.ModelHelper.Rigidbodys)
                {
                    // DestroyImmediate removes the component right away rather than at the end of
                    // the frame, so the list can be cleared straight after.
                    MonoBehaviour.DestroyImmediate(rigidbody);
                }
                
                IActor.ModelHelper.Rigidbodys.Clear();
            }
        }

        public void EnableCollider(bool enable)
        {
            // Nothing happens before the model is spawned or when it lists no colliders.
            if (null == IActor.ModelHelper || null == IActor.ModelHelper.Colliders)
            {
                return;
            }

            // Each entry in Colliders is iterated as a BoxCollider.
            foreach (BoxCollider stOneBoxCollider in IActor.ModelHelper.Colliders)
            {
                stOneBoxCollider.enabled = enable;
            }
        }

        /// <summary>
        /// Each listed collider's object gets a PhysicsRaycastHitHelper, which receives the enable
        /// flag and the click callback.
        /// </summary>
        public void EnableTrigger(bool enable, System.Action<PhysicsRaycastHitHelper> clickAction = null)
        {
            if (null == IActor.ModelHelper || null == IActor.ModelHelper.Colliders)
            {
                return;
            }

            foreach (BoxCollider stOneBoxCollider in IActor.ModelHelper.Colliders)
            {
                stOneBoxCollider.gameObject.TouchComponent<PhysicsRaycastHitHelper>().EnableTrigger(enable, clickAction);
            }
        }

        /// <summary>
        /// The key is the argument's ToString(), so an enum value maps to its name, with no case
        /// change applied. Returns null before spawning or when the model has no such point.
        /// </summary>
        public Transform GetModelPointTransform(System.Object modelPointEnumName)
        {
            if (null == IActor.ModelHelper)
            {
                LogManager.LogError("Not instiante yet");
                return null;
            }
            string lowerModelPointEnumName = modelPointEnumName.ToString();
            if (!IActor.ModelHelper.ModelPointDict.ContainsKey(lowerModelPointEnumName))
            {
                return null;
            }
            return IActor.ModelHelper.ModelPointDict[lowerModelPointEnumName];
        }

        /// <summary>
        /// 返回GetModelPoint的Task，Task一般都要等Actor创建完成才能枚举得到
        /// </summary>
        /// <param name="modelPointEnumName"></param>
        public IEnumerator GetModelPointTransformAsync(System.Object modelPointEnumName, System.Action<Transform> action)
        {
            // Polls once per frame until the actor is spawned; if it never spawns, the coroutine
            // never finishes.
            while (null == IActor.Transform)
            {
                yield return null;
            }
            if (null == IActor.ModelHelper)
            {
                // In this and the next early exit, action is never called, so callers must not
                // wait on it.
                yield break;
            }
            string lowerModelPointEnumName = modelPointEnumName.ToString();
            if (!IActor.ModelHelper.ModelPointDict.ContainsKey(lowerModelPointEnumName))
            {
                yield break;
            }
            action(IActor.ModelHelper.ModelPointDict[lowerModelPointEnumName]);
        }

        /// <summary>
        /// 设置模型层级
        /// </summary>
        public virtual void SetLayer(int layer)
        {
            // The layer is also applied to every GameObject in IActor.Effects; id-based effects in
            // EffectsWithId are not touched.
            if (null == IActor || null == IActor.Transform)
            {
                return;
            }

            IActor.Transform.gameObject.SetLayer(layer, true);

            foreach (GameObject effect in IActor.Effects)
            {
                effect.SetLayer(layer, true);
            }
        }

        /// <summary>
        /// Records the request, cancels any pending delayed start, then switches animations either
        /// now or after PlayAnimationMinIntervalInSeconds. Example: three calls in one frame each
        /// cancel the previous delayed task, so only the third animation starts, 0.02 s after it
        /// was requested.
        /// </summary>
        public virtual void PlayAnimation(AnimationId animationId, bool isPlayEffect = true, bool isWaitPlay = true)
        {
            if (!animationId.IsEnumDefined())
            {
                LogManager.LogError("尝试播放一个无效的动作", animationId);
                return;
            }

            if (null == IActor.Transform)
            {
                return;
            }
            _nextPlayAnimationId = animationId;

            // Only the ToString() group (the delayed start) is cancelled; auto-stop tasks use a
            // Guid-plus-id group and are left alone.
            ManagerMediator.TaskQueueManager.StopGroup(ToString());
            if (!isWaitPlay)
            {
                // This overload stops only the animation currently recorded as playing.
                StopPlayAnimation(_playingAnimationId);
                StartToPlayAnimation(isPlayEffect);
                return;
            }
            // The lambda reads _nextPlayAnimationId when it runs, not when it is scheduled;
            // because earlier tasks were cancelled, that value is the latest request.
            ManagerMediator.TaskQueueManager.DelayAction(() => {
                StopPlayAnimation(_playingAnimationId);
                StartToPlayAnimation(isPlayEffect);
            }, PlayAnimationMinIntervalInSeconds, ToString());
        }

        /// <summary>
        /// Schedules an automatic stop after the clip's length, starts the clip and its sound, then
        /// moves the id from next to playing.
        /// </summary>
        private void StartToPlayAnimation(bool isPlayEffect = true)
        {
            if (!_nextPlayAnimationId.IsEnumDefined())
            {
                return;
            }
            // The callback reads _nextPlayAnimationId, which this method resets at its end, so the
            // captured id and group key are the intended ones only when the callback runs before
            // that reset.
            GetAnimationLength(_nextPlayAnimationId, (float length) => {
                // A negative length leaves the animation with no auto-stop. A length of 0 (for
                // example, no animation component) schedules the stop with zero delay.
                if (length < 0)
                {
                    return;
                }
                AnimationId tempAnimationId = _nextPlayAnimationId;
                ManagerMediator.TaskQueueManager.DelayAction(() => {
                    // Goes through the id-checked overload, so an auto-stop left over from an
                    // older animation does nothing once another one is playing.
                    StopPlayAnimation(tempAnimationId);
                }, length, StringUtils.LinkText(Guid, _nextPlayAnimationId));
            });

            // Without an animation component, only the audio and the id bookkeeping run.
            if (null != IActor.ModelHelper.UdfAnimation)
            {
                AnimationUtils.PlayAnimation(IActor.ModelHelper.UdfAnimation, _nextPlayAnimationId, isPlayEffect);
            }
            PlayOrStopAnimationAudio(_nextPlayAnimationId, true);

            // The playing id is recorded only after the clip and audio have started.
            _playingAnimationId = _nextPlayAnimationId;
            _nextPlayAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        }

        /// <summary>
        /// Stops whatever is playing, whatever its id. It cancels the auto-stop, stops the clip
        /// with optional fade and stops its sound. A pending request in _nextPlayAnimationId is
        /// left in place.
        /// </summary>
        public virtual void StopPlayAnimation(bool isFadeOut = true)
        {
            if (null == IActor.Transform)
            {
                return;
            }

            if (!_playingAnimationId.IsEnumDefined())
            {
                return;
            }

            // Same group key StartToPlayAnimation used for the auto-stop, so the timer cannot fire
            // after a manual stop.
            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(Guid, _playingAnimationId));

            if (null != IActor.ModelHelper.UdfAnimation)
            {
                AnimationUtils.StopPlayAnimation(IActor.ModelHelper.UdfAnimation, _playingAnimationId, isFadeOut);
            }
            PlayOrStopAnimationAudio(_playingAnimationId, false);
            _playingAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        }

        /// <summary>
        /// Acts only when animationId is the one playing. Used by the auto-stop and by
        /// PlayAnimation; unlike the other overload, it does not check Transform.
        /// </summary>
        public virtual void StopPlayAnimation(AnimationId animationId, bool isFadeOut = true)
        {
            if (!animationId.IsEnumDefined() || animationId != _playingAnimationId)
            {
                return;
            }

            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(Guid, animationId));

            if (null != IActor.ModelHelper.UdfAnimation)
            {
                AnimationUtils.StopPlayAnimation(IActor.ModelHelper.UdfAnimation, animationId, isFadeOut);
            }
            PlayOrStopAnimationAudio(animationId, false);
            _playingAnimationId = TypeUtils.GetEnumInvalid<AnimationId>();
        }
        public bool IsPlayingAnimation()
        {
            // True from the moment PlayAnimation accepts a request, through the 0.02 s wait, until
            // the clip is stopped.
            return _nextPlayAnimationId.IsEnumDefined() || _playingAnimationId.IsEnumDefined();
        }

        public bool IsPlayingAnimation(AnimationId animationId)
        {
            // An invalid id always gives false, even though both fields hold the invalid value
            // when idle.
            if (!animationId.IsEnumDefined())
            {
                return false;
            }
            return (animationId == _nextPlayAnimationId) || (animationId == _playingAnimationId);
        }

        public void GetAnimationLength(AnimationId animationId, System.Action<float> action)
        {
            // Reports 0 through the callback, synchronously, when there is no model, no animation
            // component or an invalid id; otherwise AnimationUtils delivers the length.
            if ((IActor.ModelHelper == null) || (null == IActor.ModelHelper.UdfAnimation) || !animationId.IsEnumDefined())
            {
                action.Invoke(0.0f);
                return;
            }

            AnimationUtils.GetAnimationLength(IActor.ModelHelper.UdfAnimation, animationId, action);
        }

        public void ResetAllAnimations()
        {
            // Destroy calls this after the playing animation has been stopped.
            if (null == IActor.ModelHelper.UdfAnimation)
            {
                return;
            }
            IActor.ModelHelper.UdfAnimation.ResetAll();
        }

        /// <summary>
        /// 播放声音，如果播放的声音没有，声音文件会用空声音文件顶替
        /// </summary>
        /// <param name="animationId">动作ID</param>
        public void PlayOrStopAnimationAudio(AnimationId animationId, bool isPlay)
        {
            // A chain of early returns: derived classes can turn audio off; the animation table
            // row, its audio type, the model id and the model's audio id must all be valid. A
            // failure at any step means no sound is played or stopped.
            if (!IsNeedPlayAnimationAudio())
            {
                return;
            }
            TableTemplateAnimation stAnimation = ManagerMediator.DataManager.GetTableData<TableTemplateAnimation>((int)animationId);
            if (stAnimation == null)
            {
                return;
            }

            TableTemplateModelAudio.AudioType eStAudioType = stAnimation.AudioType;
            if (!eStAudioType.IsEnumDefined())
            {
                return;
            }

            if (-1 == IActor.ModelHelper.ModelId)
            {
                return;
            }

            AudioId eStAudioId = ModelUtils.GetAudioIdByModelAudioType(IActor.ModelHelper.ModelId, eStAudioType);
            if (!eStAudioId.IsEnumDefined())
            {
                return;
            }
            if (isPlay)
            {
                ManagerMediator.AudioManager.PlayAudio(eStAudioId);
            }
            else
            {
                // Stopping is set per animation row; when StopPlayWhenAnimationStop is false, the
                // sound keeps playing after the clip ends.
                if (stAnimation.StopPlayWhenAnimationStop)
                {
                    ManagerMediator.AudioManager.StopAudio(eStAudioId);
                }
            }
        }
        /// <summary>
        /// Derived actors override this to return false and silence every animation sound.
        /// </summary>
        protected virtual bool IsNeedPlayAnimationAudio()
        {
            return true;
        }

        /// <summary>
        /// 添加特效
        /// </summary>
        /// <param name="effect">添加的新特效</param>
        public void AddEffect(GameObject effect)
        {
            // Null and duplicate effects are ignored.
            if (null == effect || IActor.Effects.Contains(effect))
            {
                return;
            }

            IActor.Effects.Add(effect);
            // The new effect takes the actor's current layer, so Transform must be set; SetLayer
            // keeps the two in step later.
            effect.gameObject.SetLayer(IActor.Transform.gameObject.layer, true);
        }
        //添加特效列表（临时代码兼容故事版给我们配置特效列表的Id）
        public void AddEffect(int[] effectIds)
        {
            // Each id goes through AddEffect(int), so each one replaces any effect already stored
            // under that id.
            for (int i = 0; i < effectIds.Length; i++)
            {
                AddEffect(effectIds[i]);
            }
        }
        //添加特效（根据Id添加特效）
        public void AddEffect(int effectId)
        {
            //clear
            RemoveEffect(effectId, false);

            //play new effect
            EffectSegment effectSegment = ManagerMediator.EffectSegmentManager.PlayEffect((EffectId)effectId, IActor.Transform, Guid);
            // The RemoveEffect call above has already stopped, without fade, any segment stored
            // under this id, so each id maps to at most one live segment.
            if (effectSegment == null)
            {
                LogManager.LogError("Can't play effect ", effectId);
                return;
            }

            // Dictionary.Add would throw on a duplicate key, which the removal above rules out.
            IActor.EffectsWithId.Add(effectId, effectSegment);
        }
        /// <summary>
        /// 移除特效
        /// </summary>
        /// <param name="effect">移除的特效</param>
        /// <param name="isFadeOut">是否淡出</param>
        public void RemoveEffect(GameObject effect, bool isFadeOut = true)
        {
            // IndexOf gives -1 for an effect not in the list, so removing an unknown effect does
            // nothing.
            int index = IActor.Effects.IndexOf(effect);
            if (index < 0 || index >= IActor.Effects.Count)
            {
                return;
            }
            // The effect is hidden through EffectManager before its entry is dropped from the
            // list.
            DestroyEffect(IActor.Effects[index], isFadeOut);
            IActor.Effects.RemoveAt(index);
        }
        /// <summary>
        /// 移除特效（根据Id移除特效）
        /// </summary>
        /// <param name="effectIds">特效集合的列表</param>
        /// <param name="isFadeOut">是否淡出</param>
        public void RemoveEffect(int[] effectIds, bool isFadeOut = true)
        {
            for (int i = 0; i < effectIds.Length; i++)
            {
                RemoveEffect(effectIds[i], isFadeOut);
            }
        }
        public void RemoveEffect(int effectId, bool isFadeOut = true)
        {
            // Unknown ids are ignored.
            if (!IActor.EffectsWithId.Keys.Contains(effectId))
            {
                return;
            }
            // The segment is stopped and then dropped from the dictionary; unlike
            // RemoveAllEffectsWithId, Clear is not called on it here.
            IActor.EffectsWithId[effectId].Stop(isFadeOut);
            IActor.EffectsWithId.Remove(effectId);
        }

        public void RemoveAllEffectsWithId(bool isFadeOut = true)
        {
            // Every segment is stopped and cleared first; the dictionary is emptied in one step
            // after the loop.
            System.Int32[] keys = IActor.EffectsWithId.Keys.ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                IActor.EffectsWithId[keys[i]].Stop(isFadeOut);
                IActor.EffectsWithId[keys[i]].Clear();
            }
            IActor.EffectsWithId.Clear();
        }

        /// <summary>
        /// 移除所有特效
        /// </summary>
        /// <param name="isFadeOut">是否淡出</param>
        public void RemoveAllEffect(bool isFadeOut = true)
        {
            // Id-based effects go first, then GameObject effects are hidden through EffectManager
            // and the list is emptied. Destroy calls this with isFadeOut false.
            RemoveAllEffectsWithId(isFadeOut);
            for (int i = 0, arrayLength = IActor.Effects.Count; i < arrayLength; i++)
            {
                DestroyEffect(IActor.Effects[i], isFadeOut);
            }
            IActor.Effects.Clear();
        }
        /// <summary>
        /// 设置全部特效是否显示
        /// </summary>
        /// <param name="flag">是否显示</param>
        public void SetAllEffectActive(bool flag)
        {
            // Skips null entries and those already in the requested state; id-based effects are
            // not affected.
            for (int i = 0, arrayLength = IActor.Effects.Count; i < arrayLength; i++)
            {
                if (IActor.Effects[i] == null || IActor.Effects[i].activeSelf == flag)
                {
                    continue;
                }
                IActor.Effects[i].SetActiveSilent(flag);
            }
        }

        // 删除特效
        public void DestroyEffect(GameObject effect, bool isFadeOut = true)
        {
            // The GameObject comparison uses Unity's overloaded equality, so an effect that has
            // already been destroyed also counts as null here.
            if (null == effect || null == effect.transform)
            {
                return;
            }
            ManagerMediator.EffectManager.HideEffect(effect, isFadeOut);
        }

        /// <summary>
        /// 设置物体的速度，速度值比0大时要求只有当前是允许移动状态的，比如没有位移速度时不能被设置
        /// </summary>
        public virtual float Speed
        {
            set
            {
                // Stores the speed on IActor. A positive value is pushed to the SplineWalker,
                // which is looked up on Transform if not cached yet. Zero or a negative value ends
                // the movement and destroys its spline.
                IActor.Speed = value;
                if (IActor.Speed > 0)
                {
                    IActor.SplineWalker = IActor.SplineWalker ?? (IActor.Transform ? IActor.Transform.GetComponent<SplineWalker>() : IActor.SplineWalker);
                    if (null != IActor.SplineWalker)
                    {
                        IActor.SplineWalker.Speed = value;
                    }
                }
                else
                {
                    // Trace: Speed = 0 calls EndMove, which sees 0 and does not set it again.
                    // Speed = -1 calls EndMove, which sets Speed = 0, which calls EndMove once
                    // more and then stops; no endless recursion.
                    EndMove(isDestroySpline: true); //速度为0 结束位移
                }
            }
            get { return IActor.Speed; }
        }

        /// <summary>
        /// 移动控制
        /// 动画播放中设置位移请使用Move2传入0位移速度
        /// </summary>
        /// <param name="isUniform">是否匀速运动</param>
        /// <param name="moveSpeedType">移动速度类型</param>
        /// <param name="moveSpeedParam">移动速度参数</param>
        /// <param name="curvyMoveType">移动曲线类型</param>
        /// <param name="wayPoints">起点-目标的路点(如果起点和目标之间有位置变化)</param>
        /// <param name="isRefreshToAimedTarget">是否刷新终点</param>
        /// <param name="aimedTargetPosition">目标位置</param>
        /// <param name="aimedTargetTransform">目标Transform</param>
        /// <param name="offset">偏移</param>
        /// <param name="endAction">移动完成的回调函数</param>
        public void Move(List<Vector3> wayPoints, bool isUniform, MoveSpeedType moveSpeedType, float moveSpeedParam, CurvyInterpolation curvyInterpolation = CurvyInterpolation.TCB, float curvyBias = 0.5f, bool isRefreshToAimedTarget = false, Vector3 aimedTargetPosition = new Vector3(), Transform aimedTargetTransform = null, Vector3 offset = new Vector3(), System.Action endAction = null)
        {
            // Needs at least two points. The spline starts at the first waypoint and faces from
            // the first point toward the last.
            if (wayPoints == null || wayPoints.Count <= 1)
            {
                LogManager.LogError("至少两个点");
                return;
            }
            //开始移动之前重置
            EndMove();

            // Create can return null, in which case the actor stays stopped by the EndMove above.
            CurvySpline curvySpline = CurvySpline.Create();
            if (null == curvySpline)
            {
                return;
            }
            curvySpline.Clear();
            curvySpline.Bias = curvyBias;
            curvySpline.transform.position = wayPoints[0];
            curvySpline.transform.eulerAngles = Quaternion.LookRotation(wayPoints[wayPoints.Count - 1] - wayPoints[0]).eulerAngles;
            //添加样条线控制点
            foreach (var item in wayPoints)
            {
                // Each waypoint becomes its own control point, in list order.
                curvySpline.Add(new Vector3[] { item });//这里就是添加控制点了
            }
            // curvyBias was applied above and is not passed on. The other overload then reparents
            // and repositions the spline and starts the walk.
            Move(curvySpline, isUniform, moveSpeedType, moveSpeedParam, curvyInterpolation, isRefreshToAimedTarget, aimedTargetPosition, aimedTargetTransform, offset, endAction);
        }
        /// <summary>
        /// 移动控制
        /// 动画播放中设置位移请使用Move2传入0位移速度
        /// </summary>
        /// <param name="isUniform">是否匀速运动</param>
        /// <param name="moveSpeedType">移动速度类型</param>
        /// <param name="moveSpeedParam">移动速度参数</param>
        /// <param name="curvyMoveType">移动曲线类型</param>
        /// <param name="wayCurvySpline">起点-目标的路点(如果起点和目标之间有位置变化)</param>
        /// <param name="isRefreshToAimedTarget">是否刷新终点</param>
        /// <param name="aimedTargetPosition">目标位置</param>
        /// <param name="aimedTargetTransform">目标Transform</param>
        /// <param name="offset">偏移</param>
        /// <param name="endAction">移动完成的回调函数</param>
        public void Move(CurvySpline wayCurvySpline, bool isUniform, MoveSpeedType moveSpeedType, float moveSpeedParam, CurvyInterpolation curvyInterpolation = CurvyInterpolation.TCB, bool isRefreshToAimedTarget = false, Vector3 aimedTargetPosition = new Vector3(), Transform aimedTargetTransform = null, Vector3 offset = new Vector3(), System.Action endAction = null)
        {
            //开始移动之前重置
            EndMove();

            // EndMove runs before this check, so passing null still stops any current movement.
            if (null == wayCurvySpline)
            {
                return;
            }
            // The spline goes under the actor root at the actor's local position, which overrides
            // the position Move(List) gave it. Source, destination, target transform and offset
            // are stored on it before the optional RefreshToAimedTarget call.
            wayCurvySpline.transform.parent = ManagerMediator.ActorObjectManager.RootTransform;
            wayCurvySpline.transform.localPosition = IActor.Transform.localPosition;
            wayCurvySpline.Interpolation = curvyInterpolation;
            wayCurvySpline.SourcePosition = IActor.Transform.localPosition;
            wayCurvySpline.DestPosition = aimedTargetPosition;
            wayCurvySpline.DestTransform = aimedTargetTransform;
            wayCurvySpline.DestOffset = offset;
            if (isRefreshToAimedTarget){
                wayCurvySpline.RefreshToAimedTarget();
            }
            StartMove(wayCurvySpline, isUniform, moveSpeedType, moveSpeedParam, endAction);
        }

        /// <summary>
        /// 在某个Transform下移动
        /// </summary>
        /// <param name="stand"></param>
        public void Move(Transform stand, float moveSpeed)
        {
            //我们不重置spllineWalker是因为哪怕是只有动画的位移，我们也要后续重置它
            EndAnimationMove();

            //证明不需要位移
            if (null == stand)
            {
                // Even with a null stand, EndAnimationMove has already run, leaving the actor
                // under the actor root with speed 0.
                return;
            }

            // Parented to stand with zero local position and rotation, so it follows stand
            // exactly. The Speed setter then pushes a positive value to the walker, or ends
            // movement for 0 or less.
            IActor.Transform.SetParentSilent(stand);
            IActor.Transform.localPosition = Vector3.zero;
            IActor.Transform.localRotation = Quaternion.Euler(0, 0, 0);
            Speed = moveSpeed;
        }

        /// <summary>
        /// 结束动画位移，不parent到场景根节点，仍然以脚底为锚点
        /// </summary>
        public void EndAnimationMove()
        {
            // Does nothing before spawning.
            if (null == IActor.Transform)
            {
                return;
            }

            // IsEqual skips the assignment when the speed is already 0. Otherwise setting 0 runs
            // EndMove through the setter, which disables the SplineWalker and destroys its spline.
            if (!MathUtils.IsEqual(Speed, 0))
            {
                Speed = 0;
            }

            IActor.Transform.SetParentSilent(ManagerMediator.ActorObjectManager.RootTransform, true);
        }

        /// <summary>
        /// isDestroySpline标记可以改变SplineWalker的parent和锚点
        /// </summary>
        /// <param name="isDestroySpline"></param>
        public void EndMove(bool isDestroySpline = true, System.Action endAction = null)
        {
            // If the actor is not spawned, endAction is not invoked.
            if (null == IActor.Transform)
            {
                return;
            }

            // endAction runs before speed and spline are reset.
            endAction?.Invoke();
            if (!MathUtils.IsEqual(Speed, 0))
            {
                Speed = 0;
            }
            // The walker is cached on IActor so later calls skip GetComponent; no component is
            // added here, unlike StartMove.
            SplineWalker splineWalker = IActor.SplineWalker ?? IActor.Transform.GetComponent<SplineWalker>();
            IActor.SplineWalker = splineWalker;
            if (null == splineWalker)
            {
                return;
            }
            IActor.SplineWalker.enabled = false;
            if (null == IActor.SplineWalker.Spline)
            {
                return;
            }
            // The spline is unparented first. With isDestroySpline false, the spline object
            // survives on its own while the walker drops its reference.
            IActor.SplineWalker.Spline.transform.parent = null;
            if (isDestroySpline)
            {
                IActor.SplineWalker.Spline.gameObject.Destroy();
            }
            IActor.SplineWalker.Spline = null;
        }

        /// <summary>
        /// 开始移动
        /// </summary>
        public void StartMove(CurvySpline wayCurvySpline, bool isUniform, MoveSpeedType moveSpeedType, float moveSpeedParam, System.Action endAction = null)
        {
            if (null == wayCurvySpline)
            {
                return;
            }
            // The walker is fetched through TouchComponent, cached on IActor and enabled before
            // the new spline is assigned.
            IActor.SplineWalker = IActor.Transform.gameObject.TouchComponent<SplineWalker>();
            if (null == IActor.SplineWalker)
            {
                return;
            }
            IActor.SplineWalker.enabled = true;

            IActor.SplineWalker.Spline = wayCurvySpline;
            IActor.SplineWalker.MoveUniform = isUniform;
            IActor.SplineWalker.MoveSpeedType = moveSpeedType;
            // FixedSpeed takes the parameter as a speed and FixedTime as the total walk time; any
            // other type leaves both untouched and relies on ReCalcSpeed.
            switch (moveSpeedType)
            {
                case MoveSpeedType.FixedSpeed:
                    IActor.SplineWalker.Speed = moveSpeedParam;
                    break;
                case MoveSpeedType.FixedTime:
                    IActor.SplineWalker.WalkTime = moveSpeedParam;
                    break;
                default:
                    break;
            }

            // On arrival, EndMove runs the caller's endAction first, then zeroes the speed and
            // destroys the spline.
            IActor.SplineWalker.EndAction = () => { EndMove(true, endAction); };

            //主动更新下速度
            IActor.SplineWalker.ReCalcSpeed();

            IActor.SplineWalker.Reset();
            // The speed is read back after ReCalcSpeed so IActor.Speed matches the walker. The
            // setter pushes the same value back when it is positive, or ends the move at once when
            // it is 0 or less.
            Speed = IActor.SplineWalker.Speed;
        }

        public void SlowDownMoveSpeed(float slowTime)
        {
            // Zero or negative time stops immediately.
            if (slowTime <= 0)
            {
                EndMove();
                return;
            }

            // DOTween animates Speed from its current value to 0 over slowTime with InExpo easing,
            // so the speed stays near its start for most of the time and drops sharply at the end.
            // Each positive step updates the walker, and the final 0 ends the move through the
            // setter.
            DOVirtual.Float(Speed, 0, slowTime, speed => Speed = speed).SetEase(Ease.InExpo);
        }

        /// <summary>
        /// 物体转向控制，外部控制物体转向请调用设置接口，不要直接设置transform.rotation以确保定点转向逻辑的执行
        /// </summary>
        #region TransformRotateWith_rotateInfo_Start

        private void TickTurnRotation(float deltaTimeInSecond)
        {
            // Called each frame from Tick; the per-frame turning itself is done in
            // TransformRotateInfo.
            if (IActor.TransformRotateInfo == null)
            {
                return;
            }
            IActor.TransformRotateInfo.TickTurnRotation(IActor.Transform, deltaTimeInSecond);
        }

        /// <summary>
        /// 停止转向
        /// NOTE 物体停止走动的时候需要停止转向，
        /// </summary>
        public virtual void StopRotate()
        {
            if (IActor.TransformRotateInfo == null)
            {
                return;
            }
            // Clears any pending turn, target or kept rotation.
            IActor.TransformRotateInfo.Reset();
        }

        /// <summary>
        /// 物体旋转，转向过程中持续调用Rotate自动调整转向, 转向的时候不允许调整物体朝向
        /// </summary>
        /// <param name="rotateEulerAngle">目标方向的欧拉角, 注意是相对当前物体朝向,相对朝向世界坐标系</param>
        /// <param name="turningTimeInSeconds">转向时长, 为0的话直接到达目标值</param>
        /// <param name="isTurret">是否为炮塔转向</param>
        public virtual void Rotate(Vector3 rotateEulerAngle, float turningTimeInSeconds = 0f, bool isTurret = false)
        {
            // A zero offset is ignored.
            if (rotateEulerAngle.magnitude.Equals(0f))
            {
                return;
            }

            if (null == IActor.Transform)
            {
                return;
            }
            //必须重置, 否则会产生转向插值
            IActor.TransformRotateInfo.Reset();
            // Zero or negative time applies the offset at once with Transform.Rotate. Otherwise
            // the target is the current world Euler angles plus the offset, reached over the given
            // time by TickTurnRotation. Example: yaw 30 with offset (0, 90, 0) over 0.5 s gives a
            // target yaw of 120.
            if (turningTimeInSeconds <= 0f)
            {
                IActor.Transform.Rotate(rotateEulerAngle);
                return;
            }
            IActor.TransformRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
            IActor.TransformRotateInfo.IsNeedRotate = true;
            IActor.TransformRotateInfo.FromRotation = IActor.Transform.rotation;
            IActor.TransformRotateInfo.ToRotation = Quaternion.Euler(IActor.Transform.rotation.eulerAngles + rotateEulerAngle);
        }

        /// <summary>
        /// 物体旋转到指定角度
        /// </summary>
        /// <param name="toRotation">世界坐标系的欧拉角</param>
        /// <param name="turningTimeInSeconds">转向时长, 为0的话直接到达目标值</param>
        /// <param name="isTurret">是否为炮塔转向</param>
        public virtual void RotateTo(Quaternion toRotation, float turningTimeInSeconds = 0, bool isTurret = false)
        {
          

            // Unlike Rotate, there is no early return when the target equals the current rotation.
            if (null == IActor.Transform)
            {
                return;
            }
            //必须重置, 否则会产生转向插值
            IActor.TransformRotateInfo.Reset();
            // Zero or negative time snaps straight to toRotation.
            if (turningTimeInSeconds <= 0f)
            {
                IActor.Transform.rotation = toRotation;
                return;
            }
            IActor.TransformRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
            IActor.TransformRotateInfo.IsNeedRotate = true;
            IActor.TransformRotateInfo.FromRotation = IActor.Transform.rotation;
            // The current and target Euler angles pass through
            // TransformHelper.LimitToSmallRotation before being stored as the end of the turn.
            IActor.TransformRotateInfo.ToRotation = Quaternion.Euler(TransformHelper.LimitToSmallRotation(IActor.Transform.eulerAngles, toRotation.eulerAngles));
        }

        /// <summary>
        /// 物体朝向某个目标
        /// </summary>
        /// <param name="aimedTransform"></param>
        public virtual void LookAt(Transform aimedTransform, bool isTurret = false)
        {
            // No turning time is set; tracking the target each tick is left to
            // TransformRotateInfo.
            if (null == aimedTransform || null == IActor.Transform)
            {
                return;
            }
            //必须重置, 否则会产生转向插值
            IActor.TransformRotateInfo.Reset();
            IActor.TransformRotateInfo.IsNeedRotate = true;
            IActor.TransformRotateInfo.TargetTransform = aimedTransform;
        }

        /// <summary>
        /// 将物体朝向锁定rotation
        /// </summary>
        /// <param name="rotation"></param>
        /// <param name="isTurret"></param>
        public virtual void KeepRotation(Quaternion rotation, bool isTurret = false)
        {
            if (null == IActor.Transform)
            {
                return;
            }
            //必须重置, 否则会产生转向插值
            IActor.TransformRotateInfo.Reset();
            // Reset runs first so a previous turn or target does not carry over into the kept
            // rotation.
            IActor.TransformRotateInfo.IsNeedRotate = true;
            IActor.TransformRotateInfo.IsKeepRotation = true;
            IActor.TransformRotateInfo.TargetRotation = rotation;
        }

        #endregion TransformRotateWith_rotateInfo_End
    }
}
