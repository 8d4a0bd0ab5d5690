/*
 * Tank version of the 3D UI controller. It announces itself through UISignalManager and exposes
 * its transform, camera, render texture and UI transform data to listeners through
 * IUI3DActorController. InitModelComponents turns off gravity and collision and dispatches the
 * show signal. Destroy dispatches the hide signal and then runs the tank teardown. HideOnUI here
 * only dispatches the signal and does not hide the model.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class UI3DTankActorController : TankActorController, IUI3DActorController
    {
        public UI3DTankActor UI3DTankActor
        {
            get
            {
                return this.IActor as UI3DTankActor;
            }
        }

        public Transform Transform
        {
            get
            {
                return this.UI3DTankActor.Transform;
            }
        }

        public Camera Camera
        {
            get
            {
                return this.UI3DTankActor.Camera;
            }
        }

        public RenderTexture RenderTexture
        {
            get
            {
                // Null when the actor has no camera; otherwise it is the camera's target texture.
                if (null != this.UI3DTankActor.Camera)
                {
                    return this.UI3DTankActor.Camera.targetTexture;
                }
                return null;
            }
        }

        public TransformHelper.TransformData TransformData
        {
            get
            {
                return this.UI3DTankActor.UITransformData;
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

        public UI3DTankActorController(ulong guid, IActor actor)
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
            // Sends the hide signal only; the model's visibility is left unchanged here.
            Singleton<UISignalManager>.Instance.HideUI3DActorSignal.Dispatch(this);
        }

        protected override bool IsNeedPlayAnimationAudio()
        {
            return false;
        }
    }
}
