/*
 * Holds the real-name dialog's controls. Each field is tagged with a child path under Panel.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;
using EventTriggerListener = com.bribevex.SDK.UI.EventTriggerListener;

namespace com.bribevex.Context.Game.Player
{
    public class RealNameAuthenticationUIView : PlayerBaseUIView
    {
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener             Cancel;
        [AutoUIInject("Panel/Sure")] public EventTriggerListener               Sure;
        [AutoUIInject("Panel/NameInputField")] public InputField               NameInputField;
        [AutoUIInject("Panel/IDNumberInputField")] public InputField           IDNumberInputField;
        /// <summary>
        /// Uses the same path as NameInputField, so one object supplies both the text field and the
        /// tap listener that opens the keyboard. NumberClick likewise shares IDNumberInputField's
        /// path.
        /// </summary>
        [AutoUIInject("Panel/NameInputField")] public EventTriggerListener     NameClick;
        [AutoUIInject("Panel/IDNumberInputField")] public EventTriggerListener NumberClick;

        /// <summary>
        /// Adds nothing after the view is shown beyond the base behaviour.
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
    }
}
