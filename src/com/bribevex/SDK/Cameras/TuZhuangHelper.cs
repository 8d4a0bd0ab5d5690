/*
 * Swaps a renderer's main texture for one loaded by path through the project's resource loaders.
 * ChangeTuZhuang hands the ChangeTuZhuangAsyn coroutine to a static coroutine starter. The
 * coroutine releases the previous main-texture loader, starts a new load, waits for it and assigns
 * the asset as _MainTex. Loaders are kept in fields so OnDestroy can release them. ShaderData
 * groups values whose names mirror the shader property constants.
 */
using UnityEngine;
using System.Collections;
using com.bribevex.Common;


namespace com.bribevex.SDK.Cameras
{
    public class TuZhuangHelper : MonoBehaviour
    {
        /// <summary>
        /// Plain value holder; several fields line up with the property-name constants below, such
        /// as IllumFactor with _IllumFactor and the Light fields with the _Light names.
        /// </summary>
        public class ShaderData
        {
            public bool IsShowLight = false;
            public bool IsDead = false;
            public float IllumFactor = 0f;
            public string TuZhuangPath;
            public float MainSaturationAmount = 0f;
            public float BlendSaturationAmount = 0f;
            public float MainNonDangBanSaturationAmount = 0f;
            public float LightPower;
            public Color LightColor;
            public float LightInterval;
            public float LightDuration;
            public float LightSpeedX;
            public float LightSpeedY;
            public float LightOffSetX = 0f;
            public float LightOffSetY = 0f;
            
        }

        #region 基础方法

        private const string BlendTexName = "_BlendTex";
        private const string IllumFactorName = "_IllumFactor";
        private const string MainTexSaturationAmountName = "_MainTexSaturationAmount";
        private const string BlendSaturationAmountName = "_BlendSaturationAmount";
        private const string MainTexNonDangBanSaturationAmount = "_MainTexNonDangBanSaturationAmount";
        private const string DeadOnName = "DEAD_ON";
        private const string TuZhuangOnName = "TUZHUANG_ON";
        //光效
        private const string ShowLightOnName = "LIGHT_ON";
        private const string LightTexName = "_LightTex";
        private const string LightPowerName = "_LightPower";
        private const string LightColorName = "_LightColor";
        private const string LightIntervalName = "_LightInterval";
        private const string LightDurationName = "_LightDuration";
        private const string LightSpeedXName = "_LightSpeedX";
        private const string LightSpeedYName = "_LightSpeedY";
        private const string LightOffSetXName = "_LightOffSetX";
        private const string LightOffSetYName = "_LightOffSetY";
        
        private Texture _defaultBlendTex;
        private RTextureLoader _tuZhuangTextureLoader;
        private RTextureLoader _MainTextureLoader;

        void OnDestroy()
        {
            // Loaders stay held after a texture is applied, so they are released only here or when
            // a new load replaces them.
            AbstractResourceLoader.Release(ref _tuZhuangTextureLoader);
            AbstractResourceLoader.Release(ref _MainTextureLoader);
        }

        public void ChangeTuZhuang(Renderer baseRenderer, string texturePath)
        {
            // Returns at once; the texture is applied later, when the coroutine's load finishes.
            ContextEntranceUtils.StaticStartCoroutine(ChangeTuZhuangAsyn(baseRenderer, texturePath));
        }

        public IEnumerator ChangeTuZhuangAsyn(Renderer baseRenderer, string texturePath)
        {
            if (null == baseRenderer || null == texturePath)
            {
                yield break;
            }
            // Releasing first means a second call drops the earlier loader, so only the latest
            // requested texture's loader is kept.
            AbstractResourceLoader.Release(ref _MainTextureLoader);
            _MainTextureLoader = RSimpleResourceLoader<RTextureLoader, UnityEngine.Texture>.Load(texturePath, null, false);
            // A missing loader or asset ends the coroutine without touching the renderer's
            // material.
            if (_MainTextureLoader == null || _MainTextureLoader.Asset == null)
            {
                yield break;
            }
            yield return AbstractResourceLoader.WaitForCompleteAsync(_MainTextureLoader);
                UnityEngine.Texture mainTex = _MainTextureLoader.Asset;
            baseRenderer.material.SetTexture("_MainTex", mainTex);
        }

        #endregion
    }
}
