/*
 * Holds one block row with a single Score column, read after the base columns.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 山海经方块
    /// </summary>
    public class TableTemplatePuzzleBlock : TableTemplateBase
    {
        public int Score;

        public TableTemplatePuzzleBlock(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref Score);
        }

        public override void PostImportData()
        {

        }
    }
}
