/*
 * Connects EliminateMainUIView to the game's signals and click handling. OnRegister subscribes the
 * view's click signal and three view-signal handlers for restart, refresh and red-packet refresh.
 * It also fills the base class's two maps from trigger listeners to actions, then calls
 * base.OnRegister last. OnRemove calls the base first and then detaches the same handlers.
 */
namespace com.bribevex.Context.Game.Eliminate
{

    using com.bribevex.Context.UI;
    using com.bribevex.Common;
    using UnityEngine;
    using System;

    public class EliminateMainUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public EliminateMainUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            SignalManager.ViewSignalManager.EliminateRestartSignal.AddListener(View.Restart);
            SignalManager.ViewSignalManager.EliminateRefreshtSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.EliminateMainUIRedPacketRefreshSignal.AddListener(View.RedPacketButtonView.Refresh);
            // Maps a whole array of listeners to one action that takes an int argument.
            ArrayViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener[], Action<int>>()
            {
                {View.EliminatePartViewClicks, (index)=>
                {

                }}
            };
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, Action>()
            {
                {View.Pause,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // Until the role has the BeginnerGuidFirstEliminateMuiltLineGoldHint flag, a
                    // Pause click only plays the sound and never opens the pause UI.
                    if (!Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
                    {
                        return;
                    }
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.EliminatePause
                    });
                }},
                {View.RefreshParts,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.RefreshPartsEvent();
                }},
                {View.BeginnerGuid3Click, ()=>{
                    // This guide trigger passes the fixed value 1 to TouchBeginnerGuid.
                    View.TouchBeginnerGuid(1);
                }}
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // The base cleanup runs before the unsubscribes, the reverse of OnRegister, where the
            // base runs after setup.
            base.OnRemove();
            // Each removal uses the same method group that OnRegister added. Delegates built from
            // the same target and method compare equal, so each handler is detached.
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.EliminateRestartSignal.RemoveListener(View.Restart);
            SignalManager.ViewSignalManager.EliminateRefreshtSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.EliminateMainUIRedPacketRefreshSignal.RemoveListener(View.RedPacketButtonView.Refresh);

            ViewEventTriggerActions = null;
        }
    }
}
