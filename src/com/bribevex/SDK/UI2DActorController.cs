/*
 * Places a generic actor inside a 2D UI. On init it turns off gravity and collision, takes the UI
 * stand's layer, parents the model under the stand with a neutral local pose, and asks UIUtils to
 * draw it above the UI. Destroy detaches and hides the model before the base teardown. Animation
 * audio is disabled for this actor.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class UI2DActorController : ActorController
    {
        public UI2DActor UI2DActor
        {
            get
            {
                return this.IActor as UI2DActor;
            }
        }

        public UI2DActorController(ulong guid, IActor actor)
            : base(guid, actor)
        {
        }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            this.EnableGravity(false);
            this.EnableCollider(false);

            if (null != this.UI2DActor.UIStand)
            {
                GameObjectHelper.SetLayer(this.IActor.Transform.gameObject, this.UI2DActor.UIStand.gameObject.layer);
            }
            // Without a stand, ShowOnUI logs an error and the model stays unparented and unshown.
            this.ShowOnUI(null != this.UI2DActor.UIStand ? this.UI2DActor.UIStand.gameObject : null);
        }

        public override void Destroy()
        {
            this.HideOnUI();
            base.Destroy();
        }

        public void ShowOnUI(GameObject uiStand)
        {
            if (null == uiStand)
            {
                LogManager.LogError("invalid ui tank root");
                return;
            }

            // Zeroing the local position and angles and setting unit scale puts the model exactly
            // at the stand's origin, at the stand's size.
            this.IActor.Transform.parent = uiStand.transform;
            this.IActor.Transform.localPosition = Vector3.zero;
            this.IActor.Transform.localEulerAngles = Vector3.zero;
            this.IActor.Transform.localScale = Vector3.one;
            UIUtils.MakeModelTopOfUI(this.IActor.Transform);
            this.Show(true);
        }

        public void HideOnUI()
        {
            // Detaches from the stand before hiding, so the stand no longer carries the model.
            this.IActor.Transform.parent = null;
            this.Show(false);
        }

        /// <summary>
        /// Disables animation audio for this actor.
        /// </summary>
        protected override bool IsNeedPlayAnimationAudio()
        {
            return false;
        }
    }
}
