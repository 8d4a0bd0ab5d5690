/*
 * View for the restart prompt: it holds the close and confirm buttons injected from under Panel
 * and adds nothing to the base show-time setup.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class RestartPromptUIView:SharpPuzzleBaseUIView
    {
        [AutoUIInject("Panel/CloseBtn")]
        public EventTriggerListener CloseBtn;
        [AutoUIInject("Panel/ConfirmBtn")]
        public EventTriggerListener ConfirmBtn;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
    }
}
