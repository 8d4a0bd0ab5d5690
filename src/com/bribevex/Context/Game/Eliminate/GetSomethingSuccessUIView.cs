/*
 * Shows a reward popup and grants the reward when the popup appears. InitAfterShow reads four show
 * parameters in a fixed order: item id, amount, save flag and completion callback. It adds the
 * item to the model, plays the item sound, then shows the item's large sprite and amount text. The
 * stored callback is later run by the mediator's Ok handler.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class GetSomethingSuccessUIView : EliminateBaseUIView
    {
        [AutoUIInject("Panel/Ok")] public EventTriggerListener Ok;

        [AutoUIInject("Panel/Icon")] public Image Icon;

        [AutoUIInject("Panel/Value")] public Text Value;

        public Action EndAcion;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var itemId = ShowParams.GetParam<int>(0);
            var value = ShowParams.GetParam<float>(1);
            var isSave = ShowParams.GetParam<bool>(2);
            EndAcion = ShowParams.GetParam<Action>(3);
            // The item is granted before the table lookup, so it is added even when the item has
            // no table row.
            Model.AddItem(itemId, value, isSave);
            ManagerMediator.AudioManager.PlayAudio(AudioId.ItemGet);
            var tableItem = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(itemId);
            // Without a table row the icon and amount text are left unset.
            if (null == tableItem)
            {
                return;
            }
            RSpriteLoader.SetSprite(Icon, tableItem.BigSpriteId, true);

            // The amount is formatted through the Multiply text entry.
            LanguageManager.SetText(Value, ManagerMediator.TextDict.GetString(TextDictType.Multiply, value));
        }
    }
}
