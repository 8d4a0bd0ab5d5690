/*
 * Wires the guide panel's continue button. A tap plays the click sound, closes the panel by its
 * UIName and sets Model.canOpenRedPackage to true. The handlers are built before base registration
 * and dropped after base removal.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using System;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleGuideUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public SharpPuzzleGuideUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // The keys are the view's injected listeners, so View must already be set when this
            // dictionary is built.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, Action>
            {
                {View.Quit,()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        Model.canOpenRedPackage = true;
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
