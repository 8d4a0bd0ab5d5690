/*
 * Holds one row of the loading image list: a left icon string and a right icon string, read in
 * that order after the base columns.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// I图列表
    /// </summary>
    public class TableTemplateLoading : TableTemplateBase
    {
        public string IconLeft;
        public string IconRight;
        public TableTemplateLoading(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex,ref IconLeft);
            s.Parse(LineIndex,ref IconRight);
        }

        public override void PostImportData()
        {

        }
    }
}
