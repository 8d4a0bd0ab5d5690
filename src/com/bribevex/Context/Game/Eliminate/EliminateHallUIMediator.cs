/*
 * Wires the eliminate hall screen's buttons and two refresh signals to game logic. OnRegister
 * subscribes the view's click signal and the hall refresh signals, then builds a map from each
 * button's EventTriggerListener to its handler before calling base.OnRegister. The handlers read
 * and change the shared Model and the saved game record, open other screens through
 * UISignalManager, and call back into the view to redraw. OnRemove runs the base removal first,
 * then unsubscribes and drops the map.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using com.bribevex.Context.Game.SharpPuzzle;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateHallUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public EliminateHallUIView View { get; set; }

        /// <summary>
        /// Subscribes the view's own click signal, forwards hall refresh signals to the view and
        /// its red packet button, and fills ViewEventTriggerActions with one handler per button.
        /// The dictionary is built before base.OnRegister is called.
        /// </summary>
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.EliminateHallRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.EliminateHallUIRedPacketRefreshSignal.AddListener(View.RedPacketButtonView.Refresh);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.GoToAnswer, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // With no stamina left, the player is sent to the stamina screen and
                        // nothing else runs, including the first-play flag below.
                        if (Model.Role.TiLi <= 0)
                        {
                            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{ UIName = UIDefine.Name.GetTiLi});
                            return;
                        }
                        // Stamina is spent only when IsPassLevel is true; otherwise the main
                        // screen opens straight away at no cost, which matches the view showing
                        // the stamina icon only in that case.
                        if (Model.CurrentEliminateData.IsPassLevel)
                        {
                            // Touch input is blocked while the ConsumeTiLi effect plays from the
                            // title bar's stamina icon to the button's icon. After 1.1 seconds
                            // input is unblocked and the main screen opens.
                            UIModel.UIBlockRaycastShow = true;
                            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.ConsumeTiLi).Play(viewGameObject =>
                            {
                            }, param: new object[]
                            {
                                View.UITitleView.TiLiIcon,
                                View.GoToAnswerTiLiIcon,
                            });

                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                UIModel.UIBlockRaycastShow = false;
                                // The screen choice depends on the configured maximum stamina:
                                // exactly 10 opens EliminateMain2, and any other value, for
                                // example 5, opens EliminateMain.
                                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{ UIName = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount == 10 ? UIDefine.Name.EliminateMain2 : UIDefine.Name.EliminateMain});
                            }, 1.1f);
                            // Stamina is taken at once, not when the delayed screen switch fires
                            // 1.1 seconds later.
                            Model.SetTiLi(-1);
                        }
                        else
                        {
                            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{ UIName = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount == 10 ? UIDefine.Name.EliminateMain2 : UIDefine.Name.EliminateMain});
                        }

                        // The first-play flag is set and saved only once; TouchBeginnerGuid in the
                        // view reads it to hide guide 0.
                        if (!Model.Role.BeginnerGuidFirstPlayGame)
                        {
                            Model.Role.BeginnerGuidFirstPlayGame = true;
                            Model.SaveData();
                        }
                    }
                },
                {
                    View.SceneUpgrade, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // If SceneIsCanUpgrade returns false, nothing changes. The view calls the
                        // same method with false, false only to grey the button.
                        if (!Model.SceneIsCanUpgrade(true, true))
                        {
                            return;
                        }

                        // On the first upgrade, guide 2 is shown and the flag is set. The flag is
                        // saved by the SaveData call at the end.
                        if (!Model.Role.BeginnerGuidFirstUpgadeScene)
                        {
                            Model.Role.BeginnerGuidFirstUpgadeScene = true;
                            View.BeginnerGuids[2].SetActiveSilent(true);
                        }

                        // The scene id is taken before SceneLevel goes up, so a level that moves
                        // into the next scene shows as a changed id. That change makes
                        // RefreshScene play the cloud transition instead of the burst.
                        var sceneId = Model.CurrentSceneId;
                        Model.Role.SceneLevel++;
                        var isChangeScene = Model.CurrentSceneId != sceneId;
                        // Refresh redraws the title and the upgrade button for the new level
                        // before the scene itself is redrawn.
                        View.Refresh();
                        View.RefreshScene(isChangeScene, true);
                        Model.SaveData();
                    }
                },
                {
                    View.Music, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The music flag is flipped and saved to the system record first, so the
                        // check below reads the new value. Turning it on plays the normal
                        // background music from scene table row 1; turning it off stops the music
                        // channel.
                        ManagerMediator.GameRecord.System.IsMusicOn = !ManagerMediator.GameRecord.System.IsMusicOn;
                        ManagerMediator.GameRecord.SaveSystem();
                        if (ManagerMediator.GameRecord.System.IsMusicOn)
                        {
                            ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                        }
                        else
                        {
                            ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music, null);
                        }
                        View.MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsMusicOn);
                    }
                },
                {
                    View.SoundEffect, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Only the saved flag and the "off" overlay change here; no audio is
                        // started or stopped.
                        ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;
                        ManagerMediator.GameRecord.SaveSystem();
                        View.SoundEffectClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsSoundEffectOn);
                    }
                },
                {
                    View.Turntable, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // TurntableEvent ignores the request while the pointer is spinning, so
                        // this open and the close below have no effect mid-spin.
                        View.TurntableEvent(true);
                    }
                },
                {
                    View.Scene, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.OpenUISignal.Dispatch( new OpenUICommand.CommandParam{ UIName = UIDefine.Name.EliminateTuJian });
                    }
                },
                {
                    View.StartTurn, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Starts the rewarded video flow; the spin itself happens only after the
                        // video ends.
                        View.StartTurntableEvent();
                    }
                },
                {
                    View.CloseTurntable, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        View.TurntableEvent(false);
                    }
                },
                {
                    View.PassRedPacket, () =>
                    {
                        View.PassRedPacketEvent(true);
                    }
                },
                {
                    View.GetRedPacket, () =>
                    {
                        // This button only shows a prompt text and grants nothing.
                        UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.DontPassAllLevel));
                    }
                },
                {
                    View.PassRedPacketGoToSnswer, () =>
                    {
                        View.PassRedPacketEvent(false);
                    }
                },
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Each removal mirrors a subscription made in OnRegister.
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.EliminateHallRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.EliminateHallUIRedPacketRefreshSignal.RemoveListener(View.RedPacketButtonView.Refresh);

            ViewEventTriggerActions = null; //在重写父类方法时候必须先等彻底移除父类监听再做移除类自己的监听。
        }
    }
}
