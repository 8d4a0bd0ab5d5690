/*
 * Holds one puzzle level row. It stores scores, random rates, per-length weights and caps, a few
 * single settings, and a combine weight array. It can also total the length weights on demand.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 山海经等级配置
    /// </summary>
    public class TableTemplatePuzzleLevel : TableTemplateBase
    {
        /// <summary>
        /// 分值
        /// </summary>
        public int ScoreRatio;
        /// <summary>
        /// 组合分值
        /// </summary>
        public int UpdateScore;
        /// <summary>
        /// 闪电以下概率增加1%
        /// </summary>
        public int LightningRandom;
        /// <summary>
        /// 随机出现方块概率
        /// </summary>
        public int BlockRandom;
        /// <summary>
        /// 随机出现方块类型概率
        /// </summary>
        public int[] LengthWeight;
        /// <summary>
        /// 随机出现方块类型上限
        /// </summary>
        public int[] LengthMax;
        /// <summary>
        /// 必然出现最短花色 用这个检查死没死
        /// </summary>
        public int LeastRow;
        /// <summary>
        /// 背景
        /// </summary>
        public int Background;
        public int ReviveRow;
        /// <summary>
        /// 随机方块产出概率
        /// </summary>
        public int[] CombineWeight;


        public TableTemplatePuzzleLevel(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref ScoreRatio);
            s.Parse(LineIndex, ref UpdateScore);
            s.Parse(LineIndex, ref LightningRandom);
            s.Parse(LineIndex, ref BlockRandom);
            // Each int array is read from a single column through the serializer's array overload.
            s.Parse(LineIndex, ref LengthWeight);
            s.Parse(LineIndex, ref LengthMax);
            s.Parse(LineIndex, ref LeastRow);
            s.Parse(LineIndex, ref Background);
            s.Parse(LineIndex, ref ReviveRow);
            s.Parse(LineIndex, ref CombineWeight);
        }

        public override void PostImportData()
        {
        }


        /// <summary>
        /// Sums LengthWeight from scratch on every call. For example, weights {10, 20, 30} give 60,
        /// and an empty array gives 0. LengthWeight must already be filled by MapData.
        /// </summary>
        public  int getLengthAllWeight()
        {
            int count = 0;
            for (int i = 0; i < LengthWeight.Length; i++)
            {
                count = count + LengthWeight[i];
            }
            return count;
        }
    }
}
