/*
 * Shows a hint dialog whose confirm button plays a rewarded video through IdiomSDKManager. After
 * the view is shown, InitAfterShow reads the first show parameter into openParam, fills the
 * content text and attaches the click handler. On a successful video, showVideoSuccess plays the
 * button sound, runs that parameter's ConfirmAction and asks the UI signal manager to close this
 * view by its UIName.
 */
namespace com.bribevex.Context.Game.Eliminate
{
    using UnityEngine.UI;
    using com.bribevex.Common;
    using com.bribevex.Context.UI;
    using static com.bribevex.Context.UI.OpenMessageBoxCommand;
    using com.bribevex.SDK.UI;
    using com.bribevex.ChannelSDK;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class EliminateHintUIView : EliminateBaseUIView
    {
        [AutoUIInject("Panel/Title/Text")]
        public Text Title;

        [AutoUIInject("Panel/Content")]
        public Text Content;

        [AutoUIInject("Panel/Confirm/Text")]
        public Text ConfirmText;

        [AutoUIInject("Panel/Confirm")]
        public EventTriggerListener Confirm;

        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;

        private CommandParam openParam;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // Without this parameter the method returns early, so neither the content nor a
            // confirm handler is set.
            openParam = ShowParams.GetParam<CommandParam>(0);

            if (openParam == null) { return; }
            Content.text = openParam.ContentString1;
            Confirm.OnClickDelegate = (go, data) =>
            {
                // If no video is ready, a click only starts loading one, so the player must click
                // again later.
                if (IdiomSDKManager.isVideoReady())
                {
                    IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
                }
                else
                {
                    IdiomSDKManager.loadVideo();
                }
            };
        }

        private void showVideoSuccess()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // openParam cannot be null here, because this callback is only attached after the null
            // check above.
            openParam.ConfirmAction();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        private void showVideoFail()
        {

        }
    }
}
