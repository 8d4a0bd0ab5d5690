/*
 * Holds one row of the eliminate level table: a level, its points, and one integer per color.
 */
using com.bribevex.Context.Game.Eliminate;

namespace com.bribevex.Common
{
    /// <summary>
    /// 消除等级表
    /// </summary>
    public class TableTemplateEliminateLevel : TableTemplateBase
    {
        public int GrowUpLevel;
        public int Integral;
        /// <summary>
        /// The array has one slot per ColorType member. Adding a member to that enum makes MapData
        /// read one more column per row.
        /// </summary>
        public int[] Colors = new int[TypeUtils.GetEnumCount<ColorType>()];
        public TableTemplateEliminateLevel(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref GrowUpLevel); // 等级
            s.Parse(LineIndex, ref Integral); // 积分
            for (int i = 0; i < Colors.Length; i++)
            {
                s.Parse(LineIndex, ref Colors[i]); // 颜色
            }
        }

        public override void PostImportData()
        {

        }
    }
}
