/*
 * Manages puzzle items. Free counts (items) and ad-granted counts (adItems) live in the current
 * puzzle data, indexed by the ItemType value. One IItem widget per type shows the free count
 * through Refresh. The constructor seeds both arrays from table rows 1 to 3 when no counts exist.
 * UseItem spends a free use, or opens the item panel when only ad uses remain. AddItem turns one
 * ad use into a free use. Every change is saved through the view.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.Context.Game.SharpPuzzle.Widget.Item;
using UnityEngine;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget
{
    public class ItemManager
    {
        private SharpPuzzleMainUIView _view;
        
        private Dictionary<ItemType, IItem> _items;
        
        public ItemManager(SharpPuzzleMainUIView view)
        {
            _view = view;

            // Seeding happens only when the array is null or empty, so counts that were already
            // saved are kept.
            if (_view.Model.CurrentSharpPuzzleData.items == null
                || _view.Model.CurrentSharpPuzzleData.items.Length == 0)
            {
                
                _view.Model.CurrentSharpPuzzleData.items = new int[3];
                _view.Model.CurrentSharpPuzzleData.adItems = new int[3];
                for (int i = 0; i < _view.Model.CurrentSharpPuzzleData.items.Length; i++)
                {
                    // Table row id is index + 1, so index 0 reads row 1. FreeTime seeds the free
                    // count and VideoTime seeds the ad count.
                    TableTemplatePuzzleItem temp = Helper.GetConfig<TableTemplatePuzzleItem>(i + 1);
                    
                    _view.Model.CurrentSharpPuzzleData.items[i] = temp.FreeTime;
                    _view.Model.CurrentSharpPuzzleData.adItems[i] =temp.VideoTime;
                }
            }

            // The loop below looks up (ItemType)i for indices 0 to 2. These three types must
            // therefore hold the values 0, 1 and 2, or the lookup throws KeyNotFoundException.
            _items = new Dictionary<ItemType, IItem>();
            _items.Add(ItemType.ThunderItem, new ThunderItem(_view));
            _items.Add(ItemType.CollectorItem, new CollectorItem(_view));
            _items.Add(ItemType.GrinderItem, new GrinderItem(_view));
            
            for (int i = 0; i < _view.Model.CurrentSharpPuzzleData.items.Length; i++)
            {
                _items[(ItemType)i].Refresh(_view.Model.CurrentSharpPuzzleData.items[i]);
            }
        }

        public void AddItem(ItemType itemType)
        {
            // For example, items 0 and adItems 2 become 1 and 1.
            _view.Model.CurrentSharpPuzzleData.items[(int)itemType]++;
            _view.Model.CurrentSharpPuzzleData.adItems[(int)itemType]--;
            
            if (_items.ContainsKey(itemType))
            {
                _items[itemType].Refresh(_view.Model.CurrentSharpPuzzleData.items[(int)itemType]);
            }
            
            _view.SaveData();
        }

        public void UseItem(ItemType itemType)
        {
            // With no free uses, remaining ad uses store the type in currentItemType and open the
            // item panel; with none left, only the subtle tap plays.
            if (_view.Model.CurrentSharpPuzzleData.items[(int) itemType] <= 0)
            {
                if (_view.Model.CurrentSharpPuzzleData.adItems[(int) itemType] > 0)
                {
                    _view.Model.currentItemType = itemType;

                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                    {
                            UIName = UIDefine.Name.SharpPuzzleItem,
                    });
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                }
                else
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapSubtle);
                }
            }
            else
            {
                if (_items.ContainsKey(itemType))
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                    // The count drops only when Use returns true. Setting GameState to Auto makes
                    // SharpPuzzleTouch ignore pointer input.
                    if (_items[itemType].Use())
                    {
                        _view.Model.CurrentSharpPuzzleData.GameState = GameState.Auto;
                        _view.Model.CurrentSharpPuzzleData.items[(int)itemType]--;
                        _items[itemType].Refresh(_view.Model.CurrentSharpPuzzleData.items[(int)itemType]);
                        _view.SaveData();
                    }
                }
            }
        }

        public void Select(ItemType itemType)
        {
            if (_items.ContainsKey(itemType))
            {
                _items[itemType].Select();
            }
        }

        public void Refresh()
        {
            // Ad counts are reset from each row's VideoTime, free counts are kept, and each widget
            // is redrawn with its free count before saving.
            for (int i = 0; i < _view.Model.CurrentSharpPuzzleData.items.Length; i++)
            {
                TableTemplatePuzzleItem temp = Helper.GetConfig<TableTemplatePuzzleItem>(i + 1);
                

                _view.Model.CurrentSharpPuzzleData.adItems[i] =temp.VideoTime;
                _items[(ItemType)i].Refresh(_view.Model.CurrentSharpPuzzleData.items[i]);
            }
            _view.SaveData();
        }
    }
}
