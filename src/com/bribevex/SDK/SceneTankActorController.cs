/*
 * Scene tank controller that moves its model to layer 15 on init and picks a looping animation
 * each tick from death state and speed. It also keeps a list of bullet guids whose controllers
 * follow the tank's layer. Bullets add themselves to this list when constructed and remove
 * themselves on Destroy (see BulletActorController). ResetInMovie returns the tank to a hidden,
 * stopped pose with the turret reset, without destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class SceneTankActorController : TankActorController
    {
        public SceneTankActor SceneTankActor
        {
            get
            {
                return this.IActor as SceneTankActor;
            }
        }

        /// <summary>
        /// Filled and emptied only by BulletActorController; it can only be replaced from inside
        /// this class.
        /// </summary>
        public List<ulong>  BulletActorGuids
        {
            get;
            private set;
        }

        public SceneTankActorController(ulong guid, IActor actor)
            : base(guid, actor)
        {
            BulletActorGuids = new List<ulong>();
        }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            // Uses GameObjectHelper directly rather than the overridden SetLayer, so registered
            // bullets are not relayered here.
            GameObjectHelper.SetLayer(this.IActor.Transform.gameObject, 15);
            this.SetCombatJianZhu();
        }

        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            this.TickAnimation();
        }

        private void SetCombatJianZhu()
        {
        }

        public override void SetLayer(int layer)
        {
            base.SetLayer(layer);
            // Each bullet controller is looked up by guid; guids that no longer resolve are
            // skipped.
            foreach (var bulletActorGuid in BulletActorGuids)
            {
                var bulletActorController = ManagerMediator.ActorObjectManager.GetObjectByGUID(bulletActorGuid);
                if (null != bulletActorController)
                {
                    bulletActorController.SetLayer(layer);
                }
            }
        }

        public void ResetInMovie()
        {
            this.EndMove();
            this.Show(false);
            this.StopRotate();
            this.StopPlayAnimation();
            this.RemoveAllEffect();
            this.ResetTurret();
        }

        #region Animation

        protected void TickAnimation()
        {
            // Nothing is chosen when the model is missing or inactive, when running under the
            // EditorBuilder entrance, or when auto-play is off.
            if (null == this.IActor.Transform || !this.IActor.Transform.gameObject.activeSelf || ContextEntranceUtils.Entrance == Entrance.EditorBuilder || !this.SceneTankActor.IsAutoPlayAnimation)
            {
                return;
            }

            // Priority is dead, then moving, then standing. Each branch starts its clip only over
            // a clip of a lower group or over no clip at all. Example: a moving tank already
            // playing Walk_ZhuiJi counts as moving, so Walk is not restarted.
            if (this.TankActor.IsDead)
            {
                // DeathStand replaces move or stand clips, or fills silence. It never overrides
                // DeathWeak or DeathStrong, and it does not interrupt other non-looping clips.
                if (!this.IsPlayDeadAnimation() && (this.IsPlayMoveAnimation() || this.IsPlayStandAnimation() || !this.IsPlayingAnimation()))
                {
                    this.PlayAnimation(AnimationId.DeathStand, true, true);
                }
            }
            else if (this.Speed > 0.0f)
            {
                if (!this.IsPlayMoveAnimation() && (this.IsPlayStandAnimation() || !this.IsPlayingAnimation()))
                {
                    this.PlayAnimation(AnimationId.Walk, true, true);
                }
            }
            else if (!this.IsPlayStandAnimation())
            {
                // Stand replaces a move clip or fills silence. Stop and Turn count as standing, so
                // they are left to play.
                if (this.IsPlayMoveAnimation() || !this.IsPlayingAnimation())
                {
                    this.PlayAnimation(AnimationId.Stand, true);
                }
            }
        }

        public bool IsPlayMoveAnimation()
        {
            return this.IsPlayingAnimation(AnimationId.Walk) || this.IsPlayingAnimation(AnimationId.Walk_ZhuiJi);
        }

        public bool IsPlayStandAnimation()
        {
            return this.IsPlayingAnimation(AnimationId.Stand) || this.IsPlayingAnimation(AnimationId.Stop) || this.IsPlayingAnimation(AnimationId.Turn);
        }

        private bool IsPlayDeadAnimation()
        {
            return this.IsPlayingAnimation(AnimationId.DeathWeak) || this.IsPlayingAnimation(AnimationId.DeathStrong) || this.IsPlayingAnimation(AnimationId.DeathStand);
        }

        #endregion
    }
}
