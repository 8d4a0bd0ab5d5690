/*
 * Holds one purchase row of item, count and price. After import, it records which template sells
 * each item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 物品购买表
    /// </summary>
    public class TableTemplateItemBuy : TableTemplateBase
    {
        public int ItemId;
        public int Count;
        public int Price;
        public TableTemplateItemBuy(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref ItemId);
            s.Parse(LineIndex, ref Count);
            s.Parse(LineIndex, ref Price);
        }

        public override void PostImportData()
        {
            // The first row imported for an ItemId wins. Later rows for the same item leave the
            // map unchanged.
            if (!ItemIds.ContainsKey(ItemId))
                ItemIds.Add(ItemId, TemplateId);
        }

        public static Dictionary<int, int> ItemIds = new Dictionary<int, int>();
    }
}
