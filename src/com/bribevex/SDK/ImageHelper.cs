/*
 * Extension methods that restyle UI Images: a blurred screenshot used as a full-screen background,
 * a grey material, a darkening tint and a transparency setting. The only shared state is the
 * cached grey-material loader, which MakeGrey reuses once it has finished loading.
 * SetBlurScreenShot does its work later, through a delayed task and a capture callback.
 */
namespace com.bribevex.SDK
{
    using com.bribevex.Common;
    using UnityEngine;
    using UnityEngine.UI;

    public static class ImageHelper
    {
        /// <summary>
        /// Filled by the first grey request and reused by later calls once IsCompleted is true.
        /// </summary>
        private static RMaterialLoader _uiGreyMaterialLoader = null;

        /// <summary>
        /// Shows a blurred capture of the current screen in the image, with the hiden transform
        /// left out of the capture.
        /// </summary>
        public static void SetBlurScreenShot(this Image image, RectTransform hiden)
        {
            // Transparent until the capture arrives, so nothing stale shows; it stays transparent
            // if blur is turned off in config.
            image.color = Global.ColorTransparencyWhite;

            if (!ManagerMediator.ConfigManager.ClientConfig.ShowScreenBlur)
            {
                return;
            }

            // Cancels any earlier request still waiting in this group, so that only the latest
            // call captures.
            ManagerMediator.TaskQueueManager.StopGroup("SetBlurScreenShot");

            // Runs once the condition below holds, that is, once preloading is done and the
            // loading screen is gone.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                // Hidden so that it does not appear in the blurred capture, then shown again in
                // the callback.
                GameObjectHelper.SetActiveSilent(hiden.gameObject, false);
                GameObjectHelper.TouchComponent<ScreenMonoBehaviourHelper>(ContextEntranceUtils.EntranceRoot.gameObject).CalcScreenShotWithBlur((texture2D) => {
                    GameObjectHelper.SetActiveSilent(hiden.gameObject, true);
                    Sprite sprite = texture2D.ToSprite();

                    if (null != sprite)
                    {
                        image.rectTransform.SetAnchor(RectTransformHelper.HorizontalAnchorType.Center, RectTransformHelper.VerticalAnchorType.Middle);
                        // Fills the whole screen: the resolution scaled into UI units.
                        image.rectTransform.sizeDelta = ManagerMediator.ScreenDevice.CurrentResolution * ManagerMediator.ScreenDevice.UIScreenScale;
                        sprite.name = "BlurScreenShot";
                        image.sprite = sprite;
                    }

                    // Set even if no sprite was made, which reveals the image either way.
                    image.color = Color.white;
                });
            }, () =>
            {
                return Singleton<com.bribevex.Context.Game.Scene.SceneModel>.Instance.IsPreloadComplete && null == Singleton<com.bribevex.Context.UI.UIModel>.Instance.GetActiveUI(com.bribevex.Context.UI.UIDefine.Name.SceneLoading);
            }, "SetBlurScreenShot");
        }

        public static void MakeGrey(this Image image, bool isGrey)
        {
            if (null == image)
            {
                return;
            }

            if (!isGrey)
            {
                image.material = null;
            }
            else
            {
                Image localImage = image;

                if (null != _uiGreyMaterialLoader && _uiGreyMaterialLoader.IsCompleted)
                {
                    image.material = _uiGreyMaterialLoader.Asset;
                }
                else
                {
                    // The image is captured as a local so that the callback applies the material
                    // to the image from this call.
                    _uiGreyMaterialLoader = RSimpleResourceLoader<RMaterialLoader, Material>.Load(PathUtils.UIGreyMaterialResourcePath, (isOK, material) => {
                        localImage.material = material;
                    }, false);
                }
            }
        }

        /// <summary>
        /// Multiplies RGB by a grey of 1 - power; the default 0.3 gives (0.7, 0.7, 0.7, 1).
        /// </summary>
        public static void HalfBlack(this Image image, bool isBlack = true, float power = 0.3f)
        {
            if (null == image)
            {
                return;
            }

            image.color = isBlack ? new Color(1.0f - power, 1.0f - power, 1.0f - power, 1.0f) : Color.white;
        }

        /// <summary>
        /// Alpha is the amount of transparency: the default 0.7 sets color alpha to 0.3 and keeps
        /// RGB.
        /// </summary>
        public static void MakeAlpha(this Image image, bool isAlpha = true, float alpha = 0.7f)
        {
            if (null == image)
            {
                return;
            }

            image.color = isAlpha ? new Color(image.color.r, image.color.g, image.color.b, 1.0f - alpha) : image.color;
        }
    }
}
