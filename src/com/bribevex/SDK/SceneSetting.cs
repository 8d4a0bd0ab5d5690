/*
 * Holds serialized scene-wide settings and pushes them into Unity's global RenderSettings and
 * LightmapSettings. LoadAsync first applies the render values at once. It then yields while the
 * lightmap part loads each slot's colour and direction textures through resource loaders and
 * installs the resulting array. The loaders stay in the lightmap entries after loading, and Clear
 * is what releases them and resets the values. LoadAsync is an iterator, so nothing happens until
 * a coroutine runner enumerates it.
 */
using System;
using System.Collections;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [Serializable]
    public class SceneSetting
    {
        /// <summary>
        /// Mirrors a set of RenderSettings fields so they can be serialized per scene and applied
        /// together.
        /// </summary>
        [Serializable]
        public class RenderSettingData
        {
            public Color AmbientLight;
            public float FlareFadeSpeed;
            public float FlareStrength;
            public bool Fog;
            public Color FogColor;
            public float FogDensity;
            public float FogEndDistance;
            public FogMode FogMode;
            public float FogStartDistance;
            public float HaloStrength;

            /// <summary>
            /// Defaults are white ambient and fog colours, fog off, linear fog mode, and zero for
            /// every numeric value.
            /// </summary>
            public void Clear()
            {
                AmbientLight = Color.white;
                FlareFadeSpeed = 0;
                FlareStrength = 0;
                Fog = false;
                FogColor = Color.white;
                FogDensity = 0;
                FogEndDistance = 0;
                FogMode = FogMode.Linear;
                FogStartDistance = 0;
                HaloStrength = 0;
            }

            /// <summary>
            /// Overwrites the global RenderSettings straight away, and the values stay until
            /// something else sets them.
            /// </summary>
            public void Load()
            {
                RenderSettings.ambientLight = AmbientLight;
                RenderSettings.flareFadeSpeed = FlareFadeSpeed;
                RenderSettings.flareStrength = FlareStrength;
                RenderSettings.fog = Fog;
                RenderSettings.fogColor = FogColor;
                RenderSettings.fogDensity = FogDensity;
                RenderSettings.fogEndDistance = FogEndDistance;
                RenderSettings.fogMode = FogMode;
                RenderSettings.fogStartDistance = FogStartDistance;
                RenderSettings.haloStrength = HaloStrength;
            }
        }

        [Serializable]
        public class LightmapSettingData
        {
            /// <summary>
            /// Color and Dir are resource paths for one lightmap slot's colour and direction
            /// textures. LoadAsync builds LoadedLightmapData from them, and the two loaders are
            /// held here until Clear.
            /// </summary>
            [Serializable]
            public class LightmapData
            {
                public string Color;
                public string Dir;

                public UnityEngine.LightmapData LoadedLightmapData { get; private set; }

                private RTextureLightmapLoader _lightmapLightTextureLoader;
                private RTextureLightmapLoader _lightmapDirTextureLoader;

                /// <summary>
                /// Clears the paths and releases both texture loaders through
                /// AbstractResourceLoader.Release.
                /// </summary>
                public void Clear()
                {
                    Color = string.Empty;
                    Dir = string.Empty;

                    AbstractResourceLoader.Release(ref _lightmapLightTextureLoader);
                    AbstractResourceLoader.Release(ref _lightmapDirTextureLoader);
                }

                public IEnumerator LoadAsync()
                {
                    // Without a colour path the slot has no lightmap: LoadedLightmapData becomes
                    // null, and Dir is not loaded even if it is set.
                    if (string.IsNullOrEmpty(Color))
                    {
                        LoadedLightmapData = null;
                        yield break;
                    }

                    // Created before the loads start so that the callbacks have an object to
                    // assign textures into. A failed load only logs and leaves that texture unset.
                    LoadedLightmapData = new UnityEngine.LightmapData();

                    if (!string.IsNullOrEmpty(Color))
                    {
                        _lightmapLightTextureLoader = RSimpleResourceLoader<RTextureLightmapLoader, Texture2D>.Load(Color,
                            (isOK, texture2D) =>
                        {
                            if (!isOK || null == texture2D)
                            {
                                LogManager.LogError("加载光照图失败", Color);
                                return;
                            }

                            LoadedLightmapData.lightmapColor = texture2D;
                        }, false);

                        // Waiting here makes the colour texture finish before the direction load
                        // begins.
                        yield return AbstractResourceLoader.WaitForCompleteAsync(_lightmapLightTextureLoader);
                    }

                    if (!string.IsNullOrEmpty(Dir))
                    {
                        _lightmapDirTextureLoader = RSimpleResourceLoader<RTextureLightmapLoader, Texture2D>.Load(Dir,
                            (isOK, texture2D) =>
                        {
                            if (!isOK || null == texture2D)
                            {
                                LogManager.LogError("加载光照图失败", Dir);
                                return;
                            }

                            LoadedLightmapData.lightmapDir = texture2D;
                        }, false);

                        yield return AbstractResourceLoader.WaitForCompleteAsync(_lightmapDirTextureLoader);
                    }
                }
            }

            public LightmapData[] LightmapDatas;
            public LightmapsMode LightmapsMode;

            public void Clear()
            {
                if (null != LightmapDatas)
                {
                    foreach (LightmapData lightmapData in LightmapDatas)
                    {
                        lightmapData.Clear();
                    }
                }
                LightmapDatas = null;
                LightmapsMode = LightmapsMode.NonDirectional;
            }

            public IEnumerator LoadAsync()
            {
                // The mode is applied even when there are no lightmap entries.
                LightmapSettings.lightmapsMode = LightmapsMode;
                if (null != LightmapDatas && 0 < LightmapDatas.Length)
                {
                    // Every slot starts as an empty LightmapData. Each slot is then replaced by
                    // its entry's result, which is null for an entry with no colour path.
                    UnityEngine.LightmapData[] lightmaps = ContainerUtils.NewArray(LightmapDatas.Length, () => new UnityEngine.LightmapData());
                    // Entries load one after another, from the last index down. The array is
                    // handed to LightmapSettings only after the loop, so it is never installed
                    // partly filled.
                    for (int i = LightmapDatas.Length - 1; i >= 0; i--)
                    {
                        // Yielding the nested iterator lets Unity's coroutine runner finish that
                        // entry's loads before its result is read on the next line.
                        yield return LightmapDatas[i].LoadAsync();

                        lightmaps[i] = LightmapDatas[i].LoadedLightmapData;
                    }

                    LightmapSettings.lightmaps = lightmaps;
                }
                else
                {
                    // A null or empty list removes any lightmaps that are currently installed.
                    LightmapSettings.lightmaps = null;
                }
            }
        }

        public RenderSettingData RenderSetting = new RenderSettingData();
        public LightmapSettingData LightmapSetting = new LightmapSettingData();

        /// <summary>
        /// Render settings apply at once. The coroutine completes only after every lightmap entry
        /// has loaded.
        /// </summary>
        public IEnumerator LoadAsync()
        {
            RenderSetting.Load();
            yield return LightmapSetting.LoadAsync();
        }

        public void Clear()
        {
            RenderSetting.Clear();
            LightmapSetting.Clear();
        }
    }
}
