/*
 * Loads a mask texture named after a main texture and assigns it to the _FlowlightMaskTex slot of
 * the Image's material. The Image is then resized to its native size.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class UIFlowLightShaderHelper : MonoBehaviour
    {
        private Image _image;
        private const string TextureName = "_FlowlightMaskTex";
        private const string MaskEndStr = "_Mask";
        private const string ResourcePath = "EffectsUI/Textures/Other/UIFlowLightMask/";

        public void SetFlowlightMaskTex(string mainTexName)
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            if (_image == null)
            {
                LogManager.LogError(new[] {"_image == null:"});
                return;
            }

            // The path is the mask folder, then mainTexName, then the _Mask suffix; for Btn it
            // ends in Btn_Mask.
            string texPath = StringUtils.LinkText(ResourcePath, mainTexName, MaskEndStr);
            RSimpleResourceLoader<RTextureLoader, Texture>.Load(texPath, (isOK, texture) =>
            {
                // A failed load logs the path and leaves the material and size unchanged.
                if (isOK == false || null == texture)
                {
                    LogManager.LogError(new[] {"贴图加载失败:", texPath});
                    return;
                }

                _image.material.SetTexture(TextureName, texture);
                _image.SetNativeSize();
            });
        }
    }
}
