/*
 * Opens the QiPao dynamic effect under the injected Parent. When the effect's view is ready, it
 * writes the injected Content into that view's first Text.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;


namespace com.bribevex.Context.Game.UI
{
    public class QiPaoCommand : UIBaseCommand
    {
        [Inject]
        public string Content { get; set; }

        [Inject]
        public Transform Parent { get; set; }

        public override void Execute()
        {
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.QiPao, Parent)
            .Play((GameObject viewGameObject)=>
            {
                // If there is no view or no Text, the callback returns without changing anything.
                if (null == viewGameObject)
                {
                    return;
                }

                // GetComponentInChildren checks the view itself first and, by default, only active
                // objects.
                Text contentText = viewGameObject.GetComponentInChildren<Text>();

                if (null == contentText)
                {
                    return;
                }

                // 修改气泡的文字内容
                contentText.text = Content;
            });
        }
    }
}
