/*
 * Item panel view that shows the selected item's name, description, icon and remaining ad count.
 * When a video finishes, it updates the counts and signals the main screen to add the item. The
 * item type in Model selects every value shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections;
using com.bribevex.SDK.RedPacket;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleItemUIView : SharpPuzzleBaseUIView
    {
        [AutoUIInject("Panel/Cancel/Image")]
        public EventTriggerListener Quit;
        [AutoUIInject("Panel/UseBtn")]
        public EventTriggerListener UseBtn;
        [AutoUIInject("Panel/Title/Value")]
        public Text Title;
        [AutoUIInject("Panel/Content")]
        public Text Content;
        [AutoUIInject("Panel/ItemIcon")]
        public Image ItemIcon;
        [AutoUIInject("Panel/VideoNum")]
        public Text VideoNum;
        [AutoUIInject("Panel/ItemNum")]
        public Text ItemNum;
        [AutoUIInject("Panel/WatchBtn")]
        public EventTriggerListener WatchBtn;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Init();
        }

        public void Init()
        {
            // Config rows are one past the type index, while the sprite uses the index itself:
            // type 2 reads row 3 and sprite Item_2.
            var config = Helper.GetConfig<TableTemplatePuzzleItem>((int)Model.currentItemType+1);
            RSpriteLoader.SetSprite(ItemIcon, "Item_" + (int)Model.currentItemType);
            // The owned count starts at 0 each time the panel is shown; VideoNum shows the ads
            // left for this type.
            LanguageManager.SetText(ItemNum, "0");
            LanguageManager.SetText(VideoNum, Model.CurrentSharpPuzzleData.adItems[(int)Model.currentItemType].ToString());
            LanguageManager.SetText(Title, config.Name);
            LanguageManager.SetText(Content, config.Desc);
        }

        public void AddItem()
        {
            // This needs at least three ad slots and a positive count for this type. With
            // adItems[1] = 2 and items[1] = 0, VideoNum shows 1, ItemNum shows 1, and
            // AddItemSignal reaches the main view's AddItem. The arrays themselves are not written
            // here.
            if (Model.CurrentSharpPuzzleData.adItems.Length >= 3 && Model.CurrentSharpPuzzleData.adItems[(int)Model.currentItemType] > 0)
            {
                LanguageManager.SetText(VideoNum, (Model.CurrentSharpPuzzleData.adItems[(int)Model.currentItemType]-1).ToString());
                LanguageManager.SetText(ItemNum, (Model.CurrentSharpPuzzleData.items[(int)Model.currentItemType]+1).ToString());
                Singleton<SharpPuzzleSignalManager>.Instance.ViewSignalManager.AddItemSignal.Dispatch();
            }
        }

        public void AddItemAdEvent()
        {
            // When no video is ready, a load is started instead and no item is granted on this
            // tap.
            if (IdiomSDKManager.isVideoReady() == true)
            {
                IdiomSDKManager.showVideo(showAdEnd, showVideoFail);
            }
            else
            {
                IdiomSDKManager.loadVideo();
            }
        }

        private void showAdEnd()
        {
            AddItem();
        }

        private System.Collections.IEnumerator DelayCall()
        {
            yield return new WaitForSeconds(0.1f);
            AddItem();
        }

        private void showVideoFail()
        {
        }
    }
}
