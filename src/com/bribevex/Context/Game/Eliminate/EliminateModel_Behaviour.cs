/*
 * Implements the board rules and role bookkeeping on top of the state held by EliminateModel.
 * LoadData restores the role and board from the game record, normalises counters and TiLi, and
 * builds either a preset guide board or the saved one; SaveData writes the board back as JSON.
 * GetMatchEliminateCellDatas finds the cells a part would cover, and GetSureEliminateCellDatas
 * finds full lines and splits them into segments. EliminateCellDatas and AddColorCount take those
 * segments, while AddIntegral turns line counts into score, growth and gold. Cells are addressed
 * as x + CellMaxCount * y, and TiLi recovery is an end time moved by 1000 time units per unit of
 * EveryoneTiLiRecoverTime.
 */
using Wintellect.PowerCollections;
using System.Collections.Generic;
using UnityEngine;
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public partial class EliminateModel
    {
        //加载数据
        public void LoadData()
        {
            // Resets RoleId on the shared record before taking Role from the game record;
            // everything below edits that Role object and the board built from it.
            ManagerMediator.GameRecord.RoleId = 0;
            Role = UnitySDKManager.Instance.GameRecord.Role;
            // The TiLi recovery period and cap are copied into the constants first, because
            // SetTiLiAndStartRecoverTime below reads both.
            ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime = ConfigManager.AppInfoConfig.GetTiliTime();
            ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount = ConfigManager.AppInfoConfig.GetMaxTiLiCount();
            // Clamps stored counters: the refresh count is kept at 0 or above and the levels at 1
            // or above, so SceneLevel - 1 in GetSceneIndex is never negative.
            Role.RefreshPartsTimes = Mathf.Max(0, Role.RefreshPartsTimes);
            Role.Level = Mathf.Max(1, Role.Level);
            Role.TargetLevel = Mathf.Max(1, Role.TargetLevel);
            Role.SceneLevel = Mathf.Max(1, Role.SceneLevel);
            // A role still on level 1 gets at least 45 gold; higher levels keep whatever gold is
            // stored.
            if (Role.Level == 1)
            {
                Role.Gold = Mathf.Max(45, Role.Gold);
            }
            SetTiLiAndStartRecoverTime();
            InitTurntableTimes();
            // Fills the mask id list only when it is empty, using ids 0 to 14, then replaces it
            // with the output of MathUtils.Random over all 15. The list is therefore built once
            // and afterwards kept in the record.
            if (Role.RandomSceneMaskIds.Count <= 0)
            {
                for (int i = 0; i < 15; i++)
                {
                    Role.RandomSceneMaskIds.Add(i);
                }
                Role.RandomSceneMaskIds = MathUtils.Random<int>(Role.RandomSceneMaskIds, Role.RandomSceneMaskIds.Count);
            }
            // The board restored from JSON is kept only when the first-play guide is done and it
            // holds exactly CellMaxCount squared cells, e.g. 100 on a 10 wide board. Otherwise a
            // fresh board is made.
            CurrentEliminateData = JsonUtility.FromJson<CurrentEliminateData>(Role.CurrentEliminateData);
            if (!Role.BeginnerGuidFirstPlayGame || CurrentEliminateData.CellDatas.Count != ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount * ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount)
            {
                CurrentEliminateData = null;
            }
            if (CurrentEliminateData == null)
            {
                CurrentEliminateData = new CurrentEliminateData();
                CurrentEliminateData.Reset();
                // Before the first-play guide is done, the fresh board is preset from a table
                // keyed by cell index (x + CellMaxCount * y), with a part template id as each
                // value.
                if (!Role.BeginnerGuidFirstPlayGame)
                {
                    CurrentEliminateData.IsCompleteTarget = false;
                    //第一个演示动画
                    Dictionary<int, int> firstGuid;
                    // A separate layout is used when CellMaxCount is not 10. Its keys reach 63, so
                    // that board needs at least 64 cells.
                    if (ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount == 10)
                    {
                        firstGuid = new Dictionary<int, int>()
                        {
                            {9,1},
                            {19,2},
                            {29,2},
                            {39,3},
                            {49,4},
                            {79,5},
                            {89,16},
                            {99,2},
                            {50,9},
                            {51,15},
                            {52,1},
                            {53,2},
                            {54,13},
                            {55,14},
                            {56,15},
                            {70,16},
                            {71,1},
                            {72,2},
                            {73,3},
                            {74,5},
                            {75,6},
                            {76,7},
                            {77,8},
                        };
                    }
                    else
                    {
                        firstGuid = new Dictionary<int, int>()
                        {
                            {7,1},
                            {15,2},
                            {23,2},
                            {31,3},
                            {55,6},
                            {63,7},
                            {32,9},
                            {33,15},
                            {34,1},
                            {35,2},
                            {36,13},
                            {48,16},
                            {49,1},
                            {50,2},
                            {51,3},
                            {52,5},
                            {53,6},
                        };
                    }
                    foreach(KeyValuePair<int, int> pair in firstGuid)
                    {
                        // Writes template ids straight into CellDatas by index, so every key must
                        // be below the board's cell count.
                        CurrentEliminateData.CellDatas[pair.Key].PartsTemplateId = pair.Value;
                    }
                }
            }
            else
            {
                // Only a board kept from the record goes through InitParts; fresh boards come from
                // Reset and the preset loop.
                CurrentEliminateData.InitParts();
            }
        }

        //存储数据
        public void SaveData()
        {
            // Board changes are persisted only here: the board is serialised into
            // Role.CurrentEliminateData, and then the whole game record is saved.
            Role.CurrentEliminateData = JsonUtility.ToJson(CurrentEliminateData);
            UnitySDKManager.Instance.GameRecord.Save();
        }

        //重置预制体
        public void Reset()
        {
            CurrentEliminateData.Reset();
        }

        //下一关
        public void NextLevel(bool isCompleteTarget, bool isPassLevel)
        {
            // Level counts every finished round, while TargetLevel and RandomTargetLevel change
            // only when the target was met.
            Role.Level = Role.Level + 1;
            if (isCompleteTarget)
            {
                //level 只用来累加和记录，具体难度和关卡走Role.TargetLevel
                Role.TargetLevel = Role.TargetLevel + 1;
                // Redraws until the new value differs from the previous RandomTargetLevel, so two
                // consecutive random levels are never equal.
                int level = RandomLevel();
                while (Role.RandomTargetLevel == level)
                {
                    level = RandomLevel();
                }
                Role.RandomTargetLevel = level;
            }
        }
        //随机关卡
        public int RandomLevel()
        {
            // Draws from 260 up to the level table's row count inclusive, because the upper bound
            // of this Range overload is exclusive.
            return UnityEngine.Random.Range(260, ManagerMediator.DataManager.GetTableRowCount<TableTemplateEliminateLevel>() + 1);
        }
        //获取预制体数据通过坐标
        public EliminateCellData GetEliminateCellData(int x, int y)
        {
            // Returns null for coordinates off the board instead of indexing outside CellDatas.
            if (IsOutLength(x, y))
            {
                return null;
            }
            return CurrentEliminateData.CellDatas[CoordinateToIndex(x, y)];
        }
        //预制坐标转换为索引
        public static int CoordinateToIndex(int x, int y)
        {
            // Indexing is row-major: with CellMaxCount 10, the cell (3, 2) gives 3 + 10 * 2 = 23.
            return x + ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount * y;
        }
        //预制坐标是否超出边界
        public static bool IsOutLength(int x, int y)
        {
            // Valid coordinates run from 0 to CellMaxCount - 1 on both axes.
            if (x < 0 || x >= ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount || y < 0 || y >= ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount)
            {
                return true;
            }
            return false;
        }
        //获取预制体信息
        public EliminatePartData[] GetEliminatePartDatas(bool isAuto,bool isThenPlay)
        {
            // Always returns exactly three parts. Before the one-line guide is done they are the
            // fixed entries 4, 15 and 0 of EliminatePartDatas; with isThenPlay all three are entry
            // 0.
            EliminatePartData[] eliminatePartDatas = new EliminatePartData[3];
            if (!Role.BeginnerGuidFirstEliminateOneLine)
            {
                eliminatePartDatas[0] = EliminatePartDatas[4];
                eliminatePartDatas[1] = EliminatePartDatas[15];
                eliminatePartDatas[2] = EliminatePartDatas[0];
                return eliminatePartDatas;
            }
            if (isThenPlay)
            {
                for(int i=0;i< eliminatePartDatas.Length; i++)
                {
                    eliminatePartDatas[i] = EliminatePartDatas[0];
                }
                return eliminatePartDatas;
            }
            Dictionary<int,int> autoRefreshPartIndexs=null;
            if (isAuto)
            {
                autoRefreshPartIndexs = new Dictionary<int, int>();
            }
            int i1 = 0;
            // The weight column follows the board's GrowUpActorLevel, which is one-based and
            // clamped into the WeightDic range, so levels 0 and 1 both use column 0.
            int actorWeightsIndex = Mathf.Clamp(CurrentEliminateData.GrowUpActorLevel - 1, 0, TableTemplateParts.WeightDic.Count - 1);
            while (i1!=3)
            {
                // Weighted pick: a draw in [0, total) is compared with a running sum of weights,
                // and the first part whose sum reaches the draw is chosen. With weights 5, 0, 3
                // and a draw of 6, the sum goes 5 then 8, so the third part is taken; a draw of 0
                // takes the first non-zero part.
                int weight = UnityEngine.Random.Range(0, TableTemplateParts.WeightDic[actorWeightsIndex]);
                int weightCount = 0;
                for (int i = 0;i< EliminatePartDatas.Count; i++)
                {
                    if (EliminatePartDatas[i].Template.Weights[actorWeightsIndex] == 0)
                    {
                        continue;
                    }    
                    // Zero weights are skipped before summing, so a part weighted 0 in this column
                    // is never chosen.
                    weightCount += EliminatePartDatas[i].Template.Weights[actorWeightsIndex];
                    if (weightCount >= weight)
                    {
                        // A rejected pick breaks out of the scan without filling a slot, so the
                        // while loop draws again. Manual draws reject parts that IsCanPutInBlock
                        // refuses, and automatic draws reject a part already picked twice.
                        if (!isAuto && !EliminatePartDatas[i].IsCanPutInBlock())
                        {
                            break;
                        }
                        if (isAuto)
                        {
                            if (autoRefreshPartIndexs.ContainsKey(i) && autoRefreshPartIndexs[i] >= 2)
                            {
                                break;
                            }
                            else if (autoRefreshPartIndexs.ContainsKey(i))
                            {
                                autoRefreshPartIndexs[i]++;
                            }
                            else
                            {
                                autoRefreshPartIndexs.Add(i, 1);
                            }
                        }
                        eliminatePartDatas[i1] = EliminatePartDatas[i];
                        i1++;
                        break;
                    }
                }
            }
            return eliminatePartDatas;
        }
        //获取符合消除条件的预制信息
        public List<EliminateCellData> GetMatchEliminateCellDatas(EliminateCellData startEliminateCellData,EliminatePartData eliminatePartData)
        {
            // Returns the board cells the part would cover, found by adding its cell offsets to
            // the start cell and kept in the part's own cell order. Returns null as soon as one of
            // those cells is off the board or already filled.
            List<EliminateCellData> fillEliminateCellDatas = new List<EliminateCellData>();
            for (int i = 0; i < eliminatePartData.CellDatas.Count; i++)
            {
                int floorX = startEliminateCellData.X + eliminatePartData.CellDatas[i].X;
                int floorY = startEliminateCellData.Y + eliminatePartData.CellDatas[i].Y;
                if (IsOutLength(floorX, floorY))
                {
                    return null;
                }
                int floorIndex = CoordinateToIndex(floorX, floorY);
                EliminateCellData floorEliminateCellData = CurrentEliminateData.CellDatas[floorIndex];
                if (floorEliminateCellData.IsFill)
                {
                    return null;
                }
                fillEliminateCellDatas.Add(floorEliminateCellData);
            }
            return fillEliminateCellDatas;
        }
        public List<EliminateCellData> GetRemainEliminateCellDatas()
        {
            // Lists filled cells in index order; an empty list means the board is clear.
            List<EliminateCellData> remainEliminateCellDatas = new List<EliminateCellData>();
            for (int i = 0; i < CurrentEliminateData.CellDatas.Count; i++)
            {
                if (CurrentEliminateData.CellDatas[i].IsFill)
                {
                    remainEliminateCellDatas.Add(CurrentEliminateData.CellDatas[i]);
                }
            }
            return remainEliminateCellDatas;
        }

        //获取随机奖励金币的指针
        public List<int> GetBonusGoldIndexs(List<EliminateCellData> eliminateCells)
        {
            // Collects the Index of each given cell and returns the result of MathUtils.Random
            // over the full count.
            List<int> indexs = new List<int>();
            for (int i = 0; i < eliminateCells.Count; i++)
            {
                indexs.Add( eliminateCells[i].Index);
            }
            indexs = MathUtils.Random<int>(indexs, indexs.Count);
            return indexs;
        }
        //获取需要消除的行和列
        public List<List<EliminateCellData>>[] GetSureEliminateCellDatas(List<EliminateCellData> matchCellDatas)
        {
            // Slot 1 collects full lines of fixed x and slot 0 full lines of fixed y, each holding
            // all CellMaxCount cells of that line.
            List<List<EliminateCellData>>[] eliminateCellDatas = new List<List<EliminateCellData>>[2];
            eliminateCellDatas[0] = new List<List<EliminateCellData>>();
            eliminateCellDatas[1] = new List<List<EliminateCellData>>();
            // Holds the placed cells that lie on a full line; they give the bounding box used
            // below.
            List<EliminateCellData> temEliminateCellsDatas = new List<EliminateCellData>();
            Set<int> hadXIndex = new Set<int>();
            Set<int> hadYIndex = new Set<int>();
            //检测横行
            for (int i = 0;i < matchCellDatas.Count; i++)
            {
                List<EliminateCellData> temEliminateCellsDatasX = new List<EliminateCellData>();
                int temX = matchCellDatas[i].X;
                // Each x is scanned once, from y = 0 until the first empty cell, so a line counts
                // only if all its cells are filled. A later cell with an x already seen joins the
                // on-line list only if an earlier on-line cell shares that x and the cell is not
                // in the list yet.
                if (!hadXIndex.Contains(temX))
                {
                    hadXIndex.Add(temX);
                    for (int j = 0; j < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount; j++)
                    {
                        EliminateCellData eliminateCell = CurrentEliminateData.CellDatas[CoordinateToIndex(temX, j)];
                        if (!eliminateCell.IsFill)
                        {
                            break;
                        }
                        temEliminateCellsDatasX.Add(eliminateCell);
                    }
                    if (temEliminateCellsDatasX.Count == ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount)
                    {
                        eliminateCellDatas[1].Add(temEliminateCellsDatasX);
                        temEliminateCellsDatas.Add(matchCellDatas[i]);
                    }  
                }
                else
                {
                    for(int j = 0; j < temEliminateCellsDatas.Count; j++)
                    {
                        if (temEliminateCellsDatas[j].X == temX && !temEliminateCellsDatas.Contains(matchCellDatas[i]))
                        {
                            temEliminateCellsDatas.Add(matchCellDatas[i]);
                            break;
                        }
                    }
                } 
                // Runs the same check along the fixed-y line, writing full lines to slot 0.
                List<EliminateCellData> temEliminateCellsDatasY = new List<EliminateCellData>();
                int temY = matchCellDatas[i].Y;
                if (!hadYIndex.Contains(temY))
                {
                    hadYIndex.Add(temY);
                    for (int j = 0; j < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount; j++)
                    {
                        EliminateCellData eliminateCell = CurrentEliminateData.CellDatas[CoordinateToIndex(j, temY)];
                        if (!eliminateCell.IsFill)
                        {
                            break;
                        }
                        temEliminateCellsDatasY.Add(eliminateCell);
                    }
                    if (temEliminateCellsDatasY.Count == ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount)
                    {
                        eliminateCellDatas[0].Add(temEliminateCellsDatasY);
                        temEliminateCellsDatas.Add(matchCellDatas[i]);
                    }
                }
                else
                {
                    for (int j = 0; j < temEliminateCellsDatas.Count; j++)
                    {
                        if (temEliminateCellsDatas[j].Y == temY && !temEliminateCellsDatas.Contains(matchCellDatas[i]))
                        {
                            temEliminateCellsDatas.Add(matchCellDatas[i]);
                            break;
                        }
                    }
                }  
            }
            // No full line in either direction means there is nothing to clear, and the caller
            // gets null.
            if (eliminateCellDatas[0].Count <= 0 && eliminateCellDatas[1].Count <= 0)
            {
                return null;
            }
            // -1 marks an unset bound, which the first on-line cell replaces; the null return
            // above guarantees at least one such cell exists.
            int temXMin = -1;
            int temXMax = -1;
            int temYMin = -1;
            int temYMax = -1;
            // Splits each full line into five groups: 0 is the part inside the placed cells'
            // bounding box, 1 and 3 are the parts before it along x and y, and 2 and 4 are the
            // parts after it. Groups 1 and 3 are reversed, so every outer segment runs from the
            // box outward.
            List<List<EliminateCellData>>[] eliminateAllCellDatas = new List<List<EliminateCellData>>[5];
            for(int i = 0; i < eliminateAllCellDatas.Length; i++)
            {
                eliminateAllCellDatas[i] = new List<List<EliminateCellData>>();
            }
            for (int i = 0; i < temEliminateCellsDatas.Count; i++)
            {
                if(temXMin == -1 || temEliminateCellsDatas[i].X < temXMin)
                {
                    temXMin = temEliminateCellsDatas[i].X;
                }
                if (temXMax == -1 || temEliminateCellsDatas[i].X > temXMax)
                {
                    temXMax = temEliminateCellsDatas[i].X;
                }
                if (temYMin == -1 || temEliminateCellsDatas[i].Y < temYMin)
                {
                    temYMin = temEliminateCellsDatas[i].Y;
                }
                if (temYMax == -1 || temEliminateCellsDatas[i].Y > temYMax)
                {
                    temYMax = temEliminateCellsDatas[i].Y;
                }
            }
            if (eliminateCellDatas[0].Count > 0)
            {
                for (int j = 0; j < eliminateCellDatas[0].Count; j++)
                {
                    // Fixed-y lines are ordered by x, so the box slice covers x from temXMin to
                    // temXMax. With CellMaxCount 10 and on-line cells at x 3 and 4, group 0 gets x
                    // 3 to 4, group 1 gets x 2, 1, 0 and group 2 gets x 5 to 9.
                    eliminateAllCellDatas[0].Add(eliminateCellDatas[0][j].GetRange(temXMin, temXMax - temXMin + 1));
                    if (temXMin > 0)
                    {
                        eliminateAllCellDatas[1].Add(eliminateCellDatas[0][j].GetRange(0, temXMin));
                        // Index j is the entry just added, because the temXMin > 0 test gives the
                        // same result for every line.
                        eliminateAllCellDatas[1][j].Reverse();
                    }
                    if (temXMax < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount - 1)
                    {
                        eliminateAllCellDatas[2].Add(eliminateCellDatas[0][j].GetRange(temXMax + 1, ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount - temXMax - 1));
                    }
                }
            }
            if (eliminateCellDatas[1].Count > 0)
            {
                for (int j = 0; j < eliminateCellDatas[1].Count; j++)
                {
                    // Fixed-x lines are ordered by y and are split on temYMin and temYMax the same
                    // way, into groups 0, 3 and 4.
                    eliminateAllCellDatas[0].Add(eliminateCellDatas[1][j].GetRange(temYMin, temYMax - temYMin + 1));
                    if (temYMin > 0)
                    {
                        eliminateAllCellDatas[3].Add(eliminateCellDatas[1][j].GetRange(0, temYMin));
                        eliminateAllCellDatas[3][j].Reverse();
                    }
                    if (temYMax < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount - 1)
                    {
                        eliminateAllCellDatas[4].Add(eliminateCellDatas[1][j].GetRange(temYMax + 1, ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount - temYMax - 1));
                    }
                }
            }
            return eliminateAllCellDatas;
        }
        //消除预制体信息
        public void EliminateCellDatas(List<List<EliminateCellData>>[] cellDatas)
        {
            // Resets every cell in every segment. A cell where a full row meets a full column can
            // sit in two segments and is then reset twice.
            for (int i = 0; i < cellDatas.Length; i++)
            {
                for (int j = 0; j < cellDatas[i].Count; j++)
                {
                    for (int k = 0; k < cellDatas[i][j].Count; k++)
                    {
                        cellDatas[i][j][k].Reset();
                    }
                }
            }
        }
        //获取每次消除的积分
        public int GetIntegralEveryCell(int totalCount)
        {
            // Points per cleared cell grow with the number of lines cleared at once: 5 per line,
            // e.g. 10 for two lines.
            return totalCount * 5;
        }
        //通过消除计算积分
        public int GetIntegralByEliminate(int eliminateLineCount, int eliminateRowCount)
        {
            // The score is cleared cells times per-cell points. Cleared cells are the line count
            // times CellMaxCount, minus the larger of the two counts when both directions clear.
            // With CellMaxCount 10, two rows give 2 * 10 * 10 = 200, and one row plus one column
            // give (20 - 1) * 10 = 190.
            int totleCount = eliminateLineCount + eliminateRowCount;
            int everyCellCount = GetIntegralEveryCell(totleCount);
            return (totleCount * ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount - (eliminateLineCount > 0 && eliminateRowCount > 0 ? Mathf.Max(eliminateLineCount, eliminateRowCount) : 0)) * everyCellCount;
        }
        //增加积分
        public void AddIntegral(int eliminateLineCount,int eliminateRowCount)
        {
            CurrentEliminateData.Integral += GetIntegralByEliminate(eliminateLineCount, eliminateRowCount);
            // Growth is one less than the number of lines cleared, so a single line adds none and
            // three lines add 2; with no lines it is -1. GrowUpLevel must rise before AddGold,
            // which counts back from the new value.
            int addLevel = eliminateLineCount + eliminateRowCount - 1;
            CurrentEliminateData.GrowUpLevel += addLevel;
            Role.ChiJiTotalCount += addLevel;
            AddGold(addLevel);
        }
        /// <summary>
        /// Adds raw points only, with no growth or gold.
        /// </summary>
        public void AddIntegral(int integral)
        {
            CurrentEliminateData.Integral += integral;
        }
        //增加金币
        public void AddGold(int addLevel)
        {
            Role.Gold += GetAddGoldCount(addLevel);
        }
        //获取增加的金币数量
        public int GetAddGoldCount(int addLevel)
        {
            // Adds one ActorLevelGolds entry per growth step, chosen by the step's level before
            // the rise: (GrowUpLevel - addLevel + i) / ActorEveryLevelChiJiCount + 1, clamped to
            // 1..Length. With ActorEveryLevelChiJiCount 10, GrowUpLevel now 12 and addLevel 3, the
            // steps 9, 10 and 11 use entries 0, 1 and 1. An addLevel of zero or less gives 0.
            int count = 0;
            for (int i = 0; i < addLevel; i++)
            {
                int index = Mathf.Clamp((CurrentEliminateData.GrowUpLevel - addLevel + i) / ManagerMediator.ConfigManager.GameConstantsConfig.ActorEveryLevelChiJiCount + 1, 1, ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds.Length);
                count += ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds[index - 1];
            }
            return count;
        }
        //增加消除的颜色数量
        public void AddColorCount(List<List<EliminateCellData>>[] cells)
        {
            // Counts each distinct cell Index once, even when it sits in two segments, adding to
            // ColorCounts at the cell's ColorType.
            Set<int> hadCellIndex= new Set<int>();
            for (int i = 0; i < cells.Length; i++)
            {
                for (int j = 0; j < cells[i].Count; j++)
                {
                    for (int k = 0; k < cells[i][j].Count; k++)
                    {
                        if (!hadCellIndex.Contains(cells[i][j][k].Index))
                        {
                            hadCellIndex.Add(cells[i][j][k].Index);
                            CurrentEliminateData.ColorCounts[(int)cells[i][j][k].TemplateParts.ColorType]++;
                        }
                    }
                }
            }
        }
        //获取是否达到过关的条件
        public bool CheckIsPassLevel()
        {
            // Reads the row for DataLevel, so past the table end the random level's targets apply.
            // A missing row fails, targets of zero or less are skipped, and every other target
            // must be met.
            TableTemplateEliminateLevel templateEliminateLevel = ManagerMediator.DataManager.GetTableData<TableTemplateEliminateLevel>(DataLevel);
            if (templateEliminateLevel == null)
            {
                return false;
            }
            if(templateEliminateLevel.Integral>0 && CurrentEliminateData.Integral < templateEliminateLevel.Integral)
            {
                return false;
            }
            if (templateEliminateLevel.GrowUpLevel > 0 && CurrentEliminateData.GrowUpLevel < templateEliminateLevel.GrowUpLevel)
            {
                return false;
            }
            // Colors is indexed like ColorCounts, by color type.
            for (int i = 0; i < templateEliminateLevel.Colors.Length; i++)
            {
                if (templateEliminateLevel.Colors[i] > 0 && templateEliminateLevel.Colors[i] > CurrentEliminateData.ColorCounts[i])
                {
                    return false;
                }
            }
            return true;
        }
        //给游戏数据增加道具
        public void AddItem(int id, float count, bool isExtra = false)
        {
            // Counts are truncated to int, so 2.7 adds 2. Unlisted ids change nothing but still
            // save and dispatch the signals.
            switch (id)
            {
                case 1://金币
                    Role.Gold += (int)count;
                    break;
                case 3://随机块换一换
                    Role.RefreshPartsTimes += (int)count;
                    // Refresh items also top up the board's remaining refreshes while its target
                    // is not complete.
                    if (!CurrentEliminateData.IsCompleteTarget)
                    {
                        CurrentEliminateData.CurrentRemainRefreshPartsTimes += (int)count;  
                    }
                    break;
                case 4://体力
                    if (!isExtra)
                    {
                        // SetTiLi saves and dispatches by itself, so this path saves and signals
                        // twice.
                        SetTiLi((int)count);
                    }
                    else
                    {
                        Role.ExtraTiLi += (int)count; 
                    }
                    break;
            }
            SaveData();
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminateHallRefreshSignal.Dispatch();
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminateSettlementRefreshSignal.Dispatch();
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminatePauseRefreshSignal.Dispatch();
        }
        //检查和设置是否破过记录
        public bool IsBrokenRecord()
        {
            // Only a strictly higher score counts; a tie returns false and saves nothing.
            if (CurrentEliminateData.Integral > Role.HighestIntegral)
            {
                Role.HighestIntegral = CurrentEliminateData.Integral;
                SaveData();
                return true;
            }
            return false;
        }

        //修改体力
        public void SetTiLi(int changeCount)
        {
            // A spend (negative change) draws only from ExtraTiLi while any is left. Otherwise
            // TiLi changes and is capped at MaxTiLiCount, with no lower bound applied here.
            bool useExtra = changeCount<0 && Role.ExtraTiLi>0;
            if (useExtra)
            {
                Role.ExtraTiLi += changeCount;
            }
            else
            {
                Role.TiLi = Math.Min(Role.TiLi + changeCount, ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount);
            }
            // The end time marks when TiLi reaches the cap, and it is cleared once TiLi is full.
            // Otherwise it is restarted from now if it has already passed, then moved by 1000 *
            // EveryoneTiLiRecoverTime per point. With a period of 300, spending 1 pushes it 300000
            // later and gaining 1 pulls it 300000 earlier; ExtraTiLi spends leave it alone.
            if (Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
            {
                Role.RecoverTiLiEndTime = 0;
            }
            else if (!useExtra)
            {
                if (Role.RecoverTiLiEndTime <= ManagerMediator.SystemTimeManager.ServerTime)
                {
                    Role.RecoverTiLiEndTime = ManagerMediator.SystemTimeManager.ServerTime;
                }
                Role.RecoverTiLiEndTime = Role.RecoverTiLiEndTime - changeCount * ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime * 1000L;
            }
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminateHallRefreshSignal.Dispatch();
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminateSettlementRefreshSignal.Dispatch();
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminatePauseRefreshSignal.Dispatch();
            SaveData();
        }

        //设置体力和开始恢复体力
        public void SetTiLiAndStartRecoverTime()
        {
            // Rebuilds TiLi from the end time alone: 1000 units or less left means full. Otherwise
            // the missing points are ceil((left - 1) * 0.001 / period); with a period of 300 and
            // 450000 left, 449.999 / 300 rounds up to 2, so TiLi = MaxTiLiCount - 2.
            if (Role.RecoverTiLiEndTime - ManagerMediator.SystemTimeManager.ServerTime<=1000)
            {
                Role.TiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
                Role.RecoverTiLiEndTime = 0;
            }
            else
            {
                int subCount = (int)Math.Ceiling((((Role.RecoverTiLiEndTime - ManagerMediator.SystemTimeManager.ServerTime-1) * 0.001f) / ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime));
                Role.TiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount - subCount;
                if (Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
                {
                    Role.TiLi = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
                    Role.RecoverTiLiEndTime = 0;
                }
            }
        }
        //初始化转盘次数
        public void InitTurntableTimes()
        {
            // A new day resets spins to the daily maximum, while on the same day the count from
            // the game record stands. The timestamp is then set to now, so a later load on the
            // same day keeps the count.
            if (!ManagerMediator.SystemTimeManager.IsToday(Role.LastTimeTurntable))
            {
                Role.RemainTimesTurntable = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTimesTurntableEveryDay;
            }
            else
            {
                Role.RemainTimesTurntable = UnitySDKManager.Instance.GameRecord.Role.RemainTimesTurntable;
            }
            Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
        }
        //获取转盘索引
        public int GetTurntableIndex()
        {
            // Weighted spin over rows with positive Weight, taking the first row whose running sum
            // exceeds a draw in [0, WeightTotle), and returning TemplateId - 1. With weights 2, 0,
            // 3 and a draw of 2, the sum 2 is not greater, the zero row is skipped and the third
            // row gives 2. The loop repeats while nothing was picked or the picked row's weight is
            // not positive.
            int index = -1;
            while(index==-1 || ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index+1).Weight <= 0)
            {
                int random = UnityEngine.Random.Range(0, TableTemplateZhuanPan.WeightTotle);
                int wight = 0;
                bool isDone = false;
                ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>((TableTemplateZhuanPan tableRow) =>
                {
                    if (tableRow.Weight <= 0)
                    {
                        return;
                    }
                    wight += tableRow.Weight;
                    // isDone keeps the first match; return inside the callback only skips that
                    // row, so later rows still add to the sum.
                    if (!isDone && wight > random)
                    {
                        index = tableRow.TemplateId - 1;
                        isDone = true;
                    }  
                });
            }
            return index;
        }
        //判断商店是否可以升级
        public bool SceneIsCanUpgrade(bool isShowHint,bool isSpendGold)
        {
            // Returns false at the last scene level, when the next row is missing, or when gold is
            // short, which can also show a prompt. With isSpendGold false it only checks, and
            // SceneLevel itself is never changed here.
            if (Role.SceneLevel >= ManagerMediator.DataManager.GetTableRowCount<TableTemplateHallScene>())
            {
                return false;
            }
            TableTemplateHallScene tableHallScene = ManagerMediator.DataManager.GetTableData<TableTemplateHallScene>(Role.SceneLevel + 1);
            if (tableHallScene == null) {
                return false;
            }
            if (tableHallScene.Spend > Role.Gold)
            {
                if (isShowHint)
                {
                    Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.GoldNoEnough));
                }
                return false;
            }
            if(isSpendGold)
            Role.Gold -= tableHallScene.Spend;
            return true;
        }
        //获取商店的索引
        public int GetSceneIndex()
        {
            // Turns the 1-based SceneLevel into a 0-based position within its group by subtracting
            // group sizes in HallSceenDic order. With groups of 3 and 4 scenes, SceneLevel 5 gives
            // 4, minus 3 is 1, which is the second scene of the second group.
            int sceneIndex = Role.SceneLevel-1;
            foreach (KeyValuePair<int, List<TableTemplateHallScene>> dic in TableTemplateHallScene.HallSceenDic)
            {
                if (sceneIndex < dic.Value.Count)
                {
                    break;
                }
                sceneIndex -= dic.Value.Count;
            }
            return sceneIndex;
        }
        //判断是否有奖励可领取
        public bool IsCanGetRewardLvXingJi()
        {
            // Returns true if any group before the current one has an unclaimed box, or if the
            // current group is unclaimed and the role stands on its last scene. CurrentSceneId is
            // looked up again for each group.
            foreach (KeyValuePair<int, List<TableTemplateHallScene>> dic in TableTemplateHallScene.HallSceenDic)
            {
                if (dic.Key < CurrentSceneId && !Role.GetBoxSceneIds.Contains(dic.Key))
                {
                    return true;
                }
                if (dic.Key == CurrentSceneId && !Role.GetBoxSceneIds.Contains(dic.Key)&& GetSceneIndex()== dic.Value.Count-1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
