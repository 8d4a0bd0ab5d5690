/*
 * Shows one placeable piece made of cell views. Init places the piece at its data offset and picks
 * a cell state from whether it is used and whether its data can be put in. It then lays out one
 * cell view per cell datum. SetState stores the state, hides the whole piece for Null, and
 * otherwise re-renders the first CellDatas.Count cells. SetState reads Data, so Init must run
 * before it.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminatePartElementView : UIElementView
    {
        /// <summary>
        /// Init and SetState index these views by cell datum, so in SetState Data.CellDatas.Count
        /// must not exceed Cells.Length.
        /// </summary>
        [AutoUIInject("Cell?",0,9)]public EliminateCellElementView[] Cells;
        public EliminateCellElementView.EliminateCellState EliminateCellState;
        public EliminatePartData Data;
        public EliminatePartElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
        : base(elementViewTransform, onClickDelegate)
        {
        }
        
        public bool Init(EliminatePartData data, bool isUsed, bool isHighlight = false)
        {
            Data = data;
            RectTransform.anchoredPosition = Data.Offset;
            // True only for an unused piece whose data reports it can be put in; this is also the
            // value Init returns.
            var putIn = !isUsed && data.IsCanPutInBlock();
            // Three-way choice: a used piece gets Null, an unused placeable piece gets Sure, and
            // an unused piece that cannot be placed gets Ready.
            EliminateCellState = isUsed
                ? EliminateCellElementView.EliminateCellState.Null
                : (putIn
                    ? EliminateCellElementView.EliminateCellState.Sure
                    : EliminateCellElementView.EliminateCellState.Ready);
            SetState(EliminateCellState);
            // Walks every slot so that slots past the data's cell count are deactivated. For
            // example, with 3 cell datas, slots 0–2 are shown and positioned and the rest are
            // hidden.
            for (int i = 0; i < Cells.Length; i++)
            {
                SDK.GameObjectHelper.SetActiveSilent(Cells[i].RectTransform.gameObject, i < data.CellDatas.Count);
                if (i < data.CellDatas.Count)
                {
                    // This refresh passes isHighlight, unlike the refresh inside SetState just
                    // before, which always passes false. The cells end up with the highlight
                    // setting.
                    Cells[i].Refresh(data, EliminateCellState,true,isHighlight);
                    Cells[i].SetPos(data.CellDatas[i].X,data.CellDatas[i].Y);
                }
            }
            return  putIn;
        }

        public void SetState(EliminateCellElementView.EliminateCellState state)
        {
            EliminateCellState = state;
            // A Null state hides the whole piece, and its cells are then left as they were.
            SDK.GameObjectHelper.SetActiveSilent(Transform.gameObject, state != EliminateCellElementView.EliminateCellState.Null);
            if (state != EliminateCellElementView.EliminateCellState.Null)
            {
                for (int i = 0; i < Data.CellDatas.Count; i++)
                {
                    Cells[i].Refresh(Data, EliminateCellState,true,false);
                }
            }
        }
    }
}
