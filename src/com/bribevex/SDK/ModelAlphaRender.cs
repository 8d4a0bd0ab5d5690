/*
 * Fades a model's material alpha and an added rim-glow material between preset levels over time.
 * StartToChangeAlpha reads start and end values from the two tables, then either applies the end
 * values at once or sets per-second speeds and enables the component. FixedUpdate steps the values
 * and disables the component when done. SetAlpha adds the rim material while rim alpha is non-zero
 * and restores the saved materials and render queue when it returns to zero. Init runs on the
 * first call only; it picks the renderer and saves its materials.
 */
using System;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class ModelAlphaRender : MonoBehaviour
    {
        private const string AlphaParamName = "_Alpha";

        [SerializeField]
        private string _rimGlowShaderName = "Custom/Model/RimGlow_Additive";

        /// <summary>
        /// 剪影透明度设置
        /// </summary>
        private static readonly float[,] RimAlpha = new[,]
            {
                {0.0f, 0.3f, 0.2f},
                {0f, 0f, 0f}
            };
        /// <summary>
        /// 模型透明度设置
        /// </summary>
        private static readonly float[,] ModelAlpha = new[,]
            {
                {1.0f, 0.3f, 0.1f},
                {0.25f, 0.0f, 0.0f}
            };

        #region member

        /// <summary>
        /// Seconds left in the current fade. FixedUpdate counts it down and ends the fade at zero.
        /// </summary>
        [Range(0, 5), SerializeField]
        private float _fadeTime = 0;

        private float _rimAlphaFrom;
        private float _rimAlphaTo;
        private float _rimAlphaSpeed;
        private float _rimAlphaValue;

        private float _modelAlphaFrom;
        private float _modelAlphaTo;
        private float _modelAlphaSpeed;
        private float _modelAlphaValue;

        private Renderer _renderer;
        private Material[] _savedMaterials;

        private Material _modelMaterial;
        private int _modelMaterialRenderQueue;

        private const int ModelShaderRenderQueue = 2900;
        private Material _rimMaterial;

        private bool _isInitilized;
        #endregion

        /// <summary>
        /// Update
        /// </summary>
        private void FixedUpdate()
        {
            // Inside FixedUpdate, Unity returns the fixed timestep here.
            float deltaTimeInSeconds = Time.deltaTime;

            _fadeTime -= deltaTimeInSeconds;
            _modelAlphaValue += _modelAlphaSpeed * deltaTimeInSeconds;
            _rimAlphaValue += _rimAlphaSpeed * deltaTimeInSeconds;

            // The fade ends when time runs out or both values reach their targets. The values are
            // snapped to the exact targets before the last write, and the component disables
            // itself so FixedUpdate stops until the next StartToChangeAlpha.
            if (_fadeTime <= 0
                || (MathUtils.IsEqual(_modelAlphaValue, _modelAlphaTo) && MathUtils.IsEqual(_rimAlphaValue, _rimAlphaTo)))
            {
                _modelAlphaValue = _modelAlphaTo;
                _rimAlphaValue = _rimAlphaTo;

                SetAlpha();

                enabled = false;
            }
            else
            {
                SetAlpha();
            }
        }

        private void SetAlpha()
        {
            MaterialHelper.SetMainColorAlpha(_modelMaterial, _modelAlphaValue);

            // With no rim alpha, the original materials and render queue come back and the rim
            // material is dropped, so the next non-zero rim value builds a new one.
            if (MathUtils.IsEqual(_rimAlphaValue, 0f))
            {
                _renderer.materials = _savedMaterials;
                _modelMaterial.renderQueue = _modelMaterialRenderQueue;
                _rimMaterial = null;

                return;
            }

            if (null == _rimMaterial)
            {
                // The rim material is appended after the saved materials. The model material is
                // moved to ModelShaderRenderQueue while the rim material is present.
                _rimMaterial = new Material(Shader.Find(_rimGlowShaderName));
                var materials = new Material[_savedMaterials.Length + 1];
                _savedMaterials.CopyTo(materials, 0);
                materials[materials.Length - 1] = _rimMaterial;
                _renderer.materials = materials;
                _modelMaterial.renderQueue = ModelShaderRenderQueue;
            }

            if (null != _rimMaterial)
            {
                _rimMaterial.SetFloat(AlphaParamName, _rimAlphaValue);
            }
        }

        public enum ModelType
        {
            Normal = 0,
            Shadow
        }

        public enum AlphaType
        {
            None = 0,
            Half,
            Full
        }

        /// <summary>
        /// 开始改变透明度
        /// </summary>
        public void StartToChangeAlpha(ModelType modelType, AlphaType from, AlphaType to, float timeInSeconds)
        {
            // Undefined enum values are rejected before they can index the tables.
            if (!TypeUtils.IsEnumDefined(from) || !TypeUtils.IsEnumDefined(to)
                || !TypeUtils.IsEnumDefined(modelType))
            {
                LogManager.LogError(new object[] { "Invalid param for StartToChangeAlpha from ", from, " to ", to, " modelType ", modelType });
                return;
            }

            if (!_isInitilized)
            {
                // Only the first call initializes, so the renderer type is fixed by that call's
                // modelType.
                Init(modelType);
            }

            // Rows are indexed by ModelType and columns by AlphaType, so a new enum value needs a
            // matching table entry. Normal from None to Full reads model alpha 1.0 to 0.1 and rim
            // alpha 0.0 to 0.2.
            _rimAlphaFrom = RimAlpha[(int)modelType, (int)from];
            _modelAlphaFrom = ModelAlpha[(int)modelType, (int)from];

            _rimAlphaTo = RimAlpha[(int)modelType, (int)to];
            _modelAlphaTo = ModelAlpha[(int)modelType, (int)to];

            _fadeTime = timeInSeconds;
            // An inactive object gets no FixedUpdate, so it jumps straight to the target, just as
            // a zero or negative time does.
            if (_fadeTime <= 0 || !gameObject.activeInHierarchy)
            {
                _rimAlphaValue = _rimAlphaTo;
                _modelAlphaValue = _modelAlphaTo;

                SetAlpha();

                return;
            }

            _rimAlphaValue = _rimAlphaFrom;
            _modelAlphaValue = _modelAlphaFrom;

            // Speeds are linear per second: model alpha going from 1.0 to 0.1 over 0.5 s gives
            // -1.8 per second.
            _rimAlphaSpeed = (_rimAlphaTo - _rimAlphaFrom) / timeInSeconds;
            _modelAlphaSpeed = (_modelAlphaTo - _modelAlphaFrom) / timeInSeconds;

            enabled = true;
        }

        /// <summary>
        ///  初始化
        /// </summary>
        private void Init(ModelType modelType)
        {
            switch (modelType)
            {
                case ModelType.Normal:
                    _renderer = transform.GetComponent<SkinnedMeshRenderer>();
                    break;
                case ModelType.Shadow:
                    _renderer = transform.GetComponent<MeshRenderer>();
                    break;
            }

            // The renderer's materials array is kept so SetAlpha can rebuild or restore it.
            // _modelMaterial is the renderer's first material.
            _savedMaterials = _renderer.materials;

            _modelMaterial = _renderer.material;

            // This queue is restored whenever rim alpha returns to zero.
            _modelMaterialRenderQueue = _modelMaterial.renderQueue;

            _isInitilized = true;
        }
    }
}
