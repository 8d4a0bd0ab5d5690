/*
 * Drives one configured effect, described by EffectDatabaseValue, from a delayed start to a timed
 * stop. Play sets the delay and duration and may start the Emit coroutine at once; otherwise Tick
 * counts the delay down and starts it, then counts the duration and calls Stop with fade-out. Emit
 * gets instances through EffectManager.CreateAsync, places them by EffectType and attaches them to
 * the source actor found by SourceActorGuid. For gas-vent body points it spawns one instance per
 * vent point. _isNeedDestroy carries a Stop that arrives while a spawn is pending, so the
 * coroutine releases the instance once it appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.Cameras;
using UnityEngine;

namespace com.bribevex.SDK
{
    [Serializable]
    public sealed class EffectSegment : ICopyInterface
    {
        /// <summary>
        /// Gas-vent instances after the first. Entry i goes with entry i of the next list, and Tick
        /// and Stop index both lists together.
        /// </summary>
        private readonly List<GameObject> _multipleModelPointGameObjects = new List<GameObject>();
        private readonly List<Transform> _multipleModelPointbodyPointTransforms = new List<Transform>();
        public bool IsPlaying { get; set; }

        /// <summary>
        /// Main spawned instance. It is null before Emit finishes and after Stop.
        /// </summary>
        private GameObject _effectGameObject;
        /// <summary>
        /// Remaining delay before Emit runs; Tick decrements it.
        /// </summary>
        private float _delayTimeInSeconds;
        /// <summary>
        /// Remaining play time. A value of zero or less means Tick never stops the segment on its
        /// own.
        /// </summary>
        private float _durationTimeInSeconds;
        public int Layer { get; set; }

        public bool IsSetLayerByParent { get; set; }

        /// <summary>
        /// Point that the main instance tracks in Tick for FollowBodyPoint.
        /// </summary>
        private Transform _bodyPointTransform;

        /// <summary>
        /// Set by Stop when no instance exists yet, so a pending Emit releases what it spawns and
        /// clears the segment.
        /// </summary>
        bool _isNeedDestroy;

        public ulong SourceActorGuid { get; set; }
        /// <summary>
        /// Looked up by GUID on every access instead of being cached; the code treats a null result
        /// as having no source actor.
        /// </summary>
        IActorController SourceActorController { get { return ManagerMediator.ActorObjectManager.GetObjectByGUID(SourceActorGuid); } }
        public Transform ParentTransform { get; set; }

        public EffectDatabase EffectDatabaseValue = new EffectDatabase();

        /// <summary>
        /// Clear sets the defaults, including IsSetLayerByParent true and SourceActorGuid
        /// ulong.MaxValue.
        /// </summary>
        public EffectSegment()
        {
            Clear();
        }

        /// <summary>
        /// Takes only a deep copy of the database. The runtime fields keep their C# defaults, so
        /// unlike the public constructor this leaves IsSetLayerByParent false and SourceActorGuid
        /// 0.
        /// </summary>
        private EffectSegment(EffectSegment old)
        {
            EffectDatabaseValue = old.EffectDatabaseValue.DeepCopy() as EffectDatabase;
        }

        #region ICopyInterface implementation

        /// <summary>
        /// MemberwiseClone shares the two list objects and the EffectDatabase object with the
        /// original.
        /// </summary>
        public object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public object DeepCopy()
        {
            return new EffectSegment(this);
        }

        #endregion ICopyInterface implementation

        /// <summary>
        /// Resets runtime state and the database contents but releases no live instances, so Emit
        /// calls Stop before Clear.
        /// </summary>
        public void Clear()
        {
            _isNeedDestroy = false;
            EffectDatabaseValue.Clear();
            IsPlaying = false;
            Layer = 0;
            IsSetLayerByParent = true;
            SourceActorGuid = ulong.MaxValue;
            _effectGameObject = null;
            _delayTimeInSeconds = 0;
            _durationTimeInSeconds = 0;
            ParentTransform = null;
            _bodyPointTransform = null;
            _multipleModelPointGameObjects.Clear();
            _multipleModelPointbodyPointTransforms.Clear();
        }

        /// <summary>
        /// Starts or restarts the segment. trans replaces ParentTransform when it is given or when
        /// no parent is set, so Play(null) keeps an earlier parent. The source actor GUID is then
        /// read from the parent's PrefabHelper.
        /// </summary>
        public void Play(Transform trans)
        {
            _delayTimeInSeconds = EffectDatabaseValue.DelayTime;
            _durationTimeInSeconds = EffectDatabaseValue.DurationTime;
            // On a restart one frame's deltaTime is added. With DelayTime 0 the delay becomes that
            // deltaTime, so Emit is started by the next Tick rather than here.
            if (IsPlaying)
            {
                _delayTimeInSeconds += UnityEngine.Time.deltaTime;
            }
            IsPlaying = true;
            _isNeedDestroy = false;

            if ((ParentTransform == null) || (trans != null))
            {
                ParentTransform = trans;
            }
            if (ParentTransform != null)
            {
                var v = ParentTransform.gameObject.GetComponent<PrefabHelper>();
                if (null != v)
                {
                    SourceActorGuid = v.Guid;
                }
            }
            // Logs an error when a UI tank source gets an effect whose path contains the
            // buff-track marker.
            if (GUID.IsValid(SourceActorGuid))
            {
                var source = ManagerMediator.ActorObjectManager.GetObjectByGUID(SourceActorGuid);
                if (source is UI3DTankActorController)
                {
                    if (EffectDatabaseValue.EffectResourcePath.Contains("FX_Buff_Track"))
                    {
                        LogManager.LogError("ui effect ", EffectDatabaseValue.EffectResourcePath);
                    }
                }
            }
            // A delay of zero or less emits now; otherwise Tick starts Emit when the delay runs
            // out.
            if (_delayTimeInSeconds <= 0)
            {
                ContextEntranceUtils.StaticStartCoroutine(Emit());
            }
        }

        /// <summary>
        /// Releases every instance the segment owns. _isNeedDestroy is set first, so a running Emit
        /// that has not yet received its instance will release it; it is cleared again once a main
        /// instance has been released. Fade-out happens only if both isFadeOut and the database's
        /// IsFadeOut are true.
        /// </summary>
        public void Stop(bool isFadeOut)
        {
            _isNeedDestroy = true;
            if (!IsPlaying && (null == _effectGameObject))
            {
                return;
            }
            IsPlaying = false;
            if (null != _effectGameObject)
            {
                // Instances attached to an actor go back through the actor's RemoveEffect; the
                // others go straight to EffectManager.HideEffect.
                if (SourceActorController != null)
                {
                    SourceActorController.RemoveEffect(_effectGameObject, isFadeOut && EffectDatabaseValue.IsFadeOut);
                }
                else
                {
                    ManagerMediator.EffectManager.HideEffect(_effectGameObject, isFadeOut && EffectDatabaseValue.IsFadeOut);
                }
                _isNeedDestroy = false;
                _effectGameObject = null;
            }
            _bodyPointTransform = null;
            if (_multipleModelPointGameObjects != null)
            {
                for (int i = 0; i < this._multipleModelPointGameObjects.Count; i++)
                {
                    if (SourceActorController != null)
                    {
                        SourceActorController.RemoveEffect(_multipleModelPointGameObjects[i], isFadeOut && EffectDatabaseValue.IsFadeOut);
                    }
                    else
                    {
                        ManagerMediator.EffectManager.HideEffect(_multipleModelPointGameObjects[i], isFadeOut && EffectDatabaseValue.IsFadeOut);
                    }
                }
                _multipleModelPointGameObjects.Clear();
            }
            _multipleModelPointbodyPointTransforms.Clear();
            // Resets to the value Clear uses; Play sets it again from the parent's PrefabHelper
            // when there is one.
            SourceActorGuid = ulong.MaxValue;
        }

        /// <summary>
        /// Warms the pool for the effect path without spawning anything.
        /// </summary>
        public IEnumerator PreloadAsync()
        {
            yield return ManagerMediator.EffectManager.PreloadAsync(EffectDatabaseValue.EffectResourcePath);
        }

        /// <summary>
        /// Spawns one inactive instance to warm the effect and keeps it as _effectGameObject;
        /// PreloadHide returns it to the pool.
        /// </summary>
        public IEnumerator PreloadShowAsync()
        {
            yield return ManagerMediator.EffectManager.CreateAsync(EffectDatabaseValue.EffectResourcePath, go =>
                {
                    _effectGameObject = go;
                });
        }

        public void PreloadHide()
        {
            if (null == _effectGameObject)
            {
                return;
            }

            ManagerMediator.EffectManager.HideEffect(_effectGameObject, false);
            _effectGameObject = null;
        }

        /// <summary>
        /// Coroutine that spawns and places the effect. Each wait on complete ends only when
        /// CreateAsync invokes its callback.
        /// </summary>
        private IEnumerator Emit()
        {
            if (!EffectDatabaseValue.EffectType.IsEnumDefined())
            {
                yield break;
            }

            // Gas-vent branch. It applies when the type is neither BornInWorld nor
            // BindToTransform, the body point is FX_GasVent and the source actor has a list of
            // vent points.
            if (EffectType.BornInWorld != EffectDatabaseValue.EffectType
                && EffectType.BindToTransform != EffectDatabaseValue.EffectType
                && BodyPoint.FX_GasVent == EffectDatabaseValue.BodyPoint
                && SourceActorController != null && SourceActorController.IActor != null && null != SourceActorController.IActor.ModelHelper && SourceActorController.IActor.ModelHelper.GasVentModelPoints != null)
            {
                _effectGameObject = null;
                _bodyPointTransform = null;
                _multipleModelPointGameObjects.Clear();
                _multipleModelPointbodyPointTransforms.Clear();
                int count = SourceActorController.IActor.ModelHelper.GasVentModelPoints.Count;
                // Vent points are spawned one after another, each waiting a frame at a time for
                // its instance, so the actor chain is checked again on every pass.
                for (int i = 0; i < count; i++)
                {
                    if (SourceActorController != null && SourceActorController.IActor != null && null != SourceActorController.IActor.ModelHelper && SourceActorController.IActor.ModelHelper.GasVentModelPoints != null)
                    {
                        var bodyPointTransform = SourceActorController.IActor.ModelHelper.GasVentModelPoints[i];
                        if (null == bodyPointTransform)
                        {
                            continue;
                        }
                        var complete = false;
                        GameObject effectGameObject = null;
                        ContextEntranceUtils.StaticStartCoroutine(ManagerMediator.EffectManager.CreateAsync(EffectDatabaseValue.EffectResourcePath, go =>
                            {
                                complete = true;
                                effectGameObject = go;
                            }));
                        while (!complete)
                        {
                            yield return null;
                        }
                        if (effectGameObject == null)
                        {
                            continue;
                        }
                        effectGameObject.SetActiveSilent(false);
                        // If Stop ran after a main instance was released, IsPlaying and
                        // _isNeedDestroy are both false, and each later instance is hidden at
                        // once.
                        if (!IsPlaying && !_isNeedDestroy)
                        {
                            ManagerMediator.EffectManager.HideEffect(effectGameObject, false);
                            continue;
                        }
                        Emit(effectGameObject, bodyPointTransform);
                        // The first successful spawn becomes the main instance. If Stop came
                        // before it, the segment stops and clears right away.
                        if (null == _effectGameObject)
                        {
                            _effectGameObject = effectGameObject;
                            _bodyPointTransform = bodyPointTransform;
                            if (_isNeedDestroy)
                            {
                                Stop(false);
                                Clear();
                            }
                        }
                        else
                        {
                            // Later spawns are added to the parallel lists together with their
                            // vent point.
                            _multipleModelPointGameObjects.Add(effectGameObject);
                            _multipleModelPointbodyPointTransforms.Add(bodyPointTransform);
                        }
                    }
                }
            }
            else
            {
                // Emitting again releases the previous main instance before spawning its
                // replacement.
                if (null != _effectGameObject)
                {
                    if (SourceActorController != null)
                    {
                        SourceActorController.RemoveEffect(_effectGameObject, false);
                    }
                    else
                    {
                        ManagerMediator.EffectManager.HideEffect(_effectGameObject, false);
                    }
                    _effectGameObject = null;
                }
                var complete = false;
                ContextEntranceUtils.StaticStartCoroutine(ManagerMediator.EffectManager.CreateAsync(EffectDatabaseValue.EffectResourcePath, go =>
                    {
                        complete = true;
                        _effectGameObject = go;
                    }));
                while (!complete)
                {
                    yield return null;
                }

                // A Stop during the wait left _isNeedDestroy set, so Stop now releases the new
                // instance and Clear resets the segment.
                if (_isNeedDestroy)
                {
                    Stop(false);
                    Clear();
                    yield break;
                }

                if (_effectGameObject == null)
                {
                    yield break;
                }
                _effectGameObject.SetActiveSilent(false);

                // Resolves the body point through the source actor when there is one, else by
                // searching ParentTransform; an unresolved point falls back to ParentTransform
                // below.
                if (EffectType.BindToTransform != EffectDatabaseValue.EffectType
                    && EffectType.BornInWorld != EffectDatabaseValue.EffectType
                    && EffectDatabaseValue.BodyPoint.IsEnumDefined())
                {
                    _bodyPointTransform = SourceActorController != null ?
                        SourceActorController.GetModelPointTransform(EffectDatabaseValue.BodyPoint)
                        : null != ParentTransform ? TransformHelper.GetBodyPointTransform(ParentTransform, EffectDatabaseValue.BodyPoint)
                            : null;
                }
                if (null == _bodyPointTransform)
                {
                    _bodyPointTransform = ParentTransform;
                }

                Emit(_effectGameObject, _bodyPointTransform);
            }

            if (null == _effectGameObject)
            {
                yield break;
            }

            // A LifeTimeHelper caps the duration. DurationTime 5 with LifeTimeInSeconds 3 gives 3,
            // and DurationTime 0 with a lifetime of 2 gives 2.
            var lifeTimeHelper = _effectGameObject.GetComponent<LifeTimeHelper>();
            if (null == lifeTimeHelper)
            {
                yield break;
            }

            if (_durationTimeInSeconds <= 0f
                || lifeTimeHelper.LifeTimeInSeconds < _durationTimeInSeconds)
            {
                _durationTimeInSeconds = lifeTimeHelper.LifeTimeInSeconds;
            }
        }

        /// <summary>
        /// Places one instance for its point and shows it. The instance is registered with the
        /// source actor if there is one, then set to the actor's layer, else the parent's layer,
        /// else 0.
        /// </summary>
        private void Emit(GameObject effectGameObject, Transform parentTransform)
        {
            if (null == effectGameObject)
            {
                return;
            }
            if (SourceActorController != null)
            {
                SourceActorController.AddEffect(effectGameObject);
            }
            var layer = SourceActorController != null ? SourceActorController.IActor.Transform.gameObject.layer : null != ParentTransform ? ParentTransform.gameObject.layer : 0;
            effectGameObject.gameObject.SetLayer(layer, true);
            switch (EffectDatabaseValue.EffectType)
            {
                // Parents the instance to the point and applies the offset and rotation locally;
                // scale stays as Normalize left it.
                case EffectType.BindToBodyPoint:
                    if (null != parentTransform)
                    {
                        effectGameObject.transform.SetParentSilent(parentTransform);
                        effectGameObject.Normalize();
                        effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                        effectGameObject.transform.localEulerAngles = EffectDatabaseValue.RotationEulerAngle;
                    }
                    else
                    {
                        LogManager.LogError("There is no body point[", EffectDatabaseValue.BodyPoint.ToString());
                    }
                    break;

                // Puts the instance under the effect root or a UI canvas, then copies the point's
                // position, rotation and scale onto it; Tick repeats this copy every frame so the
                // instance follows the point.
                case EffectType.FollowBodyPoint:
                    effectGameObject.transform.SetParentSilent(EffectDatabaseValue.IsUIEffect ? Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform : ManagerMediator.EffectManager.RootTransform);
                    effectGameObject.Normalize();

                    if (null != parentTransform)
                    {
                        // For UI effects the offset is applied in the point's local space; the
                        // instance is then moved under the canvas and its local z is set to 0.
                        if (EffectDatabaseValue.IsUIEffect)
                        {
                            effectGameObject.transform.SetParentSilent(parentTransform);
                            effectGameObject.Normalize();
                            effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                            effectGameObject.transform.SetParentSilent(Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform, true);
                            effectGameObject.transform.localPosition = new Vector3(effectGameObject.transform.localPosition.x, effectGameObject.transform.localPosition.y, 0f);
                        }
                        else
                        {
                            // The point's world position plus the offset is written to
                            // localPosition under the root, the rotations are added as Euler
                            // angles and the scales are multiplied per axis. For example, point
                            // scale (2,2,2) with EffectScale (1,0.5,1) gives (2,1,2).
                            effectGameObject.transform.localPosition = parentTransform.position + EffectDatabaseValue.PositionOffset;
                            effectGameObject.transform.eulerAngles = parentTransform.eulerAngles + EffectDatabaseValue.RotationEulerAngle;
                            effectGameObject.transform.localScale = Vector3.Scale(parentTransform.localScale, EffectDatabaseValue.EffectScale);
                        }
                    }
                    else
                    {
                        LogManager.LogError("There is no body point[", EffectDatabaseValue.BodyPoint.ToString());
                    }
                    break;

                // Same placement as FollowBodyPoint, but Tick does not update it, so the instance
                // stays where it was spawned.
                case EffectType.BornInBodyPoint:
                    effectGameObject.transform.SetParentSilent(EffectDatabaseValue.IsUIEffect ? Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform : ManagerMediator.EffectManager.RootTransform);
                    effectGameObject.Normalize();
                    if (null != parentTransform)
                    {
                        if (EffectDatabaseValue.IsUIEffect)
                        {
                            effectGameObject.transform.SetParentSilent(parentTransform);
                            effectGameObject.Normalize();
                            effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                            effectGameObject.transform.SetParentSilent(Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform, true);
                            effectGameObject.transform.localPosition = new Vector3(effectGameObject.transform.localPosition.x, effectGameObject.transform.localPosition.y, 0f);
                        }
                        else
                        {
                            effectGameObject.transform.localPosition = parentTransform.position + EffectDatabaseValue.PositionOffset;
                            effectGameObject.transform.eulerAngles = parentTransform.eulerAngles + EffectDatabaseValue.RotationEulerAngle;
                            effectGameObject.transform.localScale = Vector3.Scale(parentTransform.localScale, EffectDatabaseValue.EffectScale);
                        }
                    }
                    else
                    {
                        LogManager.LogError("There is no body point[", EffectDatabaseValue.BodyPoint.ToString());
                    }
                    break;

                // Parented to the given transform, with offset, rotation and scale applied
                // locally, so it moves with that transform.
                case EffectType.BindToTransform:
                    if (null != parentTransform)
                    {
                        effectGameObject.transform.SetParentSilent(parentTransform);
                        effectGameObject.Normalize();
                        effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                        effectGameObject.transform.localEulerAngles = EffectDatabaseValue.RotationEulerAngle;
                        effectGameObject.transform.localScale = EffectDatabaseValue.EffectScale;
                    }
                    else
                    {
                        LogManager.LogError("There is no parent transform");
                    }
                    break;

                // Ignores the point: offset, rotation and scale are applied directly under the
                // effect root or canvas.
                case EffectType.BornInWorld:
                    effectGameObject.transform.SetParentSilent(EffectDatabaseValue.IsUIEffect ? Singleton<UIModel>.Instance.GetCanvas(EffectDatabaseValue.UISortingLayerType).transform : ManagerMediator.EffectManager.RootTransform);
                    effectGameObject.transform.localPosition = EffectDatabaseValue.PositionOffset;
                    effectGameObject.transform.eulerAngles = EffectDatabaseValue.RotationEulerAngle;
                    effectGameObject.transform.localScale = EffectDatabaseValue.EffectScale;
                    break;
            }

            if (!string.IsNullOrEmpty(EffectDatabaseValue.CameraShakeResourcePath))
            {
                ManagerMediator.SceneCamera.gameObject.TouchComponent<CameraMonoBehaviourHelper>().PlayCameraShake(
                    EffectDatabaseValue.CameraShakeResourcePath
                    , EffectDatabaseValue.CameraShakeTime);
            }

            // Activation and particle playback come last, after the instance has been parented and
            // placed.
            ManagerMediator.EffectManager.Play(effectGameObject);
        }

        /// <summary>
        /// Advances the segment by one frame. While delayed, only the delay is counted, and the
        /// frame that ends it starts Emit and returns; for example, a 0.1 s delay with 0.05 s
        /// frames emits on the second Tick. After that the duration counts down, and at zero
        /// Stop(true) fades the effect out.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            if (!IsPlaying)
            {
                return;
            }

            if (_delayTimeInSeconds > 0f)
            {
                _delayTimeInSeconds -= deltaTimeInSecond;
                if (_delayTimeInSeconds <= 0f)
                {
                    _delayTimeInSeconds = 0f;
                    ContextEntranceUtils.StaticStartCoroutine(Emit());
                }
                return;
            }
            if (_durationTimeInSeconds > 0)
            {
                _durationTimeInSeconds -= deltaTimeInSecond;
                if (_durationTimeInSeconds <= 0f)
                {
                    _durationTimeInSeconds = 0f;
                    // Stop sets IsPlaying false and releases the instances, so the follow block
                    // below finds _effectGameObject null.
                    Stop(true);
                }
            }

            // Keeps FollowBodyPoint instances on their points every frame. The extra vent
            // instances take only the configured rotation, not their point's rotation.
            if (EffectType.FollowBodyPoint == EffectDatabaseValue.EffectType
                && null != _effectGameObject
                && null != _bodyPointTransform)
            {
                _effectGameObject.transform.localPosition = _bodyPointTransform.position + EffectDatabaseValue.PositionOffset;
                _effectGameObject.transform.eulerAngles = _bodyPointTransform.eulerAngles + EffectDatabaseValue.RotationEulerAngle;
                _effectGameObject.transform.localScale = Vector3.Scale(_bodyPointTransform.transform.localScale, EffectDatabaseValue.EffectScale);
                if (_multipleModelPointGameObjects != null)
                {
                    for (int i = 0; i < this._multipleModelPointGameObjects.Count; i++)
                    {
                        _multipleModelPointGameObjects[i].transform.localPosition = this._multipleModelPointbodyPointTransforms[i].position + EffectDatabaseValue.PositionOffset;
                        _multipleModelPointGameObjects[i].transform.eulerAngles = EffectDatabaseValue.RotationEulerAngle;
                        _multipleModelPointGameObjects[i].transform.localScale = Vector3.Scale(this._multipleModelPointbodyPointTransforms[i].localScale, EffectDatabaseValue.EffectScale);
                    }
                }
            }
        }
    }
}
