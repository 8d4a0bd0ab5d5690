/*
 * Mediator for MessageBoxBuyUIView that forwards the view's clicks to the base OnClick. It maps
 * the Quit trigger to dispatching CloseUISignal with the view's UIName.
 */
using System;
using System.Collections.Generic;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
    using Context;

    public class MessageBoxBuyUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBoxBuyUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // The map is filled before base.OnRegister runs and is set back to null in OnRemove
            // after base removal.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                [View.Quit] = () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); }
            };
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
