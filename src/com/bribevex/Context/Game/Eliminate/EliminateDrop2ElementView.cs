/*
 * Keeps a board of cell views in step with the eliminate model. Refresh walks every cell, stores
 * the main view and calls Init on each cell. Filled cells then show their parts template in the
 * Sure state and empty cells show the Null state. SetEliminateCellElementViews paints a group of
 * cells with one part and state. EliminateCells and EliminateCell hand a score and old colours to
 * the cells picked by each data's Index. Refresh is the only method here that calls Init on the
 * cells or sets the main view.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateDrop2ElementView : UIElementView
    {
        /// <summary>
        /// Position i in this array matches CellDatas[i] in the model and each cell data's Index,
        /// and every method below depends on that alignment.
        /// </summary>
        [AutoUIInject("Cell?", 0, 64)]
        public EliminateCellElementView[] Cells;
        
        private EliminateMain2UIView _view;
        public EliminateDrop2ElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Refresh(EliminateMain2UIView view)
        {
            _view = view;
            for (int i = 0; i < Cells.Length; ++i)
            {
                // The loop runs to Cells.Length, so CellDatas needs at least that many entries.
                var cellData = Singleton<EliminateModel>.Instance.CurrentEliminateData.CellDatas[i];
                TableTemplateParts template = null;
                if (cellData.IsFill)
                {
                    template = ManagerMediator.DataManager.GetTableData<TableTemplateParts>(cellData.PartsTemplateId);
                    // A filled cell whose template id has no table row gets neither Init nor
                    // Refresh, so it keeps whatever it showed before.
                    if (template != null)
                    {
                        Cells[i].Init(_view);
                        Cells[i].Refresh(template, EliminateCellElementView.EliminateCellState.Sure, false, false);
                    }
                }
                else
                {
                    Cells[i].Init(_view);
                    // The template is still null here, so the empty cell is drawn from its Null
                    // state only.
                    Cells[i].Refresh(template, EliminateCellElementView.EliminateCellState.Null, false, false);
                }
            }
        }

        public void SetEliminateCellElementViews(List<EliminateCellData> cellDatas,EliminatePartData partData, EliminateCellElementView.EliminateCellState cellState)
        {
            for (int i = 0; i < cellDatas.Count; i++)
            {
                // Cells are looked up by the data's own Index, not by the loop counter, so the
                // list may hold any subset of the board in any order.
                Cells[cellDatas[i].Index].Refresh(partData, cellState, false, false);
                // Only the Sure state writes the part's template id back into the cell data; the
                // other states only change what is drawn.
                if (cellState == EliminateCellElementView.EliminateCellState.Sure)
                {
                    cellDatas[i].PartsTemplateId = partData.Template.TemplateId;
                }
            }
        }

        public void EliminateCells(List<EliminateCellData> cellDatas, int integral, int[] oldColors)
        {
            for (int i = 0; i < cellDatas.Count; ++i)
            {
                // Each listed cell gets the same score and colour array.
                Cells[cellDatas[i].Index].EliminateCell(integral, oldColors);
            }
        }

        public void EliminateCell(EliminateCellData cellData, int integral, int[] oldColors)
        {
            Cells[cellData.Index].EliminateCell(integral, oldColors);
        }
    }
}
