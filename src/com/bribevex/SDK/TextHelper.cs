/*
 * Extension methods that grey out or fade a UI Text. The grey material is loaded once and then
 * shared by every Text.
 */
namespace com.bribevex.SDK
{
    using com.bribevex.Common;
    using UnityEngine;
    using UnityEngine.UI;

    public static class TextHelper
    {
        /// <summary>
        /// Static, so after the first grey request every later call reuses the loaded asset.
        /// </summary>
        private static RMaterialLoader s_UIGreyMaterialLoader;

        /// <summary>
        /// 文字置灰（与ImageHelper.MakeGrey同一个灰色材质）
        /// </summary>
        public static void MakeGrey(this Text text, bool isGrey)
        {
            if (null == text)
            {
                return;
            }
            if (!isGrey)
            {
                // Clearing the material makes the Text use its default material again, which
                // undoes the grey.
                text.material = null;
                return;
            }
            if (null == s_UIGreyMaterialLoader)
            {
                s_UIGreyMaterialLoader = RMaterialLoader.Load(PathUtils.UIGreyMaterialResourcePath);
            }
            text.material = s_UIGreyMaterialLoader.Asset;
        }

        public static void MakeAlpha(this Text text, bool isAlpha = true, float alpha = 0.7f)
        {
            if (null == text)
            {
                return;
            }
            // alpha is the amount taken away, not the result: the default 0.7 leaves an opacity of
            // 0.3. When isAlpha is false, the colour is left as it was.
            text.color = isAlpha ? new Color(text.color.r, text.color.g, text.color.b, 1.0f - alpha) : text.color;
        }
    }
}
