/*
 * A MonoBehaviour that keeps serialized references to a model's physics parts: rigidbodies, box
 * colliders, an animation component, named attachment transforms, vent and bullet-spawn
 * transforms, skinned renderers, shadow sizes and a muzzle height. Other code reads and writes
 * these through plain properties, and the setters accept any value, including null. Two lookups,
 * for BodyPoint and HitPoint, turn an enum value into its member name and use it as the key into
 * the shared ModelPointDict. When a point cannot be resolved they return this component's own
 * transform, so callers never get null for an unknown point.
 */
using com.bribevex.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class ModelHelper : MonoBehaviour, IModelComponentData
    {
        /// <summary>
        /// Starts at -1 and nothing in this class reads or changes it.
        /// </summary>
        public int ModelId = -1;
        #region
        /// <summary>
        /// The serialized lists start empty rather than null, so a newly added component can be
        /// iterated before anything is assigned.
        /// </summary>
        [SerializeField]
        private List<Rigidbody> _rigidbodys = new List<Rigidbody>();

        public List<Rigidbody> Rigidbodys
        {
            get
            {
                return _rigidbodys;
            }
            set
            {
                _rigidbodys = value;
            }
        }
        #endregion
        #region
        [SerializeField]
        private List<BoxCollider> _colliders = new List<BoxCollider>();

        public List<BoxCollider> Colliders
        {
            get
            {
                return _colliders;
            }
            set
            {
                _colliders = value;
            }
        }
        #endregion
        #region 
        [SerializeField]
        private UDFAnimation _udfAnimation;

        public UDFAnimation UdfAnimation
        {
            get
            {
                return _udfAnimation;
            }
            set
            {
                _udfAnimation = value;
            }
        }
        #endregion

        #region
        /// <summary>
        /// Keys are enum member names as produced by ToString(). BodyPoint and HitPoint both look
        /// up here, so their names share one key space and a key must match a member name exactly.
        /// </summary>
        [SerializeField]
        private TransformPointDataSerializableDictionary _modelPointDict = new TransformPointDataSerializableDictionary();

        public TransformPointDataSerializableDictionary ModelPointDict
        {
            get
            {
                return _modelPointDict;
            }
            set
            {
                _modelPointDict = value;
            }
        }
        #endregion
        #region
        [SerializeField]
        private List<Transform> _gasVentModelPoints = new List<Transform>();

        public List<Transform> GasVentModelPoints
        {
            get
            {
                return _gasVentModelPoints;
            }
            set
            {
                _gasVentModelPoints = value;
            }
        }

        #endregion
        #region
        [SerializeField]
        private List<Transform> _bulletBornModelPoints = new List<Transform>();

        public List<Transform> BulletBornModelPoints
        {
            get
            {
                return _bulletBornModelPoints;
            }
            set
            {
                _bulletBornModelPoints = value;
            }
        }
        #endregion

        #region
        [SerializeField]
        private List<SkinnedMeshRenderer> _baseRenderers = new List<SkinnedMeshRenderer>();

        public List<SkinnedMeshRenderer> BaseRenderers
        {
            get
            {
                return _baseRenderers;
            }
            set
            {
                _baseRenderers = value;
            }
        }
        #endregion

        #region
        [SerializeField]
        private SkinnedMeshRenderer _trackRenderer;

        public SkinnedMeshRenderer TrackRenderer
        {
            get
            {
                return _trackRenderer;
            }
            set
            {
                _trackRenderer = value;
            }
        }
        #endregion

        #region 
        /// <summary>
        /// Returns the transform stored under bodyPoint's name. It falls back to this object's
        /// transform when the value is not a defined BodyPoint member, when the dictionary is null,
        /// or when the key is absent.
        /// </summary>
        public Transform GetBodyPointTransform(BodyPoint bodyPoint)
        {
            // A value cast from an integer outside the enum would turn into its number under
            // ToString(), which matches no name key, so it is rejected here first.
            if (!Enum.IsDefined(typeof(BodyPoint), bodyPoint)) return this.transform;
            if (ModelPointDict == null || !ModelPointDict.ContainsKey(bodyPoint.ToString()))
            {
                return this.transform;
            }
            else
            {
                return ModelPointDict[bodyPoint.ToString()];
            }
        }
        #endregion

        #region 
        /// <summary>
        /// Resolves the point the same way as GetBodyPointTransform and uses the same fallback to
        /// this object's own transform.
        /// </summary>
        public Transform GetHitPointTransform(HitPoint hitPoint)
        {
            if ((null == this.transform) || !Enum.IsDefined(typeof(HitPoint), hitPoint) 
                || !ModelPointDict.ContainsKey(hitPoint.ToString()))
            {
                return this.transform;
            }
            else
            {
                return ModelPointDict[hitPoint.ToString()];
            }
        }
        #endregion

        #region
        /// <summary>
        /// Both shadow sizes default to (1,1,1) unless they are set in the inspector or through the
        /// setters.
        /// </summary>
        [SerializeField]
        private Vector3 _baseShadowSize = Vector3.one;
        public Vector3 BaseShadowSize
        {
            get
            {
                return _baseShadowSize;
            }
            set
            {
                _baseShadowSize = value;
            }
        }
        [SerializeField]
        private Vector3 _turretShadowSize = Vector3.one;
        public Vector3 TurretShadowSize
        {
            get
            {
                return _turretShadowSize;
            }
            set
            {
                _turretShadowSize = value;
            }
        }
        [SerializeField]
        float _muzzleY;
        public float MuzzleY
        {
            get
            {
                return _muzzleY;
            }
            set
            {
                _muzzleY = value;
            }
        }
        #endregion
    }
}
