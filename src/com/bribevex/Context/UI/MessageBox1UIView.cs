/*
 * Fills a message box from the OpenMessageBoxCommand.CommandParam passed as the first show
 * parameter, copying title, content, warning and both button labels. It then binds the confirm and
 * cancel buttons to that parameter's actions. The text and button fields are located by path
 * through their AutoUIInject attributes.
 */
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    using SDK;
    using Common;

    public class MessageBox1UIView : UIBaseUIView
    {
        [AutoUIInject("Panel/Title/Text")] public Text Title;
        [AutoUIInject("Panel/Content")] public Text Content;
        [AutoUIInject("Panel/WarningContent")] public Text WarningContent;
        [AutoUIInject("Panel/Confirm/Text")] public Text ConfirmText;
        [AutoUIInject("Panel/Cancel/Text")] public Text CancelText;
        [AutoUIInject("Panel/Confirm")] public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Cancel;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>(0);
            // Without a parameter, the box keeps whatever texts and click handlers it already had.
            if (null == openParam)
                return;
            Title.text = openParam.TitleString;
            Content.text = openParam.ContentString1;
            WarningContent.text = openParam.WarningContentString;
            ConfirmText.text = openParam.ConfirmString;
            CancelText.text = openParam.CancelString;
            // Assignment replaces any earlier handler, so each show binds the buttons to the
            // current parameter's actions, which the lambdas capture.
            Confirm.OnClickDelegate = (go, data) => { openParam.ConfirmAction(); };
            Cancel.OnClickDelegate = (go, data) => { openParam.CancelAction(); };
        }
    }
}
