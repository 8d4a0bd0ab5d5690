/*
 * Pause panel view whose four fields are bound by AutoUIInject paths under "Panel". When shown, it
 * hides the banner and, if a native ad is ready and IsNextVersion() is false, sets isShowNative
 * and shows the ad in the middle. When hidden, it clears the native ad, starts a new load and sets
 * isShowNative to false.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using IFix;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzlePauseUIView : SharpPuzzleBaseUIView
    {
        [AutoUIInject("Panel/AudioBtn")] public EventTriggerListener AudioBtn;
        [AutoUIInject("Panel/RestartBtn")] public EventTriggerListener RestartBtn;
        [AutoUIInject("Panel/ContinueBtn")] public EventTriggerListener ContinueBtn;
        [AutoUIInject("Panel/AudioBtn/Bg")] public Image AudioImage;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            
            IdiomSDKManager.hideBannerAd();
            if (IdiomSDKManager.readyNative() && ConfigManager.AppInfoConfig.IsNextVersion() == false)
            {
                IdiomSDKManager.isShowNative = true;
                IdiomSDKManager.showNativeMiddle();
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
            // A new native load is started so one can be ready for the next show.
            IdiomSDKManager.cleanNative();
            IdiomSDKManager.loadNative();
            IdiomSDKManager.isShowNative = false;
        }
    }
}
