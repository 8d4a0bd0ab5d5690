/*
 * Row class for the loading-screen hint table; it skips one column, keeps only a text id, and
 * resolves the text through LanguageManager when Hint is read.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateLoadingText  : TableTemplateBase
    {

		/// <summary>
		/// 文本对象（Hint）
		/// </summary>
        public string Hint
        {
            get
            {
                // Looked up on each read; nothing is stored on the row.
                return LanguageManager.ToContent(HintId);
            }
        }

		/// <summary>
		/// 文本Id（Hint）
		/// </summary>
        public int HintId;

        public TableTemplateLoadingText(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：3
            /////////////////////////////////////////////////
            ///加载界面上的文字

            base.MapData(s);
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref HintId);
            }

        }

		/// <summary>
		/// Empty override; this row needs no work during AllTablePostImportData.
		/// </summary>
		public override void PostImportData()
		{
		}
    }
}
