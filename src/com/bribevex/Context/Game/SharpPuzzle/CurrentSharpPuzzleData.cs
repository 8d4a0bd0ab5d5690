/*
 * Holds the current puzzle round in a form JsonUtility can save. The working grid lives in
 * CellArray, and PackCellRows flattens it into CellRows before saving. Init rebuilds the grid
 * after loading and checks it against the configured size. Reset starts a fresh round,
 * SetGuideCells lays out the tutorial board, and UpdateScore adds points, records the best score
 * and raises the level.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.Game.SharpPuzzle.Widget;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    /// <summary>
    /// 当前一局的数据（存档在 RoleSetting.CurrentSharpPuzzleData）
    /// </summary>
    [Serializable]
    public class CurrentSharpPuzzleData : JsonData
    {
        [NonSerialized]
        public List<List<string>> CellArray;//[行][列] 方块索引 "x_y_类型_颜色"，空为 ""
        public List<string> CellRows = new List<string>();//存档用：每行格子以 ',' 连接（JsonUtility 不能存嵌套 List）
        public GameState GameState = GameState.Create;
        public int[] items = new int[0];//道具数量
        public int[] adItems = new int[0];//道具可看视频次数
        public int Level = 1;
        public int Score;
        public List<int> ExpectBlockList = new List<int>();//下一行
        public bool GameOver;
        public int Step;
        public int ReviveCount;

        public void Init()
        {
            int rowCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount;
            int columnCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount;
            if (CellArray == null && CellRows != null)
            {
                // Each row string is split on ',', so cell keys must not contain commas. An empty
                // row yields one "" cell and then fails the width check below.
                CellArray = CellRows.ConvertAll(row => new List<string>((row ?? "").Split(',')));
            }
            // Any mismatch with the configured row or column count discards the whole saved grid.
            if (CellArray == null || CellArray.Count != rowCount || CellArray.Exists(row => row == null || row.Count != columnCount))
            {
                ResetCellDatas();
            }
            ExpectBlockList = ExpectBlockList ?? new List<int>();
            items = items ?? new int[0];
            adItems = adItems ?? new int[0];
            Level = Math.Max(1, Level);
            // The loaded state is always reset to Create, whatever was saved.
            GameState = GameState.Create;
        }

        public void Reset()
        {
            Score = 0;
            Level = 1;
            Step = 0;
            ReviveCount = 0;
            GameOver = false;
            items = new int[0];
            adItems = new int[0];
            ExpectBlockList = new List<int>();
            GameState = GameState.Create;
            ResetCellDatas();
        }

        public void ResetCellDatas()
        {
            int rowCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount;
            int columnCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount;
            // Existing lists are reused: extra rows are cut, missing rows are added, and every row
            // is refilled with empty cells.
            CellArray = CellArray ?? new List<List<string>>();
            while (CellArray.Count > rowCount)
            {
                CellArray.RemoveAt(CellArray.Count - 1);
            }
            while (CellArray.Count < rowCount)
            {
                CellArray.Add(new List<string>());
            }
            for (int i = 0; i < rowCount; i++)
            {
                CellArray[i] = CellArray[i] ?? new List<string>();
                CellArray[i].Clear();
                for (int j = 0; j < columnCount; j++)
                {
                    CellArray[i].Add("");
                }
            }
        }

        /// <summary>
        /// 新手引导的第一局：把 GuideManager.RegularCellIndex 拖到 RegularTargetCellIndex 正好填满最下一行
        /// </summary>
        public void SetGuideCells()
        {
            foreach (string block in new[] { "0_9_2_2", "4_9_4_3", GuideManager.RegularCellIndex, "0_8_2_4", "0_7_2_5" })
            {
                string[] blocks = block.Split('_');
                for (int i = 0; i < int.Parse(blocks[2]); i++)
                {
                    // Each key "x_y_length_color" fills length cells of row y from column x with
                    // the same key, so "4_9_4_3" covers columns 4 to 7 of row 9. The grid must
                    // already have at least 10 rows, each wide enough.
                    CellArray[int.Parse(blocks[1])][int.Parse(blocks[0]) + i] = block;
                }
            }
        }

        public void PackCellRows()
        {
            // Must run before saving, because CellArray itself is not serialized.
            CellRows = CellArray == null ? new List<string>() : CellArray.ConvertAll(row => string.Join(",", row));
        }

        /// <summary>
        /// 加分，刷新最高分，返回升级后的等级
        /// </summary>
        public int UpdateScore(int addScore)
        {
            Score += addScore;
            RoleSetting role = ManagerMediator.GameRecord.Role;
            if (Score > role.BestScore)
            {
                role.BestScore = Score;
            }

            int maxLevel = ManagerMediator.DataManager.GetTableRowCount<TableTemplatePuzzleLevel>();
            // Climbs while the score reaches the threshold of the row fetched for the current
            // level, up to the table's row count. For example, Level 1 with a threshold of 100 and
            // Score 150 moves to Level 2 and checks again.
            while (Level < maxLevel)
            {
                TableTemplatePuzzleLevel config = ManagerMediator.DataManager.GetTableData<TableTemplatePuzzleLevel>(Level);
                if (config == null || Score < config.UpdateScore)
                {
                    break;
                }
                Level++;
            }
            return Level;
        }
    }
}
