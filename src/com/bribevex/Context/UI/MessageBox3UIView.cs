/*
 * Shows a confirm dialog built from the OpenMessageBoxCommand.CommandParam in the first show
 * parameter. Confirm plays the button sound and runs ConfirmAction. Cancel plays the close sound,
 * runs CancelAction and then dispatches CloseUISignal with this view's UIName, so the box closes
 * itself.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    using SDK;
    using Common;
    
    public class MessageBox3UIView : UIBaseUIView
    {
        [AutoUIInject("Panel/Title/Text")] public Text Title;
        [AutoUIInject("Panel/Content")] public Text Content;
        /// <summary>
        /// Only the confirm label is set; this view never changes the cancel button's text.
        /// </summary>
        [AutoUIInject("Panel/Confirm/Text")] public Text ConfirmText;
        [AutoUIInject("Panel/Confirm")] public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Cancel;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>(0);
            if (null == openParam)
                return;
            Title.text = openParam.TitleString;
            Content.text = openParam.ContentString1;
            ConfirmText.text = openParam.ConfirmString;
            Confirm.OnClickDelegate = (go, data) =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                openParam.ConfirmAction();
            };
            Cancel.OnClickDelegate = (go, data) =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                openParam.CancelAction();
                // Dispatched after CancelAction, so the action runs while the box is still open;
                // the confirm path does not close the box here.
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            };
        }
    }
}
