/*
 * Runs the pause panel's buttons. OnRegister subscribes the inherited OnClick to the view's click
 * signal and fills ViewEventTriggerActions with one action per button before calling
 * base.OnRegister; OnRemove reverses this. Continue closes the panel and brings the banner ad
 * back. Restart opens a confirm box; confirming may show an interstitial ad and then reaches
 * ShowAdEnd, which restarts the puzzle after a short delay. The audio button flips the music
 * setting and saves it. Every banner, native or interstitial call is guarded by IsNextVersion()
 * being false.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzlePauseUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public SharpPuzzlePauseUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Each key is one of the view's buttons and each value is the action run when that
            // button is clicked.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<EventTriggerListener, System.Action>()
            {
                //继续
                { View.ContinueBtn,      ()=>
                {
                    //关闭面板
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                    // The panel is closed first. The banner then has to be restored because the
                    // pause view hides it in InitAfterShow.
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    
                    // The banner returns only when canMaskWord and IsNextVersion() are both false.
                    // If no banner is ready, a load is started instead, so nothing appears on this
                    // click.
                    if (IdiomSDKManager.canMaskWord == false && ConfigManager.AppInfoConfig.IsNextVersion() == false)
                    {
                        LogManager.LogWarning("Banner 可以显示");
                    
                        if (IdiomSDKManager.readyBannerAd())
                        {
                            
                            //显示广告
                            IdiomSDKManager.reshowBannerAd();
                            
                        }
                        else
                        {
                            //加载广告
                            IdiomSDKManager.loadBannerAd();
                        }
                    }
                }},
                //重新开始
                { View.RestartBtn,      ()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                    
                    // The native ad is cleared and reloaded before the box opens. Both the confirm
                    // and the cancel path show it again only if readyNative() reports true.
                    IdiomSDKManager.cleanNative();
                    IdiomSDKManager.loadNative();
                    UISignalManager.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(MessageBoxDictType.MessageBox3,
                        //确定按钮
                        confirmAction: () =>
                        {
                            ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                            
                            if (IdiomSDKManager.readyNative() && ConfigManager.AppInfoConfig.IsNextVersion() == false)
                            {
                                IdiomSDKManager.showNativeMiddle();
                            }

                            // When an interstitial is ready, ShowAdEnd is passed as its end
                            // callback, so the restart waits for the ad. Otherwise ShowAdEnd runs
                            // at once, so the restart happens either way.
                            if (IdiomSDKManager.readyInterstitialAd()
                                                      && ConfigManager.AppInfoConfig.IsNextVersion() == false)
                            {
                                IdiomSDKManager.showInterstitialAd(ShowAdEnd);
                            }
                            else
                            {
                                UnityEngine.Debug.Log("====没有全屏视频广告===="); 
                                ShowAdEnd();
                            }
                        },
                        //取消按钮
                        cancelAction: () =>
                        {
                            // Cancelling keeps the pause panel open; it only plays the tap and
                            // re-shows the native ad.
                            ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                            
                            if (IdiomSDKManager.readyNative() && ConfigManager.AppInfoConfig.IsNextVersion() == false)
                            {
                                IdiomSDKManager.showNativeMiddle();
                            }
                        },
                        content: ManagerMediator.TextDict.GetString(TextDictType.IsRestart)));
                }},
                //声音开关
                { View.AudioBtn,        () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                    
                    // The new value is saved straight away, before the icon or the music changes.
                    ManagerMediator.GameRecord.System.IsMusicOn = !ManagerMediator.GameRecord.System.IsMusicOn;
                    ManagerMediator.GameRecord.SaveSystem();
                    
                    // The sprite follows the new state: "Audio_Start" when music is now on,
                    // "Audio_Close" when it is off.
                    string bgName = ManagerMediator.GameRecord.System.IsMusicOn ? "Audio_Start" : "Audio_Close";
                    RSpriteLoader.SetSprite(View.AudioImage, bgName);

                    if (ManagerMediator.GameRecord.System.IsMusicOn)
                    {
                        // The background music id is taken from row 1 of the scene table.
                        ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                    }
                    else
                    {
                        // Only the music channel is stopped. The click sound above has already
                        // played.
                        ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music);
                    }
                }},
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // The base is removed first; then the click listener is unsubscribed and the action
            // map is dropped.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }

        /// <summary>
        /// Ends the restart path. It blocks raycasts for 0.5 s, then unblocks, dispatches
        /// RestartSignal, closes the pause panel and restores the banner under the same conditions
        /// as Continue.
        /// </summary>
        private void ShowAdEnd()
        {
            // The flag stays true until the delayed action below sets it back to false.
            UIModel.UIBlockRaycastShow = true;
            
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                UIModel.UIBlockRaycastShow = false;
                
                Singleton<SharpPuzzleSignalManager>.Instance.ViewSignalManager.RestartSignal.Dispatch();
                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                if (IdiomSDKManager.canMaskWord == false && ConfigManager.AppInfoConfig.IsNextVersion() == false)
                {
                    LogManager.LogWarning("Banner 可以显示");
                
                    if (IdiomSDKManager.readyBannerAd())
                    {
                        //显示广告
                        IdiomSDKManager.reshowBannerAd();
                    }
                    else
                    {
                        //加载广告
                        IdiomSDKManager.loadBannerAd();
                    }
                }
            }, 0.5f);
        }
    }
}
