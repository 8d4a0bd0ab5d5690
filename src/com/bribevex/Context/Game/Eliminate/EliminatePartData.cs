/*
 * Describes a piece from its template coordinates. The constructor builds relative cell data,
 * records the bounding box and works out an offset to centre the piece in a 3x3 preview frame.
 * IsCanPutInBlock scans board origins and asks IsCanPutInBlockByCoordinate whether every cell of
 * the piece lands inside the board on an empty cell; both read the model's current board.
 */
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Eliminate
{
    /// <summary>
    /// 零件轮廓
    /// </summary>
    public partial class EliminatePartData
    {
        /// <summary>
        /// Cells relative to the piece's own origin, in template order.
        /// </summary>
        public List<EliminateCellData> CellDatas = new List<EliminateCellData>();
        public TableTemplateParts Template;
        public EliminateCellData FirstEliminateCellData;
        // 最大坐标轴
        public int XMaxCoordinate;
        /// <summary>
        /// Max values start at 0 and min values start at CellMaxCount, so real coordinates replace
        /// them. A null template leaves min at CellMaxCount and max at 0.
        /// </summary>
        public int YMaxCoordinate;
        public int XMinCoordinate;
        public int YMinCoordinate;
        // 在零件框（3x3）中居中显示的偏移
        public Vector2 Offset;

        public EliminatePartData(TableTemplateParts template)
        {
            XMinCoordinate = ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount;
            YMinCoordinate = ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount;
            Template = template;
            if (Template == null) return;
            for (int i = 0; i < Template.Coordinates.Length; i++)
            {
                // 构建格子数据
                CellDatas.Add(new EliminateCellData(Template.Coordinates[i]));
                // 获取坐标系上最大/最小坐标定点
                if (CellDatas[i].X > XMaxCoordinate) XMaxCoordinate = CellDatas[i].X;
                if (CellDatas[i].X < XMinCoordinate) XMinCoordinate = CellDatas[i].X;
                if (CellDatas[i].Y > YMaxCoordinate) YMaxCoordinate = CellDatas[i].Y;
                if (CellDatas[i].Y < YMinCoordinate) YMinCoordinate = CellDatas[i].Y;
            }

            // Extent in cells: x coordinates 0 to 1 give a length of 2.
            int xLength = XMaxCoordinate - XMinCoordinate + 1;
            int yLength = YMaxCoordinate - YMinCoordinate + 1;
            int len = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            // With a pitch of 84, a length of 2 gives 42. x moves right and y moves down when the
            // piece is under 3 cells long, in the opposite direction when it is longer, and not at
            // all at exactly 3.
            float xOffset = Mathf.Abs(3 - xLength) * 0.5f * len;
            float yOffset = Mathf.Abs(3 - yLength) * 0.5f * len;
            Offset = new Vector2(xLength < 3 ? xOffset : -xOffset, yLength < 3 ? -yOffset : yOffset);
        }

        /// <summary>
        /// 检测当前格子组是否能在格子中放置
        /// </summary>
        /// <returns></returns>
        public bool IsCanPutInBlock()
        {
            var cellDatas = Singleton<EliminateModel>.Instance.CurrentEliminateData.CellDatas;
            // Only origins where the right and bottom edges stay on the board are tried. With
            // CellMaxCount 10 and XMaxCoordinate 2, i runs from 0 to 7. The scan returns true at
            // the first fit.
            for (int i = 0; i < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount; i++)
            {
                // 横坐标遍历-相对棋盘最大长度
                if (i + XMaxCoordinate < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount)
                {
                    for (int j = 0; j < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount; j++)
                    {
                        // 纵坐标遍历-相对棋盘最大长度
                        if (j + YMaxCoordinate < ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount)
                        {
                            // 取棋盘x坐标和y坐标坐标系
                            // 检测是否可以放置
                            if (IsCanPutInBlockByCoordinate(i, j)) return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 判断当前方块组是否能放置到棋盘的一个坐标点上
        /// </summary>
        /// <param name="x">格子组在棋盘中的横坐标，为相对棋盘的偏移-默认为0</param>
        /// <param name="y">格子组在棋盘中的纵坐标，为相对棋盘的偏移-默认为0</param>
        /// <returns></returns>
        public bool IsCanPutInBlockByCoordinate(int x, int y)
        {
            var cellDatas = Singleton<EliminateModel>.Instance.CurrentEliminateData.CellDatas;
            // An origin off the board fails before any cells are checked.
            if (EliminateModel.IsOutLength(x, y)) return false;
            for (int i = 0; i < CellDatas.Count; i++)
            {
                int xx = x + CellDatas[i].X;
                int yy = y + CellDatas[i].Y;
                if (EliminateModel.IsOutLength(xx, yy)) return false;
                // Any filled target cell blocks placement. If every cell passes, the result is
                // true, including for a piece with no cells.
                if (cellDatas[EliminateModel.CoordinateToIndex(xx, yy)].IsFill) return false;
            }

            return true;
        }
    }
}
