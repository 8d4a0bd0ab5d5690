/*
 * Guide panel view that exposes its continue button, bound from the Panel/ContinueBtn path, as
 * Quit for the mediator to handle; showing it adds nothing to the base setup.
 */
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
    public class SharpPuzzleGuideUIView : SharpPuzzleBaseUIView
    {
        [AutoUIInject("Panel/ContinueBtn")]
        public EventTriggerListener Quit;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

        }
    }
}
