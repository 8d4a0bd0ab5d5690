/*
 * Connects the stamina popup to the UI system. Quit plays the close sound and asks for this UI to
 * close. GetTiLi hands the tap to the view, which handles the video. OnRemove detaches the click
 * listener and clears the action table.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class GetTiLiUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public GetTiLiUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                {
                    View.Quit, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                {
                    View.GetTiLi, () =>
                    {
                        // The view decides whether a video plays or only loads; nothing else
                        // happens here.
                        View.GetTiLiEvent();
                    }
                },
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
