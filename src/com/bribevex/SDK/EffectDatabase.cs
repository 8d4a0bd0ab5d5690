/*
 * Holds one effect row, filled from a table through MapData or edited in the inspector. Enum
 * settings are kept in serialized strings, each paired with a cached enum value. Each getter
 * reparses the string whenever the cached value's name no longer matches it, so code that writes
 * only the string (MapData, Clear) is picked up on the next read. Copies are memberwise, and every
 * field is a value type or an immutable string.
 */
using System.IO;
using UnityEngine;
using System;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [Serializable]
    public class EffectDatabase : ICopyInterface
    {
        // 预制名字
        public string EffectResourcePath;

        // 枚举类型的字符串,不可更改成枚举类型
        [SerializeField]
        private string _sortingLayerTypeString = SortingLayerType.Default.ToString();

        /// <summary>
        /// Starts at the enum's default value. The first UISortingLayerType read compares that
        /// value's name with _sortingLayerTypeString and reparses if they differ.
        /// </summary>
        private SortingLayerType _sortingLayerType;

        // 资源的类型
        [SerializeField]
        private string _effectTypeString = TypeUtils.GetEnumInvalid<EffectType>().ToString();

        private EffectType _effectType = TypeUtils.GetEnumInvalid<EffectType>();

        // 延时时间
        public float DelayTime;

        // 资源持续时间
        public float DurationTime;

        // 资源角度
        public Vector3 RotationEulerAngle;

        // 资源偏移
        public Vector3 PositionOffset;

        // 粒子缩放
        public Vector3 EffectScale = Vector3.one;

        // 随机选择的身体点
        [SerializeField]
        private string _bodyPointString = TypeUtils.GetEnumInvalid<BodyPoint>().ToString();

        private BodyPoint _bodyPoint = TypeUtils.GetEnumInvalid<BodyPoint>();

        // 是否为UI层
        public bool IsUIEffect
        {
            // Decided only from the resource path by PathUtils.IsUIPrefabPath, so changing
            // EffectResourcePath can change this value.
            get { return PathUtils.IsUIPrefabPath(EffectResourcePath); }
        }

        // UI层的Layer顺序
        public SortingLayerType UISortingLayerType
        {
            get
            {
                // Example: MapData has set the string to a new layer name while the cache still
                // holds Default. The names differ, so the string is parsed, with
                // SortingLayerType.Default passed as the fallback.
                if (string.Compare(_sortingLayerType.ToString(), _sortingLayerTypeString, StringComparison.Ordinal) != 0)
                {
                    _sortingLayerType = StringUtils.ToEnum(_sortingLayerTypeString, SortingLayerType.Default);
                }
                return _sortingLayerType;
            }
            // The setter writes both the cache and the string, so the next get finds them equal
            // and skips the parse.
            set
            {
                _sortingLayerType = value;
                _sortingLayerTypeString = value.ToString();
            }
        }

        public string CameraShakeResourcePath;
        public float CameraShakeTime;

        /// <summary>
        /// Kept as an int so the table parser can fill it through MapData. Any non-zero value reads
        /// back as true.
        /// </summary>
        [SerializeField]
        private int _isFadeOut;

        // 是否渐变消失
        public bool IsFadeOut
        {
            get { return _isFadeOut != 0; }
            set { _isFadeOut = value ? 1 : 0; }
        }

        #region get

        public EffectType EffectType
        {
            get
            {
                // Because of this check, Clear only has to reset _effectTypeString; the stale
                // cached value is corrected on the next read.
                if (string.Compare(_effectType.ToString(), _effectTypeString, StringComparison.Ordinal) != 0)
                {
                    _effectType = StringUtils.ToEnum<EffectType>(_effectTypeString,
                        TypeUtils.GetEnumInvalid<EffectType>());
                }
                return _effectType;
            }
            set
            {
                _effectType = value;
                _effectTypeString = value.ToString();
            }
        }

        /// <summary>
        /// Read-only. It is set only through _bodyPointString, from MapData or the inspector, with
        /// the invalid enum value passed as the parse fallback.
        /// </summary>
        public BodyPoint BodyPoint
        {
            get
            {
                if (string.Compare(_bodyPoint.ToString(), _bodyPointString, StringComparison.Ordinal) != 0)
                {
                    _bodyPoint = StringUtils.ToEnum<BodyPoint>(_bodyPointString, TypeUtils.GetEnumInvalid<BodyPoint>());
                }
                return _bodyPoint;
            }
        }

        /// <summary>
        /// For example, a resource path "Effects/Fire.prefab" gives "Fire".
        /// </summary>
        public string EffectName
        {
            get { return Path.GetFileNameWithoutExtension(EffectResourcePath); }
        }
        #endregion
        #region fun

        public object ShallowCopy()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// A memberwise clone is enough here, because no field refers to shared mutable state.
        /// </summary>
        public object DeepCopy()
        {
            return ShallowCopy();
        }

        /// <summary>
        /// Reads the columns of row lineIndex in this fixed order, so the order of the calls must
        /// match the table's columns. Rotation, scale and sorting layer are not read from the table
        /// and keep their current values.
        /// </summary>
        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref EffectResourcePath);
            s.Parse(lineIndex, ref _effectTypeString);
            s.Parse(lineIndex, ref _bodyPointString);
            s.Parse(lineIndex, ref DelayTime);
            s.Parse(lineIndex, ref DurationTime);
            s.Parse(lineIndex, ref PositionOffset.x);
            s.Parse(lineIndex, ref PositionOffset.y);
            s.Parse(lineIndex, ref PositionOffset.z);
            s.Parse(lineIndex, ref _isFadeOut);
            s.Parse(lineIndex, ref CameraShakeResourcePath);
            s.Parse(lineIndex, ref CameraShakeTime);
        }

        /// <summary>
        /// Resets to the same defaults the field initializers use. The body point cache is reset
        /// directly, and the effect type cache is left for its getter to refresh.
        /// </summary>
        public void Clear()
        {
            EffectResourcePath = string.Empty;
            _effectTypeString = TypeUtils.GetEnumInvalid<EffectType>().ToString();
            _bodyPointString = TypeUtils.GetEnumInvalid<BodyPoint>().ToString();
            DelayTime = 0.0f;
            DurationTime = 0.0f;
            PositionOffset = Vector3.zero;
            RotationEulerAngle = Vector3.zero;
            EffectScale = Vector3.one;
            _isFadeOut = 0;
            _bodyPoint = TypeUtils.GetEnumInvalid<BodyPoint>();
            CameraShakeResourcePath = string.Empty;
            CameraShakeTime = 0.0f;
        }
        #endregion
    }
}
