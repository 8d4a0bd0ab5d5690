/*
 * Maps the revive panel's single button to an action that plays the tap sound and asks the view
 * for a rewarded video. The revive itself happens in the view's video-end callback. Registration
 * and removal mirror the pause mediator.
 */
using com.bribevex.Common;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleReviveUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public SharpPuzzleReviveUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<EventTriggerListener, System.Action>()
            {
                //复活按钮
                { View.ReviveBtn,      ()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                    View.ReviveAdEvent();
                }},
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
