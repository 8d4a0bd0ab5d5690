/*
 * Game-over panel that fills its two score labels after the base show step. It shows the round's
 * score from the model and the best score from the role record, which UpdateScore keeps at least
 * as high.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    /// <summary>
    /// 游戏结束界面
    /// </summary>
    public class GameOverUIView : SharpPuzzleBaseUIView
    {
        [AutoUIInject("Panel/CurrentScore/Value")] public Text CurrentScore;
        [AutoUIInject("Panel/BestScore/Value")] public Text BestScore;
        [AutoUIInject("Panel/RestartBtn")] public EventTriggerListener RestartBtn;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            LanguageManager.SetText(CurrentScore, Model.CurrentSharpPuzzleData.Score.ToString());
            LanguageManager.SetText(BestScore, ManagerMediator.GameRecord.Role.BestScore.ToString());
        }
    }
}
