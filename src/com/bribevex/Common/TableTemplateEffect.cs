/*
 * Row class for the effect table; it reads an effect id string and a display name, then hands the
 * same row to its own EffectDatabase.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateEffect  : TableTemplateBase, ITableTemplateEnum
    {

		public string EnumString
		{
			get { return _effectIdString; }
		}
		public string Comment
		{
			get { return _name; }
		}

		private string _effectIdString;
		private string _name;

        /// <summary>
        /// One EffectDatabase per row, created with the object. The reference never changes, but
        /// MapData fills its contents.
        /// </summary>
        public readonly EffectDatabase EffectDatabaseValue = new EffectDatabase();

        public TableTemplateEffect(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：16
            /////////////////////////////////////////////////
            /// 特效
            /// 特效模块调用特效列表
            /// 新建策划更改此表格时无需重新打开导表开关重新导表，只需在重启游戏时打开导表开关即可

            base.MapData(s);
            {
                s.Parse(LineIndex,ref _effectIdString);
            }
            {
                s.Parse(LineIndex,ref _name);
            }
            // Must stay after the two string columns, because EffectDatabase.MapData is given the
            // same serializer and row index once those have been read.
            EffectDatabaseValue.MapData(s,LineIndex);
            //手动解除++++++++++============================================



        }

        //手动解除++++++++++============================================
    }
}
