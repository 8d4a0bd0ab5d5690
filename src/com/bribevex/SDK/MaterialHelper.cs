/*
 * Reads and writes a material's "_Color" shader property, the whole color or just its alpha. A
 * null material is ignored by the setters, and the getters return white or 0 for it.
 */
namespace com.bribevex.SDK
{
    using UnityEngine;

    public static class MaterialHelper
    {
        public const string MainColorParamName = "_Color";

        public static void SetMainColor(this Material material, Color color)
        {
            if (null == material)
            {
                return;
            }

            material.SetColor(MainColorParamName, color);
        }

        public static Color GetMainColor(this Material material)
        {
            if (null == material)
            {
                return Color.white;
            }

            return material.GetColor(MainColorParamName);
        }

        /// <summary>
        /// Reads the current color, replaces only alpha and writes it back, so RGB is kept.
        /// </summary>
        public static void SetMainColorAlpha(this Material material, float alpha)
        {
            if (null == material)
            {
                return;
            }

            var color = material.GetMainColor();
            color.a = alpha;
            material.SetMainColor(color);

            material.SetColor(MainColorParamName, color);
        }

        public static float GetMainColorAlpha(this Material material)
        {
            if (null == material)
            {
                return 0.0f;
            }

            return material.GetColor(MainColorParamName).a;
        }
    }
}
