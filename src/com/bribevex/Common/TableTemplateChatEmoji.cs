/*
 * Row class for the chat emoji table; after the base fields it reads an icon string and then an
 * escape string.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateChatEmoji  : TableTemplateBase
    {

		/// <summary>
		/// 显示的图片(EscapeChar)
		/// </summary>
        public string Icon;
		/// <summary>
		/// 转义字
		/// </summary>
        public string EscapeChar;
	
        public TableTemplateChatEmoji(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：3
            /////////////////////////////////////////////////

            base.MapData(s);
            {
                // The two Parse calls follow the table's column order, so Icon must be read before
                // EscapeChar, or the two values would swap.
                s.Parse(LineIndex, ref Icon);
            }
            {
                s.Parse(LineIndex, ref EscapeChar);
            }

            //手动解除++++++++++============================================



        }

        //手动解除++++++++++============================================
    }
}
