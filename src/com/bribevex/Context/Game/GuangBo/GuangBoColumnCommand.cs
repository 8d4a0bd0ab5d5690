/*
 * Shows one scrolling broadcast line. It writes the injected text into the broadcast column's Text
 * and asks the model for a duration and a leftward travel, both based on the text's rendered
 * width. It then starts the tween and hides the column again when the tween stops. If the column
 * is absent, nothing happens.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 广播信息
    /// </summary>
    public class GuangBoColumnCommand : GuangBoBaseCommand
    {
        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {

            if (null != UIModel.GuangBoColumn)
            {
                Tween tween = UIModel.GuangBoColumn.GetComponentInChildren<Tween>(true);
                if (tween == null)
                {
                    LogManager.LogError("tween == null");
                    return;
                }

                Text text = UIModel.GuangBoColumn.GetComponentInChildren<Text>(true);
                if (null ==text)
                {
                    LogManager.LogError("null == text");
                    return;
                }

                text.text = Content;
                // The rendered width is truncated to whole pixels before the model turns it into a
                // time and a distance.
                int textLength = (int)text.preferredWidth;
                tween.TweenData.Time = Model.GuangBoCDTime(textLength);
                // Only X moves. For example, From (800,0,0,0) with a move length of 1200 gives To
                // (-400,0,0,0).
                tween.TweenData.To = tween.TweenData.From - new Vector4(Model.GetMoveLength(textLength), 0, 0, 0);

                tween.PerformActing();
                tween.OnStop.AddListener(() =>
                {
                    GameObjectHelper.SetActiveSilent(UIModel.GuangBoColumn, false);
                    tween.KillActing();
                });

               
                // The column is activated only after both lookups succeed, so a missing Tween or
                // Text leaves it in its previous state.
                GameObjectHelper.SetActiveSilent(UIModel.GuangBoColumn, true);
            }
        }
    }
}
