/*
 * Holds one language-pack row. Contents gets one text column per language, read in language order.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 语言包
    /// </summary>
    public class TableTemplateLanguage : TableTemplateBase
    {
        public string[] Contents = new string[LanguageManager.LanguageTypeCount];
        public TableTemplateLanguage(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            for (int i = 0; i < Contents.Length; i++)
            {
                s.Parse(LineIndex, ref Contents[i]);
            }
        }

        public override void PostImportData()
        {

        }


        public string GetContent(LanguageType language)
        {
           // The enum value is used directly as the index. For example, LanguageType value 1 reads
           // Contents[1], which is the second language column after the base ones.
           return  Contents[(int)language];
        }
    }
}
