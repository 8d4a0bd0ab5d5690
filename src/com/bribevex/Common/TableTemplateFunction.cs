/*
 * Holds one row of the function table: an open level and an info string, read in that order after
 * the base columns.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 功能表模板
    /// </summary>
    public class TableTemplateFunction : TableTemplateBase
    {
        public int OpenLevel;
        public string Info;
        public TableTemplateFunction(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref OpenLevel);
            s.Parse(LineIndex, ref Info);
        }

        public override void PostImportData()
        {

        }
    }
}
