/*
 * Shows an actor in a 3D UI view by announcing the controller to UI code through UISignalManager.
 * The show signal is dispatched during InitModelComponents and the hide signal during Destroy.
 * Listeners receive the controller itself and read the transform, camera, render texture and UI
 * transform data that it exposes through IUI3DActorController. Gravity and collision are turned
 * off, and animation audio is disabled.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class UI3DActorController : ActorController, IUI3DActorController
    {
        public UI3DActor UI3DActor
        {
            get
            {
                return this.IActor as UI3DActor;
            }
        }

        public Transform Transform
        {
            get
            {
                return this.UI3DActor.Transform;
            }
        }

        public Camera Camera
        {
            get
            {
                return this.UI3DActor.Camera;
            }
        }

        public RenderTexture RenderTexture
        {
            get
            {
                // Null when the actor has no camera; otherwise it is the texture that camera
                // renders into.
                if (null != this.UI3DActor.Camera)
                {
                    return this.UI3DActor.Camera.targetTexture;
                }
                return null;
            }
        }

        public TransformHelper.TransformData TransformData
        {
            get
            {
                return this.UI3DActor.UITransformData;
            }
        }

        /// <summary>
        /// Stored for outside code; nothing in this class reads or writes it.
        /// </summary>
        public Transform UIFloor
        {
            get;
            set;
        }

        public UI3DActorController(ulong guid, IActor actor)
            : base(guid, actor)
        {
        }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            this.EnableGravity(false);
            this.EnableCollider(false);
            this.ShowOnUI();
        }

        public override void Destroy()
        {
            this.HideOnUI();
            base.Destroy();
        }

        private void ShowOnUI()
        {
            // Listeners run before Show(true), while the model still has its earlier visibility.
            Singleton<UISignalManager>.Instance.ShowUI3DActorSignal.Dispatch(this);
            this.Show(true);
        }

        public void HideOnUI()
        {
            // The hide signal is sent before the model is hidden; Destroy calls this before the
            // base teardown.
            Singleton<UISignalManager>.Instance.HideUI3DActorSignal.Dispatch(this);
            this.Show(false);
        }

        /// <summary>
        /// Animation audio is disabled for this actor.
        /// </summary>
        protected override bool IsNeedPlayAnimationAudio()
        {
            return false;
        }
    }
}
