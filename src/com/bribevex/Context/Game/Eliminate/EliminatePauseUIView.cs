/*
 * Pause screen view. After showing, it refreshes the sound icon, the title and the pass-condition
 * panel, hides the banner ad, and shows a native ad if one is ready. On hide it closes the title,
 * reloads the native ad and clears isShowNative. The mediator calls SetSoundEffect and Refresh
 * after changing settings or on refresh signals.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminatePauseUIView : EliminateBaseUIView
    {
        [AutoUIInject("Panel/Start")] public SDK.UI.EventTriggerListener Start;
        [AutoUIInject("Panel/Restart")] public SDK.UI.EventTriggerListener Restart;
        [AutoUIInject("Panel/Restart/TiLi")] public Transform TiLi;
        [AutoUIInject("Panel/Home")] public SDK.UI.EventTriggerListener Home;
        [AutoUIInject("Panel/SoundEffect")] public SDK.UI.EventTriggerListener SoundEffect;
        /// <summary>
        /// Same node as SoundEffect, read here as an Image to swap its icon.
        /// </summary>
        [AutoUIInject("Panel/SoundEffect")] public Image SoundEffectIcon;
        [AutoUIInject("Panel/UITitleElementView")] public UITitleElementView UITitleView;
        [AutoUIInject("Panel/PassCondition")] public EliminatePassConditionElementView EliminatePassConditionView;
        
        
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            SetSoundEffect();
            Refresh();
            EliminatePassConditionView.Init();
            ChannelSDK.IdiomSDKManager.hideBannerAd();
            if (ChannelSDK.IdiomSDKManager.readyNative())
            {
                // isShowNative is set only when a native ad is shown here, and OnHide always
                // clears it.
                ChannelSDK.IdiomSDKManager.isShowNative = true;
                ChannelSDK.IdiomSDKManager.showNative();
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
            UITitleView.Close();
            ChannelSDK.IdiomSDKManager.cleanNative();
            ChannelSDK.IdiomSDKManager.loadNative();
            ChannelSDK.IdiomSDKManager.isShowNative = false;
        }

        public void SetSoundEffect()
        {
            // The icon shows open if either music or sound effects is on, the same rule the
            // mediator's toggle uses.
            var isSoundEffectOn = ManagerMediator.GameRecord.System.IsMusicOn || ManagerMediator.GameRecord.System.IsSoundEffectOn;
            RSpriteLoader.SetSprite(SoundEffectIcon,isSoundEffectOn?SpriteId.OpenSound:SpriteId.CloseSound);
        }

        public void Refresh()
        {
            // The title refresh is given this view's ToString() value.
            UITitleView.Refresh(this.ToString());
        }
    }
}
