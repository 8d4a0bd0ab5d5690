/*
 * Mediator for the restart prompt. On register it maps the close and confirm buttons to actions
 * and subscribes OnClick to the view's click signal, and on remove it undoes both. Confirming
 * plays a click sound, dispatches the restart signal, and then closes both this prompt and the
 * pause screen.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class RestartPromptUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public RestartPromptUIView View { get; set; }
        
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {
                    View.CloseBtn,()=>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                {
                    View.ConfirmBtn,() =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                        Singleton<SharpPuzzleSignalManager>.Instance.ViewSignalManager.RestartSignal.Dispatch();
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.SharpPuzzlePause);
                    }
                }
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Teardown calls base first, then drops the listener and the action map, which
            // reverses the order used in OnRegister.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
