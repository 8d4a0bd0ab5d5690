/*
 * Holds one row of the shell_text_dict table: MapData reads the base fields, then Enum and Text in
 * that order, and EnumString and Comment return those two values.
 */
using com.bribevex.Common;
namespace com.bribevex.shell
{
    public class TableTemplateShellTextDict : TableTemplateBase, ITableTemplateEnum
    {

        public string Enum;
        public string Text;

        public TableTemplateShellTextDict(int lineIndex) : base(lineIndex){}

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(this.LineIndex, ref Enum);
            s.Parse(this.LineIndex, ref Text);
        }

        public string EnumString
        {
            get
            {
                return Enum;
            }
        }

        public string Comment
        {
            get
            {
                return Text;
            }
        }
    }
}
