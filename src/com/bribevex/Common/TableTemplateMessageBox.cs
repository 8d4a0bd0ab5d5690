/*
 * Row class for the message box table. MapData reads an enum name, a UI name and six text ids,
 * stepping over one or two columns before each id, and ends with a flag. The Parse and SkipField
 * calls must match the columns exactly, since one skip too many or too few shifts every later
 * value. The six string properties turn those ids into text through LanguageManager each time they
 * are read. Comment reuses Content1, so it yields looked-up text rather than a stored string.
 */
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateMessageBox  : TableTemplateBase, ITableTemplateEnum
    {
		/// <summary>
		/// 标题（Title）
		/// </summary>
        public string Title
        {
            get
            {
                return LanguageManager.ToContent(TitleId);
            }
        }
		/// <summary>
		/// 内容1（Content1）
		/// </summary>
        public string Content1
        {
            get
            {
                return LanguageManager.ToContent(Content1Id);
            }
        }
		/// <summary>
		/// 内容2（Content2）
		/// </summary>
        public string Content2
        {
            get
            {
                return LanguageManager.ToContent(Content2Id);
            }
        }
		/// <summary>
		/// 警示文字（WarningContent）
		/// </summary>
        public string WarningContent
        {
            get
            {
                return LanguageManager.ToContent(WarningContentId);
            }
        }
		/// <summary>
		/// 确认按钮文字（ConfirmText）
		/// </summary>
        public string ConfirmText
        {
            get
            {
                return LanguageManager.ToContent(ConfirmTextId);
            }
        }
		/// <summary>
		/// 取消按钮文字（CancelText）
		/// </summary>
        public string CancelText
        {
            get
            {
                return LanguageManager.ToContent(CancelTextId);
            }
        }

		public string EnumString
		{
			get { return _enumString; }
		}
		public string Comment
		{
			// Here Comment is a text lookup through Content1Id on each read, not a stored field.
			get { return Content1; }
		}

		public TableTemplateMessageBox(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：15
            /////////////////////////////////////////////////

            base.MapData(s);
            {
                s.Parse(LineIndex,ref _enumString);
            }
            {
                // UIName is an enum column; the invalid UIDefine.Name value is passed to Parse
                // with it.
                s.Parse(LineIndex, ref UIName, TypeUtils.GetEnumInvalid<UIDefine.Name>());
            }
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref TitleId);
            }
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref Content1Id);
            }
            {
                // Two columns are stepped over here, not one, before Content2Id is read.
                s.SkipField(LineIndex);
            }
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref Content2Id);
            }
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref WarningContentId);
            }
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref ConfirmTextId);
            }
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref CancelTextId);
            }
            {
                // Last column read for the row.
                s.Parse(LineIndex,ref IsClose);
            }

            //手动解除++++++++++============================================



        }

        //手动解除++++++++++============================================


		private string _enumString;

		/// <summary>
		/// Read right after the enum name, before any of the text ids.
		/// </summary>
		public UIDefine.Name UIName;

		/// <summary>
		/// 标题
		/// </summary>
		public int TitleId;

		/// <summary>
		/// 内容1
		/// </summary>
		public int Content1Id;

		/// <summary>
		/// 内容2
		/// </summary>
		public int Content2Id;

		/// <summary>
		/// 警示文字
		/// </summary>
		public int WarningContentId;

		/// <summary>
		/// 确认按钮文字
		/// </summary>
		public int ConfirmTextId;

		/// <summary>
		/// 取消按钮文字
		/// </summary>
		public int CancelTextId;

		/// <summary>
		/// 是否在各面板播放打开界面音效
		/// </summary>
		public bool IsClose;
    }
}
