/*
 * Holds one puzzle item row: a price, a name, a description and two integer counters. Each is
 * parsed from the next column in that order, after the base columns.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 山海经道具表
    /// </summary>
    public class TableTemplatePuzzleItem : TableTemplateBase
    {
        public int Price;
        public string Name;
        public string Desc;
        public int FreeTime;
        public int VideoTime;

        public TableTemplatePuzzleItem(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref Price);
            s.Parse(LineIndex, ref Name);
            s.Parse(LineIndex, ref Desc);
            s.Parse(LineIndex, ref FreeTime);
            s.Parse(LineIndex, ref VideoTime);
        }

        public override void PostImportData()
        {

        }
    }
}
