/*
 * Row class for the animation table. It reads an animation name string, a model-audio type and an
 * integer flag from each row, and exposes the name as both EnumString and Comment.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateAnimation  : TableTemplateBase, ITableTemplateEnum
    {
		/// <summary>
		/// 某些动画播放完毕之后是否停止播放音效
		/// </summary>
		public bool StopPlayWhenAnimationStop
		{
			// Any nonzero cell value reads as true; for example, 0 gives false, while 1 or 2 give
			// true.
			get { return _stopPlayWhenAnimationStop != 0; }
		}

		public string EnumString
		{
			get { return _animationString; }
		}
		public string Comment
		{
			get { return _animationString; }
		}

		public TableTemplateAnimation(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：19
            /////////////////////////////////////////////////
            ///  动画模块调用动画列表
            ///  新建策划更改此表格时无需重新打开导表开关重新导表，只需在重启游戏时打开导表开关即可

            base.MapData(s);
            {
                s.Parse(LineIndex,ref _animationString);
            }
            {
                // Parse is given the invalid value of TableTemplateModelAudio.AudioType alongside
                // the field. This is the same enum whose members index the per-model audio ids.
                s.Parse(LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<TableTemplateModelAudio.AudioType>());
            }
            {
                // Kept as an int and turned into a bool only by StopPlayWhenAnimationStop.
                s.Parse(LineIndex,ref _stopPlayWhenAnimationStop);
            }

            //手动解除++++++++++============================================



        }

        //手动解除++++++++++============================================

        ///  动画模块调用动画列表
        ///  新建策划更改此表格时无需重新打开导表开关重新导表，只需在重启游戏时打开导表开关即可
		private string _animationString;

		/// <summary>
		/// 音效
		/// </summary>
		public TableTemplateModelAudio.AudioType AudioType;

		private int _stopPlayWhenAnimationStop;
    }
}
