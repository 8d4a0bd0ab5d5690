/*
 * Manages a fixed pool of block cell views on a puzzle board: it hands out free views for new
 * blocks, returns removed ones to the pool, and keeps the free list and the in-use dictionary in
 * step with the model's CellArray. Init must run first, since it stores the main view whose model
 * later methods read. Clearing runs as a chain: StarEffectRow scores a row and expands lightning
 * blocks through their neighbours, DiappearRow shakes and removes the row, and DisappearBlocks
 * removes the lightning set before running the caller's callback. Other methods work out legal
 * horizontal moves, shift rows up, report stack height, and drive the preview bars, column mask,
 * mouth and failure animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;
using TweenBase = com.bribevex.SDK.TweenBase;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleDropElementView : UIElementView
    {
        /// <summary>
        /// Pool of cell views injected from the layout; every block on the board is one of these
        /// views, and DeleteOneBlock expects the pool to hold 60 in total.
        /// </summary>
        [AutoUIInject("CellPanel/Cell?", 0, 60)]
        public SharpPuzzleCellElementView[] Cells;

        [AutoUIInject("ExpectPanel/Cell?", 0, 8)]
        public GameObject[] ExpectCells;

        /// <summary>
        /// Free views waiting to be reused; together with UsingCells it should account for every
        /// view in Cells.
        /// </summary>
        public List<SharpPuzzleCellElementView> NotUseCells = new List<SharpPuzzleCellElementView>();

        /// <summary>
        /// Views currently on the board, keyed by GetIndexString; the model's CellArray rows hold
        /// these same keys, which is how GetCellsByRow maps grid entries back to views.
        /// </summary>
        public Dictionary<string, SharpPuzzleCellElementView> UsingCells =
            new Dictionary<string, SharpPuzzleCellElementView>();

        [AutoUIInject("Mask")] public GameObject Mask;

        [AutoUIInject("Bg")] public GameObject Bg;

        [AutoUIInject("Shadow")] public GameObject Shadow;

        [AutoUIInject("Mouth/ToothTop")] public GameObject ToothTop;

        [AutoUIInject("Mouth/ToothBottom")] public GameObject ToothBottom;

        [AutoUIInject("EvaluateEffect")] public Image EvaluateEffect;
        [AutoUIInject("DoneImage")] public GameObject DoneImage;

        private SharpPuzzleMainUIView _view;

        public SharpPuzzleDropElementView(Transform elementViewTransform,
            EventTriggerListener.PointerDelegate onClickDelegate) : base(
            elementViewTransform, onClickDelegate)
        {
        }

        /// <summary>
        /// Places a block of width blockType at column x, row y using a free pooled view; a
        /// non-positive width or negative coordinate is ignored.
        /// </summary>
        public void NewBlock(int x, int y, int blockType, int colorType)
        {
            if (blockType <= 0 || x < 0 || y < 0)
            {
                return;
            }

            // Only colorType -1 requires the covered columns x to x+blockType-1 to be empty in the
            // model; any other colour type is placed without this check.
            if (colorType == -1)
            {
                for (int i = 0; i < blockType; i++)
                {
                    if (!string.IsNullOrEmpty(_view.Model.CurrentSharpPuzzleData.CellArray[y][x + i]))
                    {
                        return;
                    }
                }
            }

            if (NotUseCells.Count <= 0)
            {
                Debug.LogError("Cell not exist!");
                return;
            }

            // The pool is known to be non-empty here, so GetNotUseCell has at least one entry to
            // take.
            SharpPuzzleCellElementView cell = GetNotUseCell();

            cell.IsNew = true;
            cell.SetWidth(blockType);
            cell.SetColorType(colorType);
            cell.SetNewPos(x, y);
        }

        /// <summary>
        /// Takes the first free view and removes it from the free list; if that view's key is
        /// already in UsingCells it is dropped from the list and the next one is taken recursively,
        /// so the returned view is never one already keyed as in use.
        /// </summary>
        public SharpPuzzleCellElementView GetNotUseCell()
        {
            SharpPuzzleCellElementView cell = NotUseCells[0];
            if (UsingCells.ContainsKey(cell.GetIndexString()))
            {
                NotUseCells.RemoveAt(0);
                cell = GetNotUseCell();
                Debug.Log("error!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" +
                          cell.GetIndexString());
            }
            else
            {
                NotUseCells.RemoveAt(0);
            }

            return cell;
        }

        #region new

        //Tìm block một lúc có thể biến mất
        public List<SharpPuzzleCellElementView> GetDisappearBlocks(List<SharpPuzzleCellElementView> cells)
        {
            List<SharpPuzzleCellElementView> result = new List<SharpPuzzleCellElementView>();
            foreach (var cell in cells)
            {
                var list = GetDisappearBlocks(cell, new Dictionary<string, SharpPuzzleCellElementView>());
                foreach (var c in list)
                {
                    result.Add(c);
                }
            }

            return result;
        }

        //Tìm block có thể biến mất
        public List<SharpPuzzleCellElementView> GetDisappearBlocks(SharpPuzzleCellElementView cell,
            Dictionary<string, SharpPuzzleCellElementView> lightningCells)
        {
            List<SharpPuzzleCellElementView> result = new List<SharpPuzzleCellElementView>();
            result.Add(cell);

            if (UsingCells.ContainsKey(cell.GetIndexString())
                && cell.ColorType == GameConst.LightningBlockColorType)
            {
                Helper.InsertToDic(lightningCells, cell.GetIndexString(), cell);
                var neighbors = cell.GetNeighbors();
                foreach (var neighbor in neighbors)
                {
                    if (!lightningCells.ContainsKey(neighbor.GetIndexString()))
                    {
                        var list = GetDisappearBlocks(neighbor, lightningCells);
                        foreach (var c in list)
                        {
                            // Skips entries that carry this cell's own key so a chain that leads
                            // back does not add the starting cell twice.
                            if (c.GetIndexString() != cell.GetIndexString())
                            {
                                result.Add(c);
                            }
                        }
                    }
                }
            }

            return result;
        }

        //Xóa block
        public void DeleteOneBlock(SharpPuzzleCellElementView cell)
        {
            if (UsingCells.ContainsKey(cell.GetIndexString()))
            {
                // Checks the pool invariant before moving the cell: used plus free must equal 60,
                // and CorrectError rebuilds both collections from each view's BlockType when they
                // disagree.
                if (UsingCells.Keys.Count + NotUseCells.Count != 60)
                {
                    Debug.Log("error++++++++++++++++++++++++++++++++++++++++++++++++++++++++" +
                              cell.GetIndexString());
                    CorrectError();
                }

                cell.SetVisible(false);
                UsingCells.Remove(cell.GetIndexString());
                NotUseCells.Add(cell);
                cell.SetCellData("");
                cell.Init(_view);

                // Particle effects left as children of the view would otherwise stay with the
                // pooled view when it is reused.
                Helper.DestroyParticleSystemChildren(cell.Transform);
            }
        }

        //highlight hàng
        public int StarEffectRow(List<SharpPuzzleCellElementView> cells, int comboCount, int level, Action action)
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.RowHighlight);
            int scoreTotal = 0;

            TableTemplatePuzzleLevel levelConfig = Helper.GetConfig<TableTemplatePuzzleLevel>(level);
            // Combo counts above 7 share the title config for 7, so a combo of 9 scores with the
            // same multiplier as 7.
            if (comboCount > 7)
            {
                comboCount = 7;
            }

            TableTemplatePuzzleTitle config = Helper.GetConfig<TableTemplatePuzzleTitle>(comboCount);

            List<SharpPuzzleCellElementView> rowDisappearCells = new List<SharpPuzzleCellElementView>();

            List<SharpPuzzleCellElementView> lightningDisappearOriginCells = new List<SharpPuzzleCellElementView>();
            // Splits the row into plain cells and lightning origins; when a lightning cell is
            // found the entry right after it is skipped and goes into neither list.
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i].ColorType == GameConst.LightningBlockColorType)
                {
                    lightningDisappearOriginCells.Add(cells[i]);
                    if (i + 1 < cells.Count)
                    {
                        i += 1;
                    }
                }
                else
                {
                    rowDisappearCells.Add(cells[i]);
                }
            }

            List<SharpPuzzleCellElementView> lightningDisappearAllCells =
                GetDisappearBlocks(lightningDisappearOriginCells);

            // The expanded lightning set is keyed by index string so each view is scored and
            // deleted only once, even when several chains reached it.
            Dictionary<string, SharpPuzzleCellElementView> lightningDisappearCells =
                new Dictionary<string, SharpPuzzleCellElementView>();

            foreach (var cell in lightningDisappearAllCells)
            {
                Helper.InsertToDic(lightningDisappearCells, cell.GetIndexString(), cell);
            }

            for (int i = 0; i < rowDisappearCells.Count; i++)
            {
                rowDisappearCells[i].CommonEffect(UIDynamicEffectName.StarDisappear);

                //计算Score
                scoreTotal += rowDisappearCells[i].ScoreEffect(config.Combo, levelConfig.ScoreRatio);
            }

            // Lightning cells get only score effects here; their visual effect is played later by
            // DisappearBlocks.
            foreach (var cell in lightningDisappearCells.Values)
            {
                scoreTotal += cell.ScoreEffect(config.Combo, levelConfig.ScoreRatio);
            }

            //消除特效
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                DiappearRow(rowDisappearCells, lightningDisappearCells, action);
            }, 0.5f);
            return scoreTotal;
        }

        //Hiệu ứng disappear hàng
        public void DiappearRow(List<SharpPuzzleCellElementView> cells,
            Dictionary<string, SharpPuzzleCellElementView> lightningDisappearCells,
            Action action)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].CommonEffect(UIDynamicEffectName.StarFly);
            }

            string key = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();

            int value = 10;

            for (int i = 0; i < cells.Count; i++)
            {
                // Starts with a half step to the right. Each tick flips value and moves by it, so
                // the icon goes +5, -5, +5 and so on; after 10 ticks value is back to +10 and the
                // icon sits at +5, which the half step subtracted below returns to 0.
                cells[i].Icon.rectTransform.localPosition += new Vector3(value / 2, 0, 0);
            }

            int count = 0;
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                count++;
                value = -value;
                for (int j = 0; j < cells.Count; j++)
                {
                    cells[j].Icon.rectTransform.localPosition += new Vector3(value, 0, 0);
                }

                // Row cells are deleted before the lightning pass starts, so a lightning cell that
                // is also in the row is already gone and DisappearBlocks skips it through its
                // UsingCells check.
                if (count >= 10)
                {
                    for (int j = 0; j < cells.Count; j++)
                    {
                        cells[j].Icon.rectTransform.localPosition -= new Vector3(value / 2, 0, 0);
                        DeleteOneBlock(cells[j]);
                    }

                    DisappearBlocks(lightningDisappearCells, action, DisappearEffectType.Lightning);
                }
            }, () => { return 0.05f; }, true, key, 10);
        }

        //Mảng biến mất
        public void DisappearBlocks(List<SharpPuzzleCellElementView> cells, Action action,
            DisappearEffectType effectType)
        {
            Dictionary<string, SharpPuzzleCellElementView> dic = new Dictionary<string, SharpPuzzleCellElementView>();
            foreach (var cell in cells)
            {
                Helper.InsertToDic(dic, cell.GetIndexString(), cell);
            }

            DisappearBlocks(dic, action, effectType);
        }

        public void DisappearBlocks(Dictionary<string, SharpPuzzleCellElementView> cells, Action action,
            DisappearEffectType effectType)
        {
            // With nothing to remove the callback runs at once, so callers can rely on action
            // being invoked either way.
            if (cells.Count == 0)
            {
                action?.Invoke();
                return;
            }

            float timeGap = 0f;
            switch (effectType)
            {
                // Lightning shows its effect on cells still on the board and waits 1 second before
                // deleting; Ghost shows no effect and deletes with no delay.
                case DisappearEffectType.Lightning:
                    ManagerMediator.AudioManager.PlayAudio(AudioId.BlowingEffect);
                    foreach (var cell in cells.Values)
                    {
                        if (UsingCells.ContainsKey(cell.GetIndexString()))
                            cell.CommonEffect(UIDynamicEffectName.LightningEffect);
                    }

                    timeGap = 1f;
                    break;
                case DisappearEffectType.Ghost:

                    break;
            }

            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                // Cells already returned to the pool, such as those removed by the row pass, are
                // skipped so they are not deleted twice.
                foreach (var cell in cells.Values)
                {
                    if (UsingCells.ContainsKey(cell.GetIndexString()))
                        DeleteOneBlock(cell);
                }

                action?.Invoke();
            }, timeGap);
        }

        /// <summary>
        /// Replaces a block with smaller blocks of the same colour laid left to right from its
        /// column. For example, a width-3 block at x=2 with structure "1,2" becomes a width-1 block
        /// at x=2 and a width-2 block at x=3.
        /// </summary>
        public void SplitSmall(SharpPuzzleCellElementView cell, string structure)
        {
            int x = cell.X;
            int y = cell.Y;
            int colorType = cell.ColorType;
            // The original block is deleted first so its view goes back to the pool and can be
            // reused for one of the pieces.
            DeleteOneBlock(cell);
            string[] strings = structure.Split(',');
            int offset = 0;
            foreach (var str in strings)
            {
                NewBlock(x + offset, y, int.Parse(str), colorType);
                offset += int.Parse(str);
            }
        }

        #endregion

        /// <summary>
        /// Must run before any other method: it stores the main view used for model access and
        /// re-initialising cells, and puts every cell view, hidden, into the free pool.
        /// </summary>
        public void Init(SharpPuzzleMainUIView view)
        {
            _view = view;
            NotUseCells.Clear();
            UsingCells.Clear();
            foreach (var cell in Cells)
            {
                cell.Init(view);
                cell.SetVisible(false);
                NotUseCells.Add(cell);
            }
        }

        //Sửa lỗi
        public void CorrectError()
        {
            NotUseCells.Clear();
            UsingCells.Clear();

            foreach (var cell in Cells)
            {
                if (cell.BlockType != 0)
                {
                    var indexString = cell.GetIndexString();
                    UsingCells.Add(indexString, cell);
                }
                else
                {
                    NotUseCells.Add(cell);
                }
            }
        }

        //thiết lập trở lại
        public void Reset()
        {
            NotUseCells.Clear();
            UsingCells.Clear();
            _view.Model.CurrentSharpPuzzleData.ResetCellDatas();
            foreach (var cell in Cells)
            {
                cell.Init(_view);
                cell.SetVisible(false);
                NotUseCells.Add(cell);

                Helper.DestroyParticleSystemChildren(cell.Transform);
            }
        }

        /// <summary>
        /// Moves every block up one row, row by row starting at row 0; the row contents come from
        /// the model CellArray through GetCellsByRow.
        /// </summary>
        public void MoveUp()
        {
            for (int i = 0; i < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount; i++)
            {
                var cells = GetCellsByRow(i);
                foreach (var cell in cells)
                {
                    cell.SetPos(cell.X, cell.Y - 1);
                }
            }
        }

        //kiểm tra xem có thể di chuyển hay không
        public bool CheckCanMove(SharpPuzzleCellElementView cellView, int moveX, int moveY)
        {
            if (moveX > ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount - cellView.BlockType ||
                moveX <= -1)
            {
                return false;
            }

            bool canMove = true;
            foreach (var cell in UsingCells.Values)
            {
                // A view with the same X, Y and width is taken to be the moving block itself and
                // is not checked against.
                if (cellView.X != cell.X || cellView.Y != cell.Y || cellView.BlockType != cell.BlockType)
                {
                    if (cellView.Y == cell.Y && cell.CheckCellCollapse(cellView.BlockType, moveX, moveY))
                    {
                        canMove = false;
                        break;
                    }
                }
            }

            return canMove;
        }

        //kiểm tra xem có thể di chuyển hay không
        public bool CheckCanMoveByPos(SharpPuzzleCellElementView cellView, float moveX, float moveY)
        {
            if (moveX + cellView.RectTransform.rect.width >= RectTransform.rect.width || moveX <= 0)
            {
                return false;
            }

            bool canMove = true;
            foreach (var cell in UsingCells.Values)
            {
                if (cellView.X != cell.X || cellView.Y != cell.Y || cellView.BlockType != cell.BlockType)
                {
                    if (cellView.Y == cell.Y && cell.CheckCellCollapseByPos(cellView, moveX, moveY))
                    {
                        canMove = false;
                        break;
                    }
                }
            }

            return canMove;
        }

        /// <summary>
        /// Returns the column the block slides to in the drag direction: it stops against the first
        /// occupied entry in its row of CellArray, or at the row edge.
        /// </summary>
        public int GetCanMoveX(SharpPuzzleCellElementView cellView, float moveX, float moveY,
            List<List<string>> CellArray)
        {
            int targetX = cellView.X;

            int returnX = cellView.X;

            //Sang phải
            if (moveX >= cellView.Transform.localPosition.x)
            {
                if (cellView.X < ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount - 1)
                {
                    //Tìm ô trống bên phải, dừng lại khi gặp ô đã có block
                    for (int i = cellView.X + cellView.BlockType; i < CellArray[cellView.Y].Count; i++)
                    {
                        if (!string.IsNullOrEmpty(CellArray[cellView.Y][i]))
                        {
                            break;
                        }
                        else
                        {
                            targetX = i;
                        }
                    }

                    if (targetX > cellView.X)
                    {
                        returnX = targetX - cellView.BlockType + 1;
                    }
                }
            }
            else //Sang trái
            {
                if (cellView.X > 0)
                {
                    //Tìm ô trống bên trái, dừng lại khi gặp ô đã có block
                    for (int i = cellView.X - 1; i >= 0; i--)
                    {
                        if (!string.IsNullOrEmpty(CellArray[cellView.Y][i]))
                        {
                            break;
                        }
                        else
                        {
                            targetX = i;
                        }
                    }

                    if (targetX < cellView.X)
                    {
                        returnX = targetX;
                    }
                }
            }

            return returnX;
        }

        /// <summary>
        /// Each block appears under its key in every column it covers, so the dictionary keeps one
        /// view per block; keys with no view in UsingCells are left out.
        /// </summary>
        public List<SharpPuzzleCellElementView> GetCellsByRow(int row)
        {
            List<SharpPuzzleCellElementView> result = new List<SharpPuzzleCellElementView>();
            Dictionary<string, SharpPuzzleCellElementView> dic = new Dictionary<string, SharpPuzzleCellElementView>();
            foreach (var str in Singleton<SharpPuzzleModel>.Instance.CurrentSharpPuzzleData.CellArray[row])
            {
                if (!string.IsNullOrEmpty(str))
                {
                    if (!dic.ContainsKey(str) && UsingCells.ContainsKey(str))
                    {
                        dic.Add(str, UsingCells[str]);
                    }
                }
            }

            foreach (var cellView in dic.Values)
            {
                result.Add(cellView);
            }

            return result;
        }

        /// <summary>
        /// Returns how many rows the stack occupies, measured from the bottom row up to the topmost
        /// non-empty row, or 0 for an empty board.
        /// </summary>
        public int GetRowNumber()
        {
            int count = 0;
            // Scans from the bottom row upward, and each occupied row overwrites count, so the
            // topmost one wins; with 10 rows and rows 7 to 9 filled the last assignment is at i=7,
            // giving 3.
            for (var i = ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 1; i >= 0; i--)
            {
                for (int j = 0;
                     j < Singleton<SharpPuzzleModel>.Instance.CurrentSharpPuzzleData.CellArray[i].Count;
                     j++)
                {
                    if (!string.IsNullOrEmpty(Singleton<SharpPuzzleModel>.Instance.CurrentSharpPuzzleData.CellArray[i][j]))
                    {
                        count = ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - i;
                        break;
                    }
                }
            }

            return count;
        }

        #region 8 thanh

        //thiết lập Thanh
        public void RefreshExpectCell(List<SharpPuzzleCellData> dataArray)
        {
            foreach (var item in ExpectCells)
            {
                item.SetActiveSilent(false);
            }

            var cellTotalLength = ManagerMediator.ConfigManager.GameConstantsConfig.CellLength +
                                  ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;

            for (int i = 0; i < dataArray.Count; i++)
            {
                ExpectCells[i].SetActiveSilent(true);
                // A bar spans BlockType cells plus the gaps between them; with a cell length of
                // 100 and an interval of 10, a width-3 bar is 320 wide.
                ExpectCells[i].GetComponent<Image>().rectTransform.sizeDelta = new Vector2(
                    ManagerMediator.ConfigManager.GameConstantsConfig.CellLength * dataArray[i].BlockType +
                    ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval * (dataArray[i].BlockType - 1), 20);
                // Half of the width beyond one cell is added to the column offset; in the example
                // above d is 110, so a bar at X=2 sits at 2*110 + 10 + 110 = 340.
                var d = (ExpectCells[i].GetComponent<Image>().rectTransform.sizeDelta.x -
                         ManagerMediator.ConfigManager.GameConstantsConfig.CellLength) / 2;
                ExpectCells[i].GetComponent<Image>().rectTransform.anchoredPosition =
                    new Vector2(dataArray[i].X * cellTotalLength +
                                ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval + d, 0);
            }
        }

        #endregion

        #region Mặt nạ

        //Hiển thị Mặt nạ
        public void SelectMask(SharpPuzzleCellElementView cell)
        {
            Mask.SetActiveSilent(true);
            Mask.GetComponent<RectTransform>().sizeDelta = new Vector2(
                ManagerMediator.ConfigManager.GameConstantsConfig.CellLength * cell.BlockType +
                ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval * (cell.BlockType - 1),
                ManagerMediator.ConfigManager.GameConstantsConfig.CellLength *
                ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount +
                ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval *
                (ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 1));
            Mask.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(cell.RectTransform.anchoredPosition.x - 3, 0);
        }

        //Di chuyển Mặt nạ
        public void MoveGapMask(float gapX, float gapY)
        {
            Mask.GetComponent<RectTransform>().anchoredPosition += new Vector2(gapX, gapY);
        }

        //Ẩn Mặt nạ
        public void HideMask()
        {
            Mask.SetActiveSilent(false);
        }

        #endregion


        #region Hiệu ứng động

        //Hiệu ứng nhai
        public void ToothEffect()
        {
            string key = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();

            var change = new Vector3(0, 4, 0);

            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                ToothTop.transform.localPosition -= change;
                ToothBottom.transform.localPosition += change;
                change = -change;
            }, () => { return 0.2f; }, true, key, 4);
        }

        //Hiệu ứng mở miệng
        public void OpenToothEffect()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.BlockEat);

            string key = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();

            var change = new Vector3(0, -6, 0);

            ToothTop.transform.localPosition -= change;
            ToothBottom.transform.localPosition += change;
        }

        //Hiệu ứng đóng miệng
        public void CloseToothEffect()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.MonsterEat);

            string key = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();

            var change = new Vector3(0, 6, 0);

            ToothTop.transform.localPosition -= change;
            ToothBottom.transform.localPosition += change;
        }

        //Hiệu ứng thất bại hàng
        public float FailEffect()
        {
            OpenToothEffect();

            float delta = 0;

            int width = ManagerMediator.ConfigManager.GameConstantsConfig.CellLength;
            int height = ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount;
            int interval = ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            int cellRowMaxCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount;

            for (int j = 0; j < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount; j++)
            {
                foreach (var cell in GetCellsByRow(j))
                {
                    var startY = cell.RectTransform.anchoredPosition.y;
                    float startX = cell.RectTransform.anchoredPosition.x;
                    TweenBase.DoValueActing(value =>
                        {
                            cell.RectTransform.anchoredPosition = new Vector2(startX, value);
                        }, startY, 0, 0.5f, Ease.InSine, delta,
                        () => { cell.SetVisible(false); });
                }

                delta += 0.05f;
            }

            return delta;
        }
        //Hiệu ứng động

        #endregion

        #region Prompt

        public void ShowShadow(SharpPuzzleCellElementView cell)
        {
            Shadow.gameObject.SetActiveSilent(true);
        }

        public void HideShadow()
        {
            Shadow.gameObject.SetActiveSilent(false);
        }

        #endregion
    }
}
