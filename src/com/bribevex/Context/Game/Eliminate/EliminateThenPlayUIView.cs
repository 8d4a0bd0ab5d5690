/*
 * Shows a prompt before a level with its pass conditions and two buttons. ThenPlay plays a
 * rewarded video; on success the screen closes and the confirm action from parameter 0 runs. Skip
 * closes the screen and runs the skip action from parameter 1.
 */
using System;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine.EventSystems;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateThenPlayUIView : EliminateBaseUIView
    {
        #region 自动组件

        [AutoUIInject("ThenPlay")]
        public EventTriggerListener ThenPlay;

        [AutoUIInject("Skip")]
        public EventTriggerListener Skip;

        [AutoUIInject("PassCondition")]
        public EliminatePassConditionElementView EliminatePassConditionView;

        #endregion

        #region 字段

        private Action confirm;

        #endregion

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // Either action may be null; both are invoked with null checks.
            confirm = ShowParams.GetParam<Action>(0);
            Action skip = ShowParams.GetParam<Action>(1);


            EliminatePassConditionView.Init();

            ThenPlay.OnClickDelegate = (go, data) =>
            {
                // If no video is ready, a tap only starts loading one, and the player must tap
                // again once it is ready.
                if (IdiomSDKManager.isVideoReady()) {
                    IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
                }
                else
                {
                    IdiomSDKManager.loadVideo();
                }
            };
            Skip.OnClickDelegate = (go, data) =>
            {
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                skip?.Invoke();
            };
        }
            /// <summary>
            /// The screen is closed before confirm runs, so confirm can open another UI without
            /// this one on top.
            /// </summary>
            private void showVideoSuccess()
            {
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);

                confirm?.Invoke();
        }
        /// <summary>
        /// A failed video does nothing, so the prompt stays open for another try.
        /// </summary>
        private void showVideoFail()
        {
        }
    }
}
