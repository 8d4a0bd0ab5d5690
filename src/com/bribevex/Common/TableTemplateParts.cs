/*
 * Row class for the parts table that also aggregates weights across all rows. MapData reads a
 * sprite id, coordinate strings, a text colour and a ColorType, then ten weights, each followed by
 * a skipped column. PostImportData, run for every row by AllTablePostImportData, adds each row's
 * weights into the static WeightDic by index.
 */
using com.bribevex.Context.Game.Eliminate;
using com.bribevex.SDK;
using DataPacker;
using System;
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateParts  : TableTemplateBase
    {

        /// <summary> 
        /// 高亮图标路径
        /// </summary>
        public string HighlightSpirteId
        {
            get
            {
                // Built from the ColorType member's name; for example, a member X gives
                // Panel_GuanQia_FangKuai_X2.
                return string.Format("Panel_GuanQia_FangKuai_{0}2", ColorType.ToString());
            }
        }
        public static Dictionary<int, int> WeightDic = new Dictionary<int, int>() ;


        public string SpriteId;
        public string[] Coordinates;
        public string TextColor;
        public ColorType ColorType;
        /// <summary>
        /// Fixed at ten entries before MapData, which sets how many weight columns are read.
        /// </summary>
        public int[] Weights = new int[10];
        
        public TableTemplateParts(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：25
            /////////////////////////////////////////////////
            ///关卡填充零件配置
            ///基础填充零件

            base.MapData(s);
            {
                s.Parse(LineIndex,ref this.SpriteId);
            }
            {
                s.Parse(LineIndex,ref Coordinates);
            }
            {
                s.Parse(LineIndex,ref TextColor);
            }
            {
                s.Parse(LineIndex, ref ColorType, TypeUtils.GetEnumInvalid<ColorType>());
            }
            for(var i=0;i<Weights.Length;i++)
            {
                s.Parse(LineIndex, ref Weights[i]);
                // Each weight is followed by a column that is stepped over, so the ten weights
                // span twenty columns.
                s.SkipField(LineIndex);
            }


        }

		public override void PostImportData()
		{
            // The first row to run seeds keys 0 to 9 with 0, and every row then adds its weights.
            // For example, two rows with Weights[0] of 3 and 5 leave WeightDic[0] at 8.
            if(WeightDic.Count <= 0)
            {
                for (int i = 0; i < Weights.Length; i++)
                {
                    WeightDic.Add(i, 0);
                }
           }
            for(int i=0;i< Weights.Length;i++)
            {
                WeightDic[i] += Weights[i];
            }
        }
    }
}
