/*
 * Hall screen view. When shown, it sets up the red packet button, applies the saved music setting
 * and starts the SDKs. Every physics step it animates a slowly turning light and a red bag that
 * swings from time to time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.RedPacket;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleHallUIView : SharpPuzzleBaseUIView
    {
        [AutoUIInject("Middle/Light")]
        public EventTriggerListener LightBg;

        [AutoUIInject("Footer/EnterGame")]
        public EventTriggerListener EnterGame;

        [AutoUIInject("Footer/RedBag")]
        public EventTriggerListener RedBag;

        [AutoUIInject("Footer/Music")]
        public EventTriggerListener Music;
        [AutoUIInject("Footer/Music/Close")]
        public GameObject MusicClose;

        [AutoUIInject("RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;

        /// <summary>
        /// Seconds since the last red bag swing, reset once the count passes 2.
        /// </summary>
        private float _lastTimeInSecond = 0;

        void FixedUpdate()
        {
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so this counts
            // real seconds; the light turns 0.1 degree per step.
            _lastTimeInSecond += Time.deltaTime;
            LightBg.transform.Rotate(new Vector3(0, 0, 0.1f));
            if (_lastTimeInSecond > 2f)
            {
                _lastTimeInSecond = 0;
                Vector3 angle = new Vector3(0, 0, 20);
                // The bag first tilts by -10 degrees. Each run of the first delegate turns it by
                // angle and then flips angle's sign, and the closing delegate turns it by half the
                // current angle. The bag ends level whether the swing ran an odd or even number of
                // times: from -10, one run of +20 gives +10 with angle -20, and the close of -10
                // returns it to 0.
                RedBag.transform.Rotate(-angle / 2); ;
                TweenBase.DoValueActing(delegate (float value)
                {
                    RedBag.transform.Rotate(angle);
                    angle = -angle;
                }, 0, 0, 0.5f, DG.Tweening.Ease.OutQuad, 0, () =>
                {
                    RedBag.transform.Rotate(angle / 2);
                });
            }
        }

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            RedPacketInit();
            RedPacketButtonView.Refresh(new RedPacketButtonParameter()
            {
                IsCanPlayRedPacketAnimation = false,
                IsRefreshButton = true,
            });
            ContextEntranceUtils.CanShellDestory = true;

            if (ManagerMediator.GameRecord.System.IsMusicOn)
            {
                ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
            }
            else
            {
                ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Music);
            }
            MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsMusicOn);

            AllSDKManager.InitSDK();
            // Gives the red packet manager an empty close action, so closing a red envelope while
            // in the hall runs nothing extra.
            Action action = () => { };
            RedPacketManager.Instance.CloseRedEnvelopeAction = action;
        }

        public void RedPacketInit()
        {
            RedPacketButtonView.Init();
        }

        public void RefreshRedPacket(RedPacketButtonParameter parameter)
        {
            RedPacketButtonView.Refresh(parameter);
        }
    }
}
