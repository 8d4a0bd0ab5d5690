/*
 * Revive panel view. On show it writes the current and best scores, then runs a once-per-second
 * loop that counts down on CountText. If the countdown runs out before a revive, the panel closes
 * itself and opens the game-over panel 0.1 s later. A revive needs a finished rewarded video:
 * Revive sets CurrentClose, calls Model.Revive and closes the panel.
 */
using IFix;
using System.Collections;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleReviveUIView : SharpPuzzleBaseUIView
    {
        [AutoUIInject("Panel/ReviveBtn")]      public EventTriggerListener ReviveBtn;
        [AutoUIInject("Panel/CurrentScore/Value")]  public Text CurrentScore;
        [AutoUIInject("Panel/BestScore/Value")]     public Text BestScore;
        [AutoUIInject("Panel/Count/Value")]         public Text CountText;

        /// <summary>
        /// Reset to false on every show and set true by Revive. The countdown checks it so a
        /// revived game is not sent to game over.
        /// </summary>
        private bool CurrentClose = false;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            
            LanguageManager.SetText(CurrentScore, Model.CurrentSharpPuzzleData.Score.ToString() );
            LanguageManager.SetText(BestScore, UnitySDKManager.Instance.GameRecord.Role.BestScore.ToString() );
            
            CurrentClose = false;
            // A fresh group id is generated for each show's loop.
            string id = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
            // If the loop body runs six times, the text reads 5, 4, 3, 2, 1, 0; on the sixth run i
            // is 0, so the timeout branch fires.
            int i = 5;
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                // The check runs before the text update, so on the closing run the panel still
                // writes 0.
                if (i < 1 && CurrentClose == false)
                {
                    Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            
                    ManagerMediator.AudioManager.PlayAudio(AudioId.LevelOverText);
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        //弹出游戏结束面板
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                        {
                            UIName = UIDefine.Name.GameOver
                        });
                    },0.1f);
                }
                
                LanguageManager.SetText(CountText, i.ToString());
                i--;
            }, () => { return 1f; }, true, id, 6);
        }

        public void Revive()
        {
            CurrentClose = true;
            this.Model.Revive();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        public void ReviveAdEvent()
        {
            // If no video is ready, only a load is started and the player must tap again. The
            // failure callback is empty, so the panel stays open and the countdown keeps running.
            if (IdiomSDKManager.isVideoReady())
                IdiomSDKManager.showVideo(showAdEnd, showVideoFail);
            else
                IdiomSDKManager.loadVideo();
        }

        void showAdEnd()
        {
            Revive();
        }

        IEnumerator DelayCall()
        {
            yield return new WaitForSeconds(0.5f);
            Revive();
        }
        
        
        /// <summary>
        /// 视频播放失败
        /// </summary>
        void showVideoFail()
        {
            
        }

    }
}
