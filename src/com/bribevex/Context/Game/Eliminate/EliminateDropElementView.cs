/*
 * Mirrors the whole board as an array of cell views whose indices match the model's CellDatas.
 * Refresh redraws every cell from the model. SetEliminateCellElementViews paints one piece's cells
 * as a preview or a placement. EliminateCells plays the clear effect on the given cells.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateDropElementView : UIElementView
    {
        [AutoUIInject("Cell?", 0, 100)] public EliminateCellElementView[] Cells;

        public EliminateDropElementView(Transform elementViewTransform,
            EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Refresh()
        {
            for (int i = 0; i < Cells.Length; i++)
            {
                // Assumes CellDatas has at least Cells.Length entries, with board index i matching
                // view i.
                var cellData = Singleton<EliminateModel>.Instance.CurrentEliminateData.CellDatas[i];
                TableTemplateParts tableTemplateParts = null;
                if (cellData.IsFill)
                {
                    tableTemplateParts =
                        ManagerMediator.DataManager.GetTableData<TableTemplateParts>(cellData.PartsTemplateId);
                    // A filled cell whose template id has no table row is skipped and keeps its
                    // previous visuals.
                    if (tableTemplateParts != null)
                    {
                        Cells[i].Refresh(tableTemplateParts, EliminateCellElementView.EliminateCellState.Sure, false,
                            false);
                    }
                }
                else
                {
                    // Empty cells get a null template, which the Null state never reads.
                    Cells[i].Refresh(tableTemplateParts, EliminateCellElementView.EliminateCellState.Null, false,
                        false);
                }
            }
        }

        public void SetEliminateCellElementViews(List<EliminateCellData> cellDatas, EliminatePartData partData,
            EliminateCellElementView.EliminateCellState cellState)
        {
            for (int i = 0; i < cellDatas.Count; i++)
            {
                // Uses the cell's board index, not the loop counter. With isPart false, a Ready
                // state shows the dashed outline preview.
                Cells[cellDatas[i].Index].Refresh(partData, cellState, false, false);
                if (cellState== EliminateCellElementView.EliminateCellState.Sure)
                {
                    // Only a Sure placement writes the template id into the board data, so Ready
                    // previews leave the model unchanged.
                    cellDatas[i].PartsTemplateId = partData.Template.TemplateId;
                }
            }
        }
        
        public void EliminateCells(List<EliminateCellData> cellDatas, int integral)
        {
            for (int i = 0; i < cellDatas.Count; i++)
            {
                // Passes null oldColors, so cells cleared here show only the smoke and score.
                Cells[cellDatas[i].Index].EliminateCell(integral,null);
            }
        }
    }
}
