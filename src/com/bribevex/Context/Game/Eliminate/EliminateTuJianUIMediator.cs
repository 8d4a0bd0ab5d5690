/*
 * Connects the collection-book view to the UI system. On register it routes view clicks to OnClick
 * and lets the refresh signal rebuild the list. It also maps the Cancel button to a close sound
 * and a close request for this UI. On remove it detaches both listeners and drops the action
 * table.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateTuJianUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public EliminateTuJianUIView View { get; set; }


        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // A refresh signal goes straight to View.Refresh, which re-initialises the scroll
            // list.
            SignalManager.ViewSignalManager.EliminateTuJianRefreshSignal.AddListener(View.Refresh);
            // The action table is built before base.OnRegister runs.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                {
                    View.Cancel, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.EliminateTuJianRefreshSignal.RemoveListener(View.Refresh);
            // Each listener added in OnRegister is removed here, and the table is cleared.
            ViewEventTriggerActions = null;
        }
    }
}
