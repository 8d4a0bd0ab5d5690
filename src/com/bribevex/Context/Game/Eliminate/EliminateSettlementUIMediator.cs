/*
 * Wires the settlement screen's buttons. Home closes it and a main screen, GoOn spends one TiLi to
 * restart or continue, and two reward buttons each grant gold once. OnRegister subscribes to the
 * click and settlement refresh signals and builds the button-to-action map; OnRemove reverses
 * this. GoOn and the video reward finish through callbacks (showAdEnd, showVideoSuccess). Both
 * reward paths follow the same order: set the claim flag, update the button state, add gold and
 * save, play the effect, then refresh the title and tip after a delay.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateSettlementUIMediator : EliminateBaseUIMediator
    {
        [Inject] public EliminateSettlementUIView View { get; set; }
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.EliminateSettlementRefreshSignal.AddListener(View.Refresh);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                {
                    View.Home, 
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        UISignalManager.CloseUISignal.Dispatch(ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount == 10 ? UIDefine.Name.EliminateMain2 : UIDefine.Name.EliminateMain);
                    }
                },
                {
                    View.GoOn,
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // With no TiLi left, only the GetTiLi screen opens and nothing else
                        // happens.
                        if (Model.Role.TiLi <= 0)
                        {
                            UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.GetTiLi});
                            return;
                        }
                        // Roles at level 8 or below skip the interstitial. From level 9 one is
                        // shown when ready, with showAdEnd as its callback; otherwise showAdEnd
                        // runs directly.
                        if (Model.Role.Level <= 8)
                        {
                            showAdEnd();
                        }
                        else
                        {
                            if (ChannelSDK.IdiomSDKManager.readyInterstitialAd())
                            {
                                ChannelSDK.IdiomSDKManager.showInterstitialAd(showAdEnd);
                            }
                            else
                            {
                                Debug.Log("====没有全屏视频广告====");
                                showAdEnd();
                            }
                        }
                        
                        
                    }  
                },
                {
                    View.GetGold,
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // IsGetGold blocks a second claim, though the button sound still plays.
                        if (View.IsGetGold)
                        {
                            return;
                        }
                        ManagerMediator.AudioManager.PlayAudio(AudioId.GetGold);
                        // The flag is set before gold is added, so repeat clicks during the effect
                        // return early.
                        View.IsGetGold = true;
                        View.SetGetGoldButtonState();
                        
                        // Gold is added and saved immediately, while the title gold and tip
                        // refresh 1.3 s later, after the coin effect.
                        Model.Role.Gold += View.GoldCount;
                        Model.SaveData();
                        ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GoldEffect).Play(null,null,View.GetGoldIcon,View.UITitleView.GoldIcon);
                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            View.UITitleView.RefreshGold();
                            View.RefreshTip();
                        },1.3f);
                    }
                },
                {
                    View.WatchVideoGetGold,
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The video reward can be claimed once and is tracked separately from
                        // IsGetGold.
                        if (View.IsWatchVideoGetGold)
                        {//领取过金币
                            return;
                        }
                        
                        // When no video is ready, this click only starts loading one, so the
                        // player has to click again.
                        if (ChannelSDK.IdiomSDKManager.isVideoReady())
                        {
                            //看激励视频
                            ChannelSDK.IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
                        }
                        else
                        { //加载激励视频
                            ChannelSDK.IdiomSDKManager.loadVideo();
                        }
                    }
                }
            };
            base.OnRegister();
        }

        private void showVideoSuccess()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.GetGold);
            // Runs only from the video success callback and adds WatchVideoGetGoldCount rather
            // than GoldCount.
            View.IsWatchVideoGetGold = true;
            View.SetGetGoldButtonState();
            
            Model.Role.Gold += View.WatchVideoGetGoldCount;
            Model.SaveData();
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GoldEffect).Play(null, null, View.WatchVideoGetGoldIcon, View.UITitleView.GoldIcon);
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                View.UITitleView.RefreshGold();
                View.RefreshTip();
            }, 1.3f);
        }

        /// <summary>
        /// Does nothing, so IsWatchVideoGetGold stays false and the button can be tried again.
        /// </summary>
        private void showVideoFail()
        {
            
        }
        
        private void showAdEnd()
        {
           
            
            // Plays the TiLi effect and blocks input for 1.1 s. The delayed action then restarts
            // or refreshes the level, closes this screen and restores the banner.
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.ConsumeTiLi).Play(null,null, View.UITitleView.TiLiIcon, View.PlayAgainTiLi);
            UIModel.UIBlockRaycastShow = true;
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                UIModel.UIBlockRaycastShow = false;
                // A completed target restarts the level; otherwise the level refresh signal fires
                // so play continues.
                if (Model.CurrentEliminateData.IsCompleteTarget)
                {
                    SignalManager.ViewSignalManager.EliminateRestartSignal.Dispatch();
                }
                else
                {
                    SignalManager.ViewSignalManager.EliminateRefreshtSignal.Dispatch();
                }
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
            // TiLi is decremented right away, before the delayed close. GoOn's check at its start
            // keeps this from running when TiLi is 0 or less.
            Model.SetTiLi(-1);
        }

        public override void OnRemove()
        {
            // Base runs first, then the listeners OnRegister added are removed and the action map
            // is dropped.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.EliminateSettlementRefreshSignal.RemoveListener(View.Refresh);
            ViewEventTriggerActions = null;
        }
    }
}
