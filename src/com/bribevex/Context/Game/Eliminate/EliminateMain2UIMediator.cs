/*
 * Binds the second eliminate main screen's view to global signals and maps its buttons to actions.
 * OnRegister subscribes to the view click and the restart, refresh and red-packet signals. It
 * fills the trigger dictionaries before calling base. OnRemove calls base first, then removes the
 * same listeners, so the subscriptions come in pairs. Several handlers are gated by beginner-guide
 * flags on Model.Role.
 */
namespace com.bribevex.Context.Game.Eliminate
{
    using com.bribevex.Common;
    using com.bribevex.Context.UI;
    using com.bribevex.SDK.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 消除主界面中介者
    /// </summary>
    public class EliminateMain2UIMediator : EliminateBaseUIMediator
    {
        /// <summary>
        /// 视图
        /// </summary>
        [Inject]
        public EliminateMain2UIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.EliminateRestartSignal.AddListener(View.Restart);
            SignalManager.ViewSignalManager.EliminateRefreshtSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.EliminateMainUIRedPacketRefreshSignal.AddListener(View.RedPacketButtonView.Refresh);

            // Part clicks are mapped to an empty handler.
            ArrayViewEventTriggerActions = new Dictionary<EventTriggerListener[], Action<int>>()
            {
                {View.EliminatePartViewClicks, index =>
                {
                }
                },
            };

            // Both dictionaries are assigned before base.OnRegister, so they are set when the base
            // registration runs.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Pause, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // Until the multi-line gold guide flag is set, Pause only plays the click
                    // sound.
                    if (!Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint) return;
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.EliminatePause
                    });
                }
                },
                {View.RefreshParts, () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.RefreshPartsEvent();
                }
                },
                {View.EliminatePassConditionView.PassConditionClick, () =>
                {
                    View.EliminatePassConditionView.PlayPassCondition(true, true);
                }
                },
                {View.BeginnerGuid3Click, () =>
                {
                    // Once the gold guide is done and the level is passed, bonus time runs with
                    // the current gold and integral. The record is the larger of the current and
                    // highest integral. The game ends as a win afterwards.
                    if(Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
                    {
                        if (Model.CheckIsPassLevel())
                        {
                            int oldIntegral = Model.CurrentEliminateData.Integral;
                            int highIntegral = Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral);
                            View.BonusTime(Model.Role.Gold, oldIntegral,
                                highIntegral, null, null, () =>
                                {
                                    View.GameOver(true);
                                }, 0f);
                        }
                    }
                    // The guide advances on every click, whether or not the bonus ran.
                    View.TouchBeginnerGuid(1);
                }
                },
                {View.BeginnerGuid4Click, () =>
                {
                    // These clicks count only before the first-enter flag is saved.
                    if(!Model.Role.BeginnerGuidFirstEnterLevel)
                    {
                        View.BeginnerGuid4ClickTimes++;
                        // After as many clicks as there are hints, the pass condition is shown.
                        // The flag is then set and saved, so this sequence does not repeat.
                        if (View.BeginnerGuid4ClickTimes >= View.BeginnerGuid4Hints.Length)
                        {
                            View.EliminatePassConditionView.PlayPassCondition(true, true);
                            Model.Role.BeginnerGuidFirstEnterLevel = true;
                            Model.SaveData();
                        }
                        View.TouchBeginnerGuid(1);
                    }
                }
                },
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Each listener added in OnRegister is removed here, so the view stops receiving
            // global signals after removal.
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.EliminateRestartSignal.RemoveListener(View.Restart);
            SignalManager.ViewSignalManager.EliminateRefreshtSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.EliminateMainUIRedPacketRefreshSignal.RemoveListener(View.RedPacketButtonView.Refresh);
            ViewEventTriggerActions = null;
        }

    }
}
