/*
 * Wires the pause screen's buttons to game actions. OnRegister subscribes to the view's click
 * signal and the pause refresh signal, then builds ViewEventTriggerActions before calling
 * base.OnRegister; OnRemove undoes both. Home closes the pause screen and the main screen variant
 * chosen by MaxTiLiCount. Start closes the pause screen and brings back the banner ad. Restart
 * asks for confirmation in a message box, spends one TiLi and restarts after an effect delay.
 * SoundEffect flips music and sound effects together and saves the setting.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminatePauseUIMediator : EliminateBaseUIMediator
    {
        [Inject] public EliminatePauseUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.EliminatePauseRefreshSignal.AddListener(View.Refresh);
            // Each button listener may appear only once as a key, because a duplicate key makes
            // this collection initializer throw.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                {
                    View.Home, 
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        // When MaxTiLiCount is 10 the EliminateMain2 screen is closed, otherwise
                        // EliminateMain.
                        UISignalManager.CloseUISignal.Dispatch(ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount == 10 ? UIDefine.Name.EliminateMain2 : UIDefine.Name.EliminateMain);
                    }
                },
                {
                    View.Start,
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        // Banner handling runs only when canMaskWord is false: a ready banner is
                        // reshown, otherwise loading one is started.
                        if (!ChannelSDK.IdiomSDKManager.canMaskWord)
                        {
                            LogManager.LogWarning("Banner 可以显示");
                            if (ChannelSDK.IdiomSDKManager.readyBannerAd())
                                ChannelSDK.IdiomSDKManager.reshowBannerAd();
                            else
                                ChannelSDK.IdiomSDKManager.loadBannerAd();
                        }


                    }
                },
                {
                    View.Restart,
                    () =>
                    {
                        // The native ad is cleared and reloaded before the confirmation box opens.
                        ChannelSDK.IdiomSDKManager.cleanNative();
                        ChannelSDK.IdiomSDKManager.loadNative();
                        
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(MessageBoxDictType.MessageBox3, () =>
                            {
                                // Blocks input while the ConsumeTiLi effect plays between the
                                // title's TiLi icon and the restart button's TiLi node. The block
                                // is lifted in the delayed action 1.1 s later, just before the
                                // restart signal fires and the screen closes.
                                UIModel.UIBlockRaycastShow = true;
                                ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.ConsumeTiLi).Play(null,null, View.UITitleView.TiLiIcon, View.TiLi);
                                ManagerMediator.TaskQueueManager.DelayAction(() =>
                                {
                                    UIModel.UIBlockRaycastShow = false;
                                    SignalManager.ViewSignalManager.EliminateRestartSignal.Dispatch();
                                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                    if (!ChannelSDK.IdiomSDKManager.canMaskWord)
                                    {
                                        LogManager.LogWarning("Banner 可以显示");
                                        if (ChannelSDK.IdiomSDKManager.readyBannerAd())
                                            ChannelSDK.IdiomSDKManager.reshowBannerAd();
                                        else
                                            ChannelSDK.IdiomSDKManager.loadBannerAd();
                                    }


                                }, 1.1f);
                                // TiLi is deducted right away, before the delayed restart runs.
                                Model.SetTiLi(-1);
                               
                            },()=>
                            {
                                // The second message box callback shows the native ad again if one
                                // is ready.
                                if (ChannelSDK.IdiomSDKManager.readyNative())
                                {
                                    ChannelSDK.IdiomSDKManager.showNative();
                                }
                                
                            },null,
                            ManagerMediator.TextDict.GetString(TextDictType.IsRestart))
                      );
                    }
                },
                {
                    View.SoundEffect,
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Counts as on if either music or sound effects is on. One click therefore
                        // turns both off, and only when both are off does a click turn both on.
                        var isSoundEffectOn = ManagerMediator.GameRecord.System.IsMusicOn || ManagerMediator.GameRecord.System.IsSoundEffectOn;
                        ManagerMediator.GameRecord.System.IsMusicOn = !isSoundEffectOn;
                        if (ManagerMediator.GameRecord.System.IsMusicOn)
                        {
                            // Music resumes with the normal BGM of the scene table row with id 1.
                            ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                        }
                        else
                        {
                            ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music);
                        }
                        ManagerMediator.GameRecord.System.IsSoundEffectOn = !isSoundEffectOn;
                        View.SetSoundEffect();
                        // The setting is saved after the icon is updated.
                        ManagerMediator.GameRecord.SaveSystem();
                    }
                }
            };
            base.OnRegister();
        }

       

        public override void OnRemove()
        {
            // Base runs first, then the listeners OnRegister added are removed and the action map
            // is dropped.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.EliminatePauseRefreshSignal.RemoveListener(View.Refresh);
            ViewEventTriggerActions = null;
        }
    }
}
