/*
 * Connects the reward popup to the UI system. View clicks go to OnClick. The Ok button plays the
 * button sound, runs the view's optional EndAcion callback, and then asks for this UI to close.
 * OnRemove detaches the click listener and clears the action table.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class GetSomethingSuccessUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public GetSomethingSuccessUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                {
                    View.Ok, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The callback runs before the close request, so it sees the popup still
                        // open.
                        if (View.EndAcion != null)
                        {
                            View.EndAcion();
                        }
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                }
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
