/*
 * Mediator for MessageBoxConnectionUIView that hooks the view's click signal to the base OnClick
 * while registered, and releases it and clears ViewEventTriggerActions on removal.
 */
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
    using Context;

    public class MessageBoxConnectionUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBoxConnectionUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
