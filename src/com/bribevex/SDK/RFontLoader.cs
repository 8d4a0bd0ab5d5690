/*
 * A per-path font loader. ReleaseAllFonts gathers the distinct fonts of every Text under the
 * transform, inactive ones included, then calls Release once on each shared font loader that still
 * holds references and whose asset is one of those fonts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 字体加载器
    /// </summary>
    public class RFontLoader : RSimpleResourceLoader<RFontLoader, Font>
    {
        /// <summary>
        /// 释放transform下所有Text用到的、经字体加载器加载的字体
        /// </summary>
        public static void ReleaseAllFonts(Transform transform)
        {
            if (null == transform)
            {
                return;
            }
            // A set, so a font shared by many Text components leads to only one release of its
            // loader.
            var usedFonts = new HashSet<Font>();
            foreach (var text in transform.GetComponentsInChildren<Text>(true))
            {
                if (null != text.font)
                {
                    usedFonts.Add(text.font);
                }
            }
            foreach (var loader in GetSharedLoaders<RFontLoader>())
            {
                if (loader.RefCount > 0 && null != loader.Asset && usedFonts.Contains(loader.Asset))
                {
                    loader.Release();
                }
            }
        }
    }
}
