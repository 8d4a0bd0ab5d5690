/*
 * Runs the stamina refill popup. Refresh draws the stamina bar as a share of the configured
 * maximum and picks one of three states: empty, full, or in between. In the full state the get
 * button is greyed and stops catching taps. A tap plays a rewarded video when one is ready, and
 * otherwise only starts loading one. A finished video passes the configured reward to the model's
 * SetTiLi and closes the popup. When native ads are enabled, the ad is cleared and reloaded on
 * each Refresh and shown again on hide if it is ready.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;


namespace com.bribevex.Context.Game.Eliminate
{
    public class GetTiLiUIView : EliminateBaseUIView
    {
        /// <summary>
        /// Quit is bound to the object at the Cancel path.
        /// </summary>
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Quit;
        [AutoUIInject("Panel/GetTiLi")] public EventTriggerListener GetTiLi;
        
        /// <summary>
        /// The same GetTiLi object supplies the tap listener, the transform that gets greyed and
        /// the image whose raycasts are switched.
        /// </summary>
        [AutoUIInject("Panel/GetTiLi")] public RectTransform GetTiLiRectTransform;
        [AutoUIInject("Panel/GetTiLi")] public Image GetTiLiIcon;

        [AutoUIInject("Panel/Title/Value")] public Text Title;
        [AutoUIInject("Panel/GetTiLi/Value")] public Text GetCount;
        [AutoUIInject("Panel/Content")] public Text Content;

        [AutoUIInject("Panel/TiLiIcon/Value")] public Image TiLiCount;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Refresh();
        }

        public void Refresh()
        {
            // The float cast avoids integer division; 3 stamina of 10 gives 0.3. Unity clamps
            // fillAmount to the range 0 to 1.
            TiLiCount.fillAmount = (float)Model.Role.TiLi / ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
            // With no stamina left the title says it is used up and the button offers the video
            // reward.
            if(Model.Role.TiLi <= 0)
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.TiLiUseUp));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                RectTransformHelper.MakeGrey(GetTiLiRectTransform, false);
                GetTiLiIcon.raycastTarget = true;
                LanguageManager.SetText(GetCount, ManagerMediator.TextDict.GetString(TextDictType.GetTiLi, ManagerMediator.ConfigManager.GameConstantsConfig.LookVideoGetTiLiCount));

            }
            else if(Model.Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.TiLiFull));
                // In the full state the button is greyed and its image stops catching raycasts, so
                // tapping it does not reach the listener.
                RectTransformHelper.MakeGrey(GetTiLiRectTransform, true);
                GetTiLiIcon.raycastTarget = false;
                LanguageManager.SetText(GetCount, ManagerMediator.TextDict.GetString(TextDictType.TiLiAlreadyFull));
            }
            else
            {
                // Between empty and full the popup offers the video reward with the normal title.
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                RectTransformHelper.MakeGrey(GetTiLiRectTransform, false);
                GetTiLiIcon.raycastTarget = true;
                LanguageManager.SetText(GetCount, ManagerMediator.TextDict.GetString(TextDictType.GetTiLi, ManagerMediator.ConfigManager.GameConstantsConfig.LookVideoGetTiLiCount));

            }

            // Clears and reloads the native ad each time the popup refreshes.
            if (IdiomSDKManager.isShowNative)
            {

                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }

        }

        public void GetTiLiEvent()
        {
            // When no video is ready this tap only starts loading one, so the player must tap
            // again once it is ready.
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
            }
            else
            {
                IdiomSDKManager.loadVideo();
            }
            
        }

        private void showVideoSuccess()
        {
            // The configured reward count goes to SetTiLi, and then this popup closes.
            Model.SetTiLi(ManagerMediator.ConfigManager.GameConstantsConfig.LookVideoGetTiLiCount);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        private void showVideoFail()
        {
        }

        protected override void OnHide()
        {
            base.OnHide();
            // The native ad is shown again on hide only when it is enabled and has finished
            // loading.
            if (IdiomSDKManager.isShowNative && IdiomSDKManager.readyNative())
            {
                IdiomSDKManager.showNative();
            }
        }
    }
}
