/*
 * Shows a purchase confirmation from the OpenMessageBoxCommand.CommandParam in the first show
 * parameter. The right button runs ConfirmAction and the left runs CancelAction. The title and
 * SureCost1 take the title and first content string, and the Quit trigger's Image gets a blurred
 * screenshot, with the canvas RectTransform passed along.
 */
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    using SDK;
    
    public class MessageBoxBuyUIView : UIBaseUIView
    {
        [AutoUIInject("Quit")]  public EventTriggerListener Quit;
        [AutoUIInject("Panel/LeftButton")] public EventTriggerListener LeftButton;
        [AutoUIInject("Panel/RightButton")] public EventTriggerListener RightButton;
        [AutoUIInject("Panel/Title/Text")] public LinkImageText Title;
        [AutoUIInject("Panel/CostValue/CurrencyIcon/SureCost1")] public LinkImageText SureCost1;
        [AutoUIInject("Panel/CostValue/CurrencyIcon")] public Image CurrencyIcon;
        [AutoUIInject("Panel/CostValue")] public LinkImageText CostValue;
        [AutoUIInject("Panel/CostValue/SureCost2")] public LinkImageText SureCost2;
        [AutoUIInject("Panel/WarningTipText")] public LinkImageText WarningTipText;
        
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>(0);
            if (null == openParam)
                return;
            // Right is confirm and left is cancel; the buttons are bound before any text is set.
            RightButton.OnClickDelegate = (go, data) => { openParam.ConfirmAction(); };
            LeftButton.OnClickDelegate = (go, data) => { openParam.CancelAction(); };
            Title.text = openParam.TitleString;
            // CostValue, CurrencyIcon, SureCost2 and WarningTipText are bound but not written
            // here, so they keep their existing content.
            SureCost1.text = openParam.ContentString1;
            // The blurred image sits on Quit, which the mediator maps to closing the box.
            ImageHelper.SetBlurScreenShot(Quit.GetComponent<Image>(), Canvas.GetComponent<RectTransform>());
        }
    }
}
