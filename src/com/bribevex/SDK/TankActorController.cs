/*
 * Drives a tank actor on top of the generic actor controller: its turret rotation, body
 * visibility, base textures, shadows and track scrolling. Each Tick runs the base update, advances
 * any pending turret rotation, then lines up the turret shadow with the base shadow and the
 * turret's yaw. Rotation calls go to the base class unless isTurret is set; otherwise they reset
 * and configure the actor's TurretRotateInfo, which later ticks advance. The base texture depends
 * on the dead flag, so the dying methods flip it before reapplying textures. Turret and base parts
 * may be missing from the model, so most code checks them for null first.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK.Cameras;
using com.bribevex.Context.Game.Scene;
namespace com.bribevex.SDK
{
    public abstract class TankActorController : ActorController
    {
        /// <summary>
        /// Last base texture path chosen by SetTuZhuang; it persists between calls and is reused
        /// when a call does not assign a new path.
        /// </summary>
        private string _baseTexturePath;

        public TankActor TankActor
        {
            get
            {
                // The as-cast yields null when the actor is not a TankActor; only SetMainTexture
                // guards against that.
                return this.IActor as TankActor;
            }
        }

        protected TankActorController(ulong guid, IActor actor)
            : base(guid, actor)
        {

        }

        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            // Turret rotation runs before the shadow update, so the turret shadow copies this
            // frame's turret yaw.
            this.TickTurnRotation(deltaTimeInSecond);
            this.TickShadow();
        }

        public override void Destroy()
        {
            // Goes through the Speed setter, so a moving tank plays its Stop animation and its
            // track scroll is zeroed before teardown.
            this.Speed = 0.0f;
            this.DestroyShadow();
            this.ResetTurret();
            // Base teardown comes last so the TankActor fields are still reachable for the shadow
            // and turret cleanup above.
            base.Destroy();
        }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            // Parts are looked up by the enum name as a string key and only assigned when present,
            // so TurretTransform and BaseGameobj can stay null.
            if (this.IActor.ModelHelper.ModelPointDict.ContainsKey(BodyPoint.Part_Turret.ToString()))
            {
                this.TankActor.TurretTransform = this.GetModelPointTransform(BodyPoint.Part_Turret);
            }
            if (this.IActor.ModelHelper.ModelPointDict.ContainsKey(BodyPoint.Part_Base.ToString()))
            {
                this.TankActor.BaseGameobj = this.GetModelPointTransform(BodyPoint.Part_Base).gameObject;
            }
            // Needs TankActor.Transform and the model's base renderers, so it must follow
            // base.InitModelComponents.
            this.SetTuZhuang();
        }

        #region 显示隐藏

        public override void Show(bool isShow)
        {
            base.Show(isShow);
            if (this.TankActor.BaseGameobj != null)
            {
                GameObjectHelper.SetActiveSilent(this.TankActor.BaseGameobj, isShow);
            }
        }

        /// <summary>
        /// Unlike Show, this also toggles all effects and logs a warning when the base object was
        /// never found.
        /// </summary>
        public void SetTankActivite(bool flag)
        {
            if (this.TankActor.BaseGameobj != null)
            {
                GameObjectHelper.SetActiveSilent(this.TankActor.BaseGameobj, flag);
            }
            else
            {
                LogManager.LogWarning("BaseGameobj == null");
            }
            this.SetAllEffectActive(flag);
        }

        public bool GetTankActiviteState()
        {
            // Has no null check on BaseGameobj, so the model must have a base part.
            // activeInHierarchy is also false when a parent object is inactive.
            return this.TankActor.BaseGameobj.activeInHierarchy;
        }

        #endregion

        #region 涂装, 换贴图

        public void SetMainTexture(string texturePath)
        {
            // Skips the call entirely when the actor is missing or has no transform.
            if (this.TankActor == null || null == this.TankActor.Transform)
            {
                return;
            }

            if (string.IsNullOrEmpty(texturePath))
            {
                LogManager.LogError("坦克主贴图路径无效");
                return;
            }

            if (TankActor.IsDead)
            {
                // A dead tank always gets the death texture, whatever path was requested.
                texturePath = PathUtils.TankDeathTextureResourcePath;
            }

            RSimpleResourceLoader<RTextureLoader, Texture>.Load(texturePath, (bool isOK, Texture texture) =>
            {
                if (!isOK || null == texture)
                {
                    LogManager.LogError("坦克主贴图加载失败", texturePath);
                    return;
                }

                // The load reports through a callback, so the actor is checked again in case it
                // was torn down while the texture was loading.
                if (this.TankActor == null || null == this.TankActor.Transform)
                {
                    return;
                }

                // TouchComponent returns the helper on the tank's root object, adding it if
                // needed, so every base renderer goes through the same helper.
                TankTextureHelper tankTextureHelper = GameObjectHelper.TouchComponent<TankTextureHelper>(this.TankActor.Transform.gameObject);
                foreach (SkinnedMeshRenderer baseRenderer in this.IActor.ModelHelper.BaseRenderers)
                {
                    tankTextureHelper.ChangeMainTexture(baseRenderer, texture);
                }
            }, false);
        }

        private void SetTuZhuang()
        {
            // Null data maps to ulong.MaxValue, and the check below treats both 0 and MaxValue as
            // having no id.
            ulong tuZhuangId = this.TankActor.TuZhuangData == null ? ulong.MaxValue : this.TankActor.TuZhuangData.TuZhuangId;
            TuZhuangHelper tuZhuangHelper = GameObjectHelper.TouchComponent<TuZhuangHelper>(this.TankActor.Transform.gameObject);
            // The template is used only to build the default base texture path.
            TableTemplateModel templateModel = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(this.TankActor.ModelId);
            if (TankActor.IsDead)
            {
                this._baseTexturePath = PathUtils.TankDeathTextureResourcePath;
            }
            else
            {
                // Example: TuZhuangData null gives MaxValue, so the path becomes the Base textures
                // folder combined with the template's BaseTexturePath. A live tank with a real id
                // leaves _baseTexturePath unchanged.
                if (tuZhuangId <= 0 || tuZhuangId == ulong.MaxValue)
                {
                    _baseTexturePath = PathUtils.CombinePath("Models/Roles/Tanks/Textures/Base", templateModel.BaseTexturePath);

                }
            }
            // Runs for every base renderer even when no new path was chosen this call.
            foreach (SkinnedMeshRenderer baseRenderer in this.IActor.ModelHelper.BaseRenderers)
            {
               tuZhuangHelper.ChangeTuZhuang(baseRenderer, _baseTexturePath);
            }

        #endregion

        }

        #region 影子和战车贴片



        public void InitShadow()
        {
            Transform baseShadowTransform = this.GetModelPointTransform(BodyPoint.Shadow_Base);

            DayType sceneType = Singleton<SceneModel>.Instance.Template != null ? Singleton<SceneModel>.Instance.Template.DayType : TypeUtils.GetEnumInvalid<DayType>();
        }

        public void DestroyShadow()
        {
            // Both loaders are released if present and all four fields are nulled, so TickShadow
            // returns early from then on.
            if (this.TankActor.BaseShadowLoader != null)
            {
                this.TankActor.BaseShadowLoader.Release();
            }
            this.TankActor.BaseShadowLoader = null;
            this.TankActor.BaseShadowRenderer = null;

            if (this.TankActor.TurretShadowLoader != null)
            {
                this.TankActor.TurretShadowLoader.Release();
            }
            this.TankActor.TurretShadowLoader = null;
            this.TankActor.TurretShadowRenderer = null;
        }

        #endregion

        protected void ResetTurret()
        {
            if (null == this.TankActor.TurretTransform)
            {
                return;
            }

            // Restores the turret's local angles to the actor's default, undoing any aim.
            this.TankActor.TurretTransform.localEulerAngles = TankActor.DefaultTurretLocalEulerAngle;
        }

        #region Rotate Utils

        private void TickTurnRotation(float deltaTimeInSecond)
        {
            // Tanks without a turret or without rotation state skip turret turning.
            if (this.TankActor.TurretRotateInfo == null || null == this.TankActor.TurretTransform)
            {
                return;
            }
            this.TankActor.TurretRotateInfo.TickTurnRotation(this.TankActor.TurretTransform, deltaTimeInSecond);
        }

        public override void StopRotate()
        {
            // The body rotation stops through the base class; the turret's pending rotation is
            // then cleared through its own state.
            base.StopRotate();
            if (this.TankActor.TurretRotateInfo == null || null == this.TankActor.TurretTransform)
            {
                return;
            }
            this.TankActor.TurretRotateInfo.Reset();
        }

        public override void Rotate(Vector3 rotateEulerAngle, float turningTimeInSeconds = 0.0f, bool isTurret = false)
        {
            // A zero vector is ignored for both body and turret.
            if (rotateEulerAngle.magnitude.Equals(0.0f))
            {
                return;
            }
            if (!isTurret)
            {
                base.Rotate(rotateEulerAngle, turningTimeInSeconds);
            }
            else
            {
                if (this.TankActor.TurretRotateInfo == null || null == this.TankActor.TurretTransform)
                {
                    return;
                }
                // Clears any previous turret rotation, look-at or keep target so only this request
                // drives the turret.
                this.TankActor.TurretRotateInfo.Reset();
                if (turningTimeInSeconds <= 0.0f)
                {
                    // With no duration the offset is applied at once through Transform.Rotate.
                    this.TankActor.TurretTransform.Rotate(rotateEulerAngle);
                }
                else
                {
                    this.TankActor.TurretRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
                    this.TankActor.TurretRotateInfo.IsNeedRotate = true;
                    this.TankActor.TurretRotateInfo.IsKeepRotation = false;
                    this.TankActor.TurretRotateInfo.FromRotation = this.TankActor.TurretTransform.rotation;
                    // The target is the current world euler angles plus the offset. Example:
                    // turret yaw 30 and offset (0, 90, 0) over 1 second give a target of Euler(0,
                    // 120, 0), reached by TickTurnRotation.
                    this.TankActor.TurretRotateInfo.ToRotation = Quaternion.Euler(this.TankActor.TurretTransform.eulerAngles + rotateEulerAngle);
                }
            }
        }

        public override void RotateTo(Quaternion toRotation, float turningTimeInSeconds = 0.0f, bool isTurret = false)
        {
            if (!isTurret)
            {
                base.RotateTo(toRotation, turningTimeInSeconds);
            }
            else
            {
                if (this.TankActor.TurretRotateInfo == null || null == this.TankActor.TurretTransform)
                {
                    return;
                }
                this.TankActor.TurretRotateInfo.Reset();
                // A zero or negative duration snaps the turret to the target rotation in world
                // space.
                if (turningTimeInSeconds <= 0)
                {
                    this.TankActor.TurretTransform.rotation = toRotation;
                }
                else
                {
                    this.TankActor.TurretRotateInfo.TurningTimeInSeconds = turningTimeInSeconds;
                    this.TankActor.TurretRotateInfo.IsNeedRotate = true;
                    this.TankActor.TurretRotateInfo.FromRotation = this.TankActor.TurretTransform.rotation;
                    // The target's euler angles are passed through LimitToSmallRotation together
                    // with the current angles before the interpolation target is built.
                    this.TankActor.TurretRotateInfo.ToRotation = Quaternion.Euler(TransformHelper.LimitToSmallRotation(TankActor.TurretTransform.eulerAngles, toRotation.eulerAngles));
                }
            }
        }

        public override void LookAt(Transform aimedTransform, bool isTurret = false)
        {
            if (!isTurret)
            {
                base.LookAt(aimedTransform);
            }
            else
            {
                if (this.TankActor.TurretRotateInfo == null || null == this.TankActor.TurretTransform)
                {
                    return;
                }
                this.TankActor.TurretRotateInfo.Reset();
                // The turret follows aimedTransform on later ticks through TurretRotateInfo
                // instead of turning here.
                this.TankActor.TurretRotateInfo.IsNeedRotate = true;
                this.TankActor.TurretRotateInfo.TargetTransform = aimedTransform;
            }
        }

        public override void KeepRotation(Quaternion rotation, bool isTurret = false)
        {
            if (!isTurret)
            {
                base.KeepRotation(rotation);
            }
            else
            {
                if (this.TankActor.TurretRotateInfo == null || null == this.TankActor.TurretTransform)
                {
                    return;
                }
                this.TankActor.TurretRotateInfo.Reset();
                this.TankActor.TurretRotateInfo.IsNeedRotate = true;
                // Keep mode holds the turret at TargetRotation on later ticks until another rotate
                // call resets it.
                this.TankActor.TurretRotateInfo.IsKeepRotation = true;
                this.TankActor.TurretRotateInfo.TargetRotation = rotation;
            }
        }

        #endregion

        #region 死亡

        public void PlayDying(AnimationId animationId)
        {
            // IsDead is set first so SetTuZhuang below picks the death texture path.
            this.TankActor.IsDead = true;
            // An invalid animation id skips the animation, but the texture still switches.
            if (animationId != TypeUtils.GetEnumInvalid<AnimationId>())
            {
                this.PlayAnimation(animationId, true, true);
            }
            this.SetTuZhuang();
        }

        public void StopPlayDying()
        {
            // Returns at once when the tank is not dead, so a repeated call does nothing.
            if (!this.TankActor.IsDead)
            {
                return;
            }

            this.TankActor.IsDead = false;
            this.ResetAllAnimations();
            // With IsDead cleared, the texture is rebuilt from the TuZhuang data or template
            // again.
            this.SetTuZhuang();
        }

        #endregion

        private void TickShadow()
        {
            // Needs the turret and both loaded shadow instances; until InitShadow's loads finish,
            // or after DestroyShadow, nothing moves.
            if (null == this.TankActor.TurretTransform ||
                this.TankActor.BaseShadowLoader == null ||
                null == this.TankActor.BaseShadowLoader.InstanceAsset ||
                this.TankActor.TurretShadowLoader == null ||
                null == this.TankActor.TurretShadowLoader.InstanceAsset)
            {
                return;
            }


            Vector3 euler = this.TankActor.TurretShadowLoader.InstanceAsset.transform.eulerAngles;
            Vector3 position = this.TankActor.TurretShadowLoader.InstanceAsset.transform.position;
            // The turret shadow keeps its own x and z position but takes its height from the base
            // shadow so both lie on the same ground plane.
            position.y = this.TankActor.BaseShadowLoader.InstanceAsset.transform.position.y;
            euler.x = this.TankActor.BaseShadowLoader.InstanceAsset.transform.eulerAngles.x;
            euler.z = this.TankActor.BaseShadowLoader.InstanceAsset.transform.eulerAngles.z;
            // Tilt comes from the base shadow and yaw from the real turret. Example: base shadow
            // (5, 0, 2) and turret yaw 120 give the turret shadow angles (5, 120, 2).
            euler.y = this.TankActor.TurretTransform.eulerAngles.y;

            this.TankActor.TurretShadowLoader.InstanceAsset.transform.position = position;
            this.TankActor.TurretShadowLoader.InstanceAsset.transform.eulerAngles = euler;
        }

        public override float Speed
        {
            get
            {
                // Reads speed straight from the actor.
                return this.IActor.Speed;
            }
            set
            {
                // The Stop animation plays only on the change from moving to stopped, not on every
                // zero assignment.
                if (base.Speed > 0.0f && value <= 0.0f)
                {
                    PlayAnimation(AnimationId.Stop, true, true);
                }

                base.Speed = value;
                // Example: Speed 2 and TankSpeedShaderValueRate 0.5 make PlayTrackUVAnimation set
                // the shader's Speed to -1.
                PlayTrackUVAnimation(this.Speed * ManagerMediator.ConfigManager.ClientGameConfig.TankSpeedShaderValueRate);
            }
        }

        public void PlayTrackUVAnimation(float speed)
        {
            // Returns without effect when the model, track renderer or its material is missing.
            if (null == this.TankActor.ModelHelper || null == this.TankActor.ModelHelper.TrackRenderer || null == this.TankActor.ModelHelper.TrackRenderer.material)
            {
                return;
            }

            //设置履带贴图动画速度
            this.TankActor.ModelHelper.TrackRenderer.material.SetFloat("Speed", -speed);
        }
    }
}
