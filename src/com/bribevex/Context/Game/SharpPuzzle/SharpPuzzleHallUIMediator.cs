/*
 * Connects the hall screen to two actions: entering the main puzzle screen and switching audio on
 * or off. It also subscribes the view's red packet refresh to a shared signal, so a refresh
 * dispatched elsewhere reaches the hall button. Every listener added in OnRegister is removed in
 * OnRemove, so no signal calls into the view after the mediator is removed.
 */
using com.bribevex.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleHallUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public SharpPuzzleHallUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.AddListener(View.RefreshRedPacket);

            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, Action>
            {
                {View.EnterGame,()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                        // Opens the main puzzle UI by name; nothing here closes the hall.
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {
                            UIName = UIDefine.Name.SharpPuzzleMain
                        });
                    }
                },

                {View.Music,()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                        // Music and sound effects are flipped together, which keeps whatever
                        // relation they had, and the record is saved before the audio is changed.
                        ManagerMediator.GameRecord.System.IsMusicOn = !ManagerMediator.GameRecord.System.IsMusicOn;
                        ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;
                        ManagerMediator.GameRecord.SaveSystem();
                        // Playback follows the new flag: on plays the normal background music from
                        // scene row 1, off stops the music channel. MusicClose is shown while
                        // music is off, the same logic the view runs when it is shown.
                        if (ManagerMediator.GameRecord.System.IsMusicOn)
                        {
                            ManagerMediator.AudioManager.PlayAudio( ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                        }
                        else
                        {
                            ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Music);
                        }
                        View.MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsMusicOn);
                    }
                },
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.RemoveListener(View.RefreshRedPacket);
            ViewEventTriggerActions = null;
        }
    }
}
