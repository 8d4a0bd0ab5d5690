/*
 * Holds one text dictionary row: an enum name followed by one text column per language. GetText
 * picks the column for the current language.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateTextDict : TableTemplateBase, ITableTemplateEnum
    {
        public string Enum;
        public string[] Contents = new string[LanguageManager.LanguageTypeCount];
        public TableTemplateTextDict(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref Enum);
            for (int i = 0; i < Contents.Length; i++)
            {
                s.Parse(LineIndex, ref Contents[i]);
            }
        }

        public string GetText()
        {
            // Reads the slot for LanguageManager.LanguageType at call time, so switching language
            // changes what later calls return.
            return Contents[(int) LanguageManager.LanguageType];
        }

        public string EnumString
        {
            get { return Enum; }
        }

        public string Comment
        {
            // Always uses the first language column as the comment, whatever the current language
            // is.
            get { return Contents[0]; }
        }
    }
}
