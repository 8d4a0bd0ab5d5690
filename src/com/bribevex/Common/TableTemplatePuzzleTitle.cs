/*
 * Holds one title row that pairs a Combo count with its display Text, read in that order after the
 * base columns.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 山海经称呼表
    /// </summary>
    public class TableTemplatePuzzleTitle : TableTemplateBase
    {
        public int Combo;
        public string Text;

        public TableTemplatePuzzleTitle(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref Combo);
            s.Parse(LineIndex, ref Text);
        }

        public override void PostImportData()
        {

        }
    }
}
