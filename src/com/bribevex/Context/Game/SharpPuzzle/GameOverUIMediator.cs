/*
 * Wires the game-over restart button: a click plays the tap sound, dispatches the restart signal,
 * then closes this UI by name. The action map is filled before base.OnRegister and cleared only
 * after base.OnRemove.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class GameOverUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public GameOverUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Keyed by the view's listener component, so each trigger maps to one action.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {
                    View.RestartBtn, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                        SignalManager.ViewSignalManager.RestartSignal.Dispatch();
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
