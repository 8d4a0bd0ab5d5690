/*
 * Fills the turntable's reward slots from the ZhuanPan table. Each row's TemplateId picks a slot;
 * the slot's icon comes from the referenced item's big sprite, and its label shows the row's
 * count.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using static com.bribevex.SDK.UI.EventTriggerListener;
using UnityEngine;
using UnityEngine.UI;

//转盘奖励
namespace com.bribevex.Context.Game.Eliminate
{
    public class TurntableElementView : UIElementView
    {
        /// <summary>
        /// 道具图标，可以自动注入
        /// </summary>
        [AutoUIInject("Matters/MatterIconView?/Icon", 0, 8)]
        public Image[] Icons;

        [AutoUIInject("Matters/MatterIconView?/Name", 0, 8)]
        public Text[] Names;

        public TurntableElementView(Transform elementViewTransform, PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init()
        {
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>(tableRow =>
            {
                // TemplateId is used as a 1-based slot number, so id 1 fills Icons[0] and
                // Names[0]; an id larger than the array length throws IndexOutOfRangeException.
                int i = tableRow.TemplateId - 1;
                TableTemplateItem tableItem = ManagerMediator.DataManager
                    .GetTableData<TableTemplateItem>(tableRow.ItemId);
                // A row whose item is not found leaves its slot unchanged.
                if (tableItem == null)
                {
                    return;
                }

                RSpriteLoader.SetSprite(Icons[i], tableItem.BigSpriteId);
                
                LanguageManager.SetText(Names[i],tableRow.Count.ToString());
            });
        
        }
    }
}
