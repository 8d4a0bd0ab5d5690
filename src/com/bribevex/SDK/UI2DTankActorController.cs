/*
 * Tank version of the 2D UI placement. It parents the tank under its UI stand with a neutral local
 * pose, turns off gravity and collision, and takes the stand's layer. If the stand has a
 * SetOrderInLayerComponent, that component is asked to recompute first. ShowOnUI here does not
 * call MakeModelTopOfUI, but Destroy still calls StopMakeModelTopOfUI. Destroy does not call
 * HideOnUI before the tank base teardown.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class UI2DTankActorController : TankActorController
    {
        public UI2DTankActor UI2DTankActor
        {
            get
            {
                return this.IActor as UI2DTankActor;
            }
        }

        public Transform Transform
        {
            get
            {
                return this.UI2DTankActor.Transform;
            }
        }

        public UI2DTankActorController(ulong guid, IActor actor)
            : base(guid, actor)
        {
        }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            this.EnableGravity(false);
            this.EnableCollider(false);

            // Unlike the generic UI2D controller, a missing stand just skips placement, with no
            // error logged.
            if (null == this.UI2DTankActor.UIStand)
            {
                return;
            }

            GameObjectHelper.SetLayer(this.IActor.Transform.gameObject, this.UI2DTankActor.UIStand.gameObject.layer);
            this.ShowOnUI(this.UI2DTankActor.UIStand.gameObject);
        }

        public override void Destroy()
        {
            // Guarded because the transform may already be cleared.
            if (null != this.IActor.Transform)
            {
                UIUtils.StopMakeModelTopOfUI(this.IActor.Transform);
            }
            base.Destroy();
        }

        public void ShowOnUI(GameObject uiStand)
        {
            if (null == uiStand)
            {
                LogManager.LogError("invalid ui tank root");
                return;
            }

            // The stand's sorting component, if present, recomputes its order before the model is
            // attached.
            SetOrderInLayerComponent order = uiStand.GetComponent<SetOrderInLayerComponent>();
            if (null != order)
            {
                order.AutoSet();
            }

            this.IActor.Transform.parent = uiStand.transform;
            this.IActor.Transform.localPosition = Vector3.zero;
            this.IActor.Transform.localEulerAngles = Vector3.zero;
            this.IActor.Transform.localScale = Vector3.one;
            this.Show(true);
        }

        /// <summary>
        /// Detaches and hides; it is not called by Destroy in this class.
        /// </summary>
        public void HideOnUI()
        {
            this.IActor.Transform.parent = null;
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
