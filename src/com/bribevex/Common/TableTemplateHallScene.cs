/*
 * Holds one row of the hall scene table. After import, each row is grouped by GroupId in a static
 * dictionary shared by every instance, so all scenes of one group can be fetched together.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 大厅场景表模板
    /// </summary>
    public class TableTemplateHallScene : TableTemplateBase
    {
        public int GroupId;
        public int SceneLevel;
        public int NameId;
        public int TuJianTitalId;
        public int DescribeId;
        public int Spend;
        public TableTemplateHallScene(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref GroupId);
            
            s.Parse(LineIndex, ref SceneLevel);
            s.Parse(LineIndex, ref NameId);
            // SkipField consumes a column without storing it, which keeps the later reads aligned
            // with the row.
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref TuJianTitalId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref DescribeId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref Spend);

        }

        public override void PostImportData()
        {
            // The list for a group is created the first time that GroupId appears. Each call
            // appends this row, so a group's rows keep their import order, and a second call lists
            // the same row twice.
            if (!HallSceenDic.ContainsKey(GroupId))
                HallSceenDic.Add(GroupId, new List<TableTemplateHallScene>());

            HallSceenDic[GroupId].Add(this);
        }

        /// <summary>
        /// 分类所有 
        /// </summary>
        public static Dictionary<int, List<TableTemplateHallScene>> HallSceenDic = new Dictionary<int, List<TableTemplateHallScene>>();
    }
}
