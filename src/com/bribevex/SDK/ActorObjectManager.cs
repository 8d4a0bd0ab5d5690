/*
 * Creates actor controllers of several kinds (plain, bullet, 2D UI, 3D UI and tank variants) and
 * registers each one with the base manager. The constructor first ensures a container transform
 * exists under the given root. Every factory method then follows the same order: request a new
 * GUID of the actor object type from ManagerMediator.GuidGenerator, build the actor model and its
 * controller, add the controller through the inherited Add, and return it.
 */
namespace com.bribevex.SDK
{
    using UnityEngine;
    
    using com.bribevex.Common;
    using com.bribevex.Core;
    
    public class ActorObjectManager : ObjectManager<IActorController>
    {
        #region Static

        /// <summary>
        /// The name of the child transform that serves as the container for actor objects; the
        /// constructor looks up and creates the child by this exact string.
        /// </summary>
        private const string ActorObjectRootName = "ActorObjectRoot";

        /// <summary>
        /// Assigned only in the constructor and readonly afterwards, so every actor created later
        /// shares this same container.
        /// </summary>
        private readonly Transform _rootTransform = null;
        public Transform RootTransform
        {
            get { return _rootTransform; }
        }

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Transform.Find matches direct children by name, so an existing ActorObjectRoot is reused
        /// instead of duplicated when several managers share one root. A null rootTransform fails
        /// on the Find call.
        /// </summary>
        public ActorObjectManager(Transform rootTransform)
        {
            _rootTransform = rootTransform.Find(ActorObjectRootName);
            if (null == _rootTransform)
            {
                // A new GameObject starts at the scene root, so the next line must reparent it
                // under rootTransform to keep the hierarchy grouped.
                _rootTransform = new GameObject(ActorObjectRootName).transform;
                _rootTransform.parent = rootTransform;
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// The GUID is generated before the Actor is built, so each call consumes one id even
        /// though the actor itself is built from the model id.
        /// </summary>
        public IActorController CreateActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
        {
            ActorController ret = new ActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new Actor(modelId, bornPosition, bornRotation, bornScale));
            Add(ret);

            return ret;
        }

        public IActorController CreateActor(string prefabPath, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
        {
            ActorController ret = new ActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new Actor(prefabPath, bornPosition, bornRotation, bornScale));
            Add(ret);

            return ret;
        }

        public IActorController CreateActor(PrefabPool prefabPool, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
        {
            ActorController ret = new ActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new Actor(prefabPool, bornPosition, bornRotation, bornScale));
            Add(ret);

            return ret;
        }

        /// <summary>
        /// The scene tank GUID goes only to the controller, not to the BulletActor model. The
        /// result is typed as the interface, unlike the UI factories below.
        /// </summary>
        public IActorController CreateBulletActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bronScale, ulong sceneTankActorGuid)
        {
            var ret = new BulletActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new BulletActor(modelId, bornPosition, bornRotation, bronScale), sceneTankActorGuid);
            Add(ret);

            return ret;
        }

        /// <summary>
        /// Returns the concrete controller type so callers can reach UI-specific members without
        /// casting.
        /// </summary>
        public UI2DActorController CreateUI2DActor(int modelId, GameObject uiStand, Vector3 bornPosition, Vector3 bornRotation)
        {
            UI2DActorController ret = new UI2DActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new UI2DActor(modelId, uiStand, bornPosition, bornRotation));
            Add(ret);

            return ret;
        }

        public UI2DActorController CreateUI2DActor(string prefabResourcePath, GameObject uiStand, Vector3 bornPosition, Vector3 bornRotation)
        {
            UI2DActorController ret = new UI2DActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new UI2DActor(prefabResourcePath, uiStand, bornPosition, bornRotation));
            Add(ret);

            return ret;
        }

        /// <summary>
        /// With useTuZhuang true and no data, the default lookup runs; with useTuZhuang false, null
        /// is passed even if data is supplied.
        /// </summary>
        public UI2DTankActorController CreateUI2DTankActor(int modelId, GameObject uiStand, bool useTuZhuang = true, TankActorTuZhuangData tuZhuangData = null, bool isShowFlowLight = false)
        {
            UI2DTankActorController ret = new UI2DTankActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new UI2DTankActor(modelId, uiStand, useTuZhuang ? (tuZhuangData ?? GetDefaultTuZhuangData()) : null, isShowFlowLight));
            Add(ret);

            return ret;
        }

        public UI3DActorController CreateUI3DActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData)
        {
            UI3DActorController ret = new UI3DActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new UI3DActor(modelId, camera, uiTransformData));
            Add(ret);

            return ret;
        }

        public UI3DActorController CreateUI3DActor(string prefabResourcePath, Camera camera, TransformHelper.TransformData uiTransformData)
        {
            UI3DActorController ret = new UI3DActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new UI3DActor(prefabResourcePath, camera, uiTransformData));
            Add(ret);

            return ret;
        }

        public UI3DTankActorController CreateUI3DTankActor(int modelId, Camera camera, TransformHelper.TransformData uiTransformData, bool useTuZhuang = true, TankActorTuZhuangData tuZhuangData = null, bool isShowFlowLight = false)
        {
            // Unlike the 2D tank factory, a null tuZhuangData is passed through as null, with no
            // default lookup.
            UI3DTankActorController ret = new UI3DTankActorController(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Actor), new UI3DTankActor(modelId, camera, uiTransformData, useTuZhuang ? tuZhuangData : null, isShowFlowLight));
            Add(ret);

            return ret;
        }

        #endregion

        #region Private

        /// <summary>
        /// Only logs an error and returns null, so the tank actor receives null data.
        /// </summary>
        private TankActorTuZhuangData GetDefaultTuZhuangData()
        {
            LogManager.LogError("未找到与场景匹配的涂装类型");

            return null;
        }
        #endregion
    }
}
