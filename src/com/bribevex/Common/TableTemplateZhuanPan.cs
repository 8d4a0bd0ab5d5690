/*
 * Holds one wheel item row: an item id, a fractional count and a weight. Each imported weight is
 * added into a total shared by every row.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 转盘道具
    /// </summary>
    public class TableTemplateZhuanPan : TableTemplateBase
    {
        public int ItemId;

        public float Count;
        public int Weight;

        public static int WeightTotle;
        

        public TableTemplateZhuanPan(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref ItemId);
            s.Parse(LineIndex, ref Count);
            s.Parse(LineIndex, ref Weight);
        }

        public override void PostImportData()
        {
            // This method only adds to the total. For example, rows with weights 10 and 30 leave
            // WeightTotle at 40.
            WeightTotle += Weight;

        }
    }
}
