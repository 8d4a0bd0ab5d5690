/*
 * Holds one block combination row: four counts named one to four and an AllLength value. All five
 * are read as integers from consecutive columns after the base ones. AllLength is stored as read
 * and is not derived from the four counts here.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 山海经方块组合
    /// </summary>
    public class TableTemplatePuzzleZuhe : TableTemplateBase
    {
        public int OneCount;
        public int TwoCount;
        public int ThreeCount;
        public int FourCount;
        public int AllLength;

        public TableTemplatePuzzleZuhe(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref OneCount);
            s.Parse(LineIndex, ref TwoCount);
            s.Parse(LineIndex, ref ThreeCount);
            s.Parse(LineIndex, ref FourCount);
            s.Parse(LineIndex, ref AllLength);
        }

        public override void PostImportData()
        {

        }
    }
}
