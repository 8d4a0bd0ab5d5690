/*
 * Controls a projectile actor tied to the scene tank whose guid it is given. The constructor adds
 * the bullet's guid to that tank's bullet list, InitModelComponents copies the tank's layer, and
 * Destroy removes the guid again. The bullet moves in one of two ways: Move runs a straight
 * position tween, and BethelMove starts a quadratic curve that Tick advances each frame through
 * SPGBulletFlyInfo. Destroy stops motion, animation, effects and the task-queue group named by
 * ToString(), returns the GameObject to its prefab pool, and then clears the pool and transform
 * references.
 */
using UnityEngine;
using DG.Tweening;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class BulletActorController : ActorController
    {
        /// <summary>
        /// Created once in the constructor; Destroy resets it rather than replacing it, so the same
        /// instance serves every later flight.
        /// </summary>
        public readonly SPGBulletFlyInfo              BulletFlyInfo;

        public BulletActor BulletActor
        {
            get
            {
                // Null when the wrapped actor is not a BulletActor.
                return (IActor as BulletActor);
            }
        }

        public ulong SceneTankActorGuid
        {
            get;
            set;
        }

        public BulletActorController(ulong guid, IActor actor, ulong sceneTankActorGuid)
            : base(guid, actor)
        {
            SceneTankActorGuid = sceneTankActorGuid;
            // Registration only happens if the tank already exists at this point. An unregistered
            // bullet is never relayered by the tank's SetLayer.
            var sceneTank = ManagerMediator.ActorObjectManager.GetObjectByGUID(SceneTankActorGuid) as SceneTankActorController;
            if (null != sceneTank)
            {
                sceneTank.BulletActorGuids.Add(Guid);
            }


            this.BulletFlyInfo = new SPGBulletFlyInfo();
        }

        public override void InitModelComponents()
        {
            base.InitModelComponents();
            var sceneTank = ManagerMediator.ActorObjectManager.GetObjectByGUID(SceneTankActorGuid) as SceneTankActorController;
            if (null != sceneTank)
            {
                // Takes the owner's current layer. Later layer changes reach the bullet through
                // SceneTankActorController.SetLayer, which walks BulletActorGuids.
                this.SetLayer(sceneTank.IActor.Transform.gameObject.layer);
            }
        }

        public override void Destroy()
        {
            var sceneTank = ManagerMediator.ActorObjectManager.GetObjectByGUID(SceneTankActorGuid) as SceneTankActorController;
            if (null != sceneTank)
            {
                // Unregisters before teardown so the tank's SetLayer stops looking this bullet up.
                sceneTank.BulletActorGuids.Remove(Guid);
            }
            this.EndMove();

            this.Show(false);
            this.StopRotate();
            this.BulletFlyInfo.Reset();
            this.StopPlayAnimation();
            this.RemoveAllEffect();
            ManagerMediator.TaskQueueManager.StopGroup(this.ToString());

            // Despawns only when both a pool and a transform are present. Both are then cleared,
            // so a repeated call does not despawn the same object twice.
            if (null != this.IActor.PrefabPool && null != this.IActor.Transform)
            {
                this.IActor.PrefabPool.Despawn(this.IActor.Transform.gameObject);
            }
            this.IActor.PrefabPool = null;
            this.IActor.Transform = null;
        }

        public void Move(Vector3 from, Vector3 to, float time, Ease ease = Ease.Linear, float delayTime = 0.0f, System.Action endAction = null)
        {
            // Turns toward the destination before the tween starts, so the bullet faces its
            // straight flight path from the first frame.
            this.IActor.Transform.LookAt(to);
            TweenBase.DoPositionActing(this.IActor.Transform.gameObject, from, to, time, ease, delayTime, endAction);
        }

        public void BethelMove(Vector3 p0, Vector3 p1, Vector3 p2, float time, System.Action call = null)
        {
            if (null == BulletFlyInfo)
            {
                return;
            }
            BulletFlyInfo.Play(p0,p1,p2,time,call);
        }

        public override void Tick(float deltaTimeInSecond)
        {
            base.Tick(deltaTimeInSecond);
            // The curve is advanced after the base tick, once per frame, on the current transform.
            this.OnSpgBulletFly(deltaTimeInSecond);
        }

        private void OnSpgBulletFly(float deltaTimeInSecond)
        {
            if (null == BulletFlyInfo)
            {
                return;
            }
            BulletFlyInfo.Tick(IActor.Transform, deltaTimeInSecond);
        }
    }
}
