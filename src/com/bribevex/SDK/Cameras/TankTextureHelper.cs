/*
 * Sets a texture as _MainTex on a renderer's material, doing nothing when either the renderer or
 * the texture is null.
 */
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class TankTextureHelper : MonoBehaviour
    {
        private const string MainTexName = "_MainTex";

        public void ChangeMainTexture(Renderer baseRenderer, UnityEngine.Texture texture)
        {
            if (null == texture || null == baseRenderer)
            {
                return;
            }

            baseRenderer.material.SetTexture(MainTexName, texture);
        }
    }
}
