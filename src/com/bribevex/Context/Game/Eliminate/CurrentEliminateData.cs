/*
 * Holds the saved state of one eliminate round: score, growth level, remaining piece refreshes,
 * the square board of cells, the three offered pieces and per-colour counters. Reset clears the
 * counters, then calls ResetCellDatas, which rebuilds or clears the board and finally calls
 * ResetPartsDatas to deal three new pieces. ResetPartsDatas records each piece as its TemplateId
 * minus one in PartDataIndexs. InitParts later uses those numbers as positions in the model's
 * EliminatePartDatas list to rebuild the pieces, and deals fresh ones when the indexes are missing
 * or out of range.
 */
using System;
using com.bribevex.Common;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    [Serializable]
    public class CurrentEliminateData : JsonData
    {
        public int Integral;//积分
        /// <summary>
        /// Remainder of GrowUpLevel by the per-level count: with a count of 5 and GrowUpLevel 12
        /// this is 2.
        /// </summary>
        public int GrowUpValue { get { return GrowUpLevel % ManagerMediator.ConfigManager.GameConstantsConfig.ActorEveryLevelChiJiCount; } }//数据表数据
        public int GrowUpLevel;//成长等级
        /// <summary>
        /// Integer division plus one, so levels start at 1: with a count of 5 and GrowUpLevel 12
        /// this is 12 / 5 + 1 = 3.
        /// </summary>
        public int GrowUpActorLevel { get { return GrowUpLevel / ManagerMediator.ConfigManager.GameConstantsConfig.ActorEveryLevelChiJiCount + 1; } }//数据表数据
        /// <summary>
        /// Clamps the actor level into 1 to ActorLevelGolds.Length, so with 4 entries an actor
        /// level of 6 shows as 4.
        /// </summary>
        public int GrowUpActorShowLevel { get { return Mathf.Clamp(GrowUpActorLevel, 1, ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds.Length); } }//数据表数据

        public int CurrentRemainRefreshPartsTimes;//剩余刷新次数
        public List<EliminateCellData> CellDatas;//key 索引
        public int[] PartDataIndexs;//key 索引
        public bool[] PartsIsUsed;
        public bool IsCompleteTarget = true;
        public bool IsPassLevel = true;
        public EliminatePartData[] EliminatePartDatas;
        public int ResurgenceTimes;//关卡复活次数（已复活次数）
        public int EliminateLineCount;//消除了几行
        /// <summary>
        /// One counter per ColorType value; Reset keeps the array at that length.
        /// </summary>
        public int[] ColorCounts = new int[TypeUtils.GetEnumCount<ColorType>()];

        public void InitParts()
        {
            // IsCompleteTarget starts true, so pieces are only rebuilt here once something has set
            // it to false.
            if (IsCompleteTarget)
            {
                return;
            }

            // 要是没有这个（一般是断线重连冲过来的）就用默认的3个方块。
            if (PartDataIndexs == null)
            {
                ResetPartsDatas(true);
                return;
            }

            EliminatePartDatas = new EliminatePartData[3];
            for (int i = 0; i < PartDataIndexs.Length; i++)
            {
                // Any stored index past the end of the model's list discards all stored indexes
                // and deals three fresh pieces.
                if (PartDataIndexs[i] >= Singleton<EliminateModel>.Instance.EliminatePartDatas.Count)
                {
                    ResetPartsDatas(true);
                    return;
                }

                EliminatePartDatas[i] = Singleton<EliminateModel>.Instance.EliminatePartDatas[PartDataIndexs[i]];

            }
        }

        public void Reset()
        {
            Integral = 0;
            GrowUpLevel = 0;
            ResurgenceTimes = 0;
            EliminateLineCount = 0;
            // The refresh allowance is the role's own refresh count plus the configured default.
            CurrentRemainRefreshPartsTimes = Singleton<EliminateModel>.Instance.Role.RefreshPartsTimes + ManagerMediator.ConfigManager.GameConstantsConfig.DefaultRefreshPartsTimes;
            
            // A null array or one whose length no longer matches the enum is replaced; otherwise
            // it is zeroed in place.
            if (ColorCounts == null || ColorCounts.Length != TypeUtils.GetEnumCount<ColorType>())
            {
                ColorCounts = new int[TypeUtils.GetEnumCount<ColorType>()];
            }
            else
            {
                for (int i = 0; i < ColorCounts.Length; i++)
                {
                    ColorCounts[i] = 0;
                }
            }

            ResetCellDatas();
        }

        public void ResetCellDatas()
        {
            // The board is square, CellMaxCount cells per side, so 8 per side gives 64 cells.
            int cellCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount * ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount;
            // The list is rebuilt only when its size is wrong; otherwise each cell is cleared so
            // the existing objects are reused.
            if (CellDatas == null || CellDatas.Count != cellCount)
            {
                CellDatas = new List<EliminateCellData>();
                for (int i = 0; i < cellCount; i++)
                {
                    CellDatas.Add(new EliminateCellData(i));
                }
            }
            else
            {
                for (int i = 0; i < CellDatas.Count; i++)
                {
                    CellDatas[i].Reset();
                }
            }

            // Clearing the board always deals new pieces as well.
            ResetPartsDatas(true);
        }

        /// <summary>
        /// 重置3个方块
        /// </summary>
        /// <param name="isAuto">是否是自动消除, 这里决定用的随机数库</param>
        public void ResetPartsDatas(bool isAuto, bool isThenPlay = false)
        {
            EliminatePartDatas = Singleton<EliminateModel>.Instance.GetEliminatePartDatas(isAuto, isThenPlay);
            PartDataIndexs = new int[3];
            PartsIsUsed = new bool[3];
            // Until the role has BeginnerGuidFirstEliminateOneLine set, the third slot starts
            // marked as used.
            if (!Singleton<EliminateModel>.Instance.Role.BeginnerGuidFirstEliminateOneLine)
            {
                PartsIsUsed[2] = true;
            }
            for (int i = 0; i < EliminatePartDatas.Length; i++)
            {
                // Stores TemplateId minus one, so InitParts can restore the piece by position in
                // the model's list only while that position equals TemplateId minus one.
                PartDataIndexs[i] = EliminatePartDatas[i].Template.TemplateId - 1;
            }
        }
    }

    [Serializable]
    public class EliminateCellData
    {
        public int X;
        public int Y;
        public int Index;
        public int PartsTemplateId;
        public bool IsFill { get { return PartsTemplateId > 0; } }
        public TableTemplateParts TemplateParts { get { return ManagerMediator.DataManager.GetTableData<TableTemplateParts>(PartsTemplateId); } }

        /// <summary>
        /// Converts a row-major index into coordinates: with 8 cells per side, index 19 gives X 3
        /// and Y 2.
        /// </summary>
        public EliminateCellData(int index)
        {
            X = index % ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount;
            Y = index / ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount;
            Index = index;
        }

        /// <summary>
        /// Parses "X,Y" text and rebuilds the same row-major index, so "3,2" with 8 per side gives
        /// 3 + 8 * 2 = 19.
        /// </summary>
        public EliminateCellData(string coordinates)
        {
            string[] arr = coordinates.Split(',');
            X = StringUtils.ToInt(arr[0]);
            Y = StringUtils.ToInt(arr[1]);
            Index = X + ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount * Y;
        }

        public void Reset()
        {
            // Any id of zero or below counts as empty for IsFill; a newly constructed cell holds 0
            // and is also empty.
            PartsTemplateId = -1;
        }
    }
}
