/*
 * Mediator for MessageBox4UIView that hooks the view's click signal to the base OnClick on
 * registration, then unhooks it and sets ViewEventTriggerActions to null after base removal.
 */
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
    using Context;

    public class MessageBox4UIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBox4UIView View { get; set; }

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
