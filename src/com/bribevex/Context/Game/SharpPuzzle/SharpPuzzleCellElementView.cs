/*
 * Drives one horizontal puzzle block that spans BlockType adjacent columns of a single grid row,
 * and keeps three shared structures in step: the string grid CellArray, the UsingCells lookup and
 * the NotUseCells list. A placed block writes its key, "X_Y_BlockType_ColorType", into each column
 * it covers and registers itself in UsingCells under that key, so any grid cell can be traced back
 * to its view. Init must run first because every grid method reads through _view; SetWidth and
 * SetColorType then fix size and look. SetPos and SetNewPos move the block and rewrite its
 * records, UpdateGravity checks those records and drops the block into free rows, and the
 * neighbour and overlap checks read the same grid and lookup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using System.Collections.Generic;
using DG.Tweening;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleCellElementView : UIElementView
    {
        [AutoUIInject("BG")]
        public Image Background;
        [AutoUIInject("Icon")]
        public Image Icon;
        [AutoUIInject("Eye")]
        public GameObject Eye;

        public enum SharpPuzzleCellState
        {
            Null,
            Ready,
            Sure
        }

        /// <summary>
        /// Width in grid columns. It sets how many CellArray entries the block writes, checks and
        /// clears, and it is part of the key, so changing it while placed makes the key no longer
        /// match the grid.
        /// </summary>
        public int BlockType { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        /// <summary>
        /// Values 1 to LightningBlockColorType-1 are ordinary colours and LightningBlockColorType
        /// marks a lightning block; both the sprite choice and the key depend on it.
        /// </summary>
        public int ColorType { get; private set; }

        public Vector2 targetPostion { get; private set; }

        private SharpPuzzleMainUIView _view;

        /// <summary>
        /// True after Init and after SetVisible(false), false after SetVisible(true); while true,
        /// SetNewPos places the block instantly instead of tweening.
        /// </summary>
        public bool IsNew;

        public SharpPuzzleCellElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {

        }

        /// <summary>
        /// X and Y of -1 mean "not on the grid", which SetPos reads as "no old record to clear".
        /// </summary>
        public void Init(SharpPuzzleMainUIView view)
        {
            _view = view;
            ColorType = 1;
            BlockType = 1;
            X = -1;
            Y = -1;
            Background.enabled = false;
            IsNew = true;
        }

        /// <summary>
        /// 刷新显示
        /// </summary>
        public void Refresh(int BlockType)
        {
            if (ColorType == GameConst.LightningBlockColorType)
            {
                RSpriteLoader.SetSprite(Icon, "Electric_0" + BlockType);
            }
            else
            {
                // Each colour owns four consecutive sprite numbers and wider blocks take lower
                // ones: ColorType 2, width 3 gives 5-3+4=6, so "Block_06"; ColorType 1, width 4
                // gives "Block_01".
                RSpriteLoader.SetSprite(Icon, "Block_" + string.Format("{0:00}", 5 - BlockType + 4 * (ColorType - 1)));
            }
            RSpriteLoader.SetSprite(Eye.GetComponent<Image>(), "Block_Blink_0" + ColorType);
        }

        /// <summary>
        /// Writes cellIndex into columns X to X+BlockType-1 of row Y, so X, Y and BlockType must be
        /// current and in range. With an empty string it also drops the UsingCells entry under the
        /// current key; because that key is built from X and Y, clearing has to happen before X or
        /// Y change.
        /// </summary>
        public void SetCellData(string cellIndex)
        {
            for (int i = 0; i < BlockType; i++)
            {
                _view.Model.CurrentSharpPuzzleData.CellArray[Y][X + i] = cellIndex;
            }
            if (string.IsNullOrEmpty(cellIndex))
            {
                if (_view.SharpPuzzleDropView.UsingCells.ContainsKey(GetIndexString()))
                {
                    _view.SharpPuzzleDropView.UsingCells.Remove(GetIndexString());
                }
            }
            else
            {
                // Replaces an existing entry instead of calling Add, which would throw on a
                // duplicate key.
                if (_view.SharpPuzzleDropView.UsingCells.ContainsKey(cellIndex))
                {
                    _view.SharpPuzzleDropView.UsingCells[cellIndex] = this;
                }
                else
                {
                    _view.SharpPuzzleDropView.UsingCells.Add(cellIndex, this);
                }
            }
        }

        /// <summary>
        /// Sets an absolute local x for the block and moves the drop view's Mask to the same x,
        /// keeping the mask's own y.
        /// </summary>
        public void MovePosX(float x)
        {
            RectTransform.localPosition = new Vector2(x, RectTransform.localPosition.y);
            Vector2 oldPos = _view.SharpPuzzleDropView.Mask.GetComponent<RectTransform>().anchoredPosition;
            _view.SharpPuzzleDropView.Mask.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, oldPos.y);
        }

        /// <summary>
        /// Relative version: moves the block by (x, y) and has the drop view shift its gap mask by
        /// the same amount.
        /// </summary>
        public void MoveGap(float x, float y)
        {
            RectTransform rect = RectTransform;
            rect.localPosition = rect.localPosition + new Vector3(x, y);
            _view.SharpPuzzleDropView.MoveGapMask(x, y);
        }

        /// <summary>
        /// 设置为目标位置
        /// </summary>
        public void SetPos(int newX, int newY)
        {
            for (int i = 0; i < BlockType; i++)
            {
                if ((X < 0 || Y < 0 || _view.Model.CurrentSharpPuzzleData.CellArray[newY][newX + i] != _view.Model.CurrentSharpPuzzleData.CellArray[Y][X]) &&
                !string.IsNullOrEmpty(_view.Model.CurrentSharpPuzzleData.CellArray[newY][newX + i]))
                {
                    return;
                }
            }
            if (IsNew)
            {
                Debug.Log("111111111111111111");
            }
            // Clears the old record before SetNewPos moves X and Y, since the clear removes the
            // UsingCells entry by the current key.
            if (X >= 0 && Y >= 0)
            {
                SetCellData("");
            }
            SetNewPos(newX, newY);
        }

        public bool CheckCanSetPos(int newX, int newY)
        {
            // Asks the drop view for the farthest reachable column when heading for the right edge
            // (the full rect width) and for the left edge (0) at the block's current height; newX
            // must lie between these two bounds, inclusive.
            int maxx = _view.SharpPuzzleDropView.GetCanMoveX(this, _view.SharpPuzzleDropView.RectTransform.rect.width, Transform.localPosition.y, _view.Model.CurrentSharpPuzzleData.CellArray);
            int minx = _view.SharpPuzzleDropView.GetCanMoveX(this, 0, Transform.localPosition.y, _view.Model.CurrentSharpPuzzleData.CellArray);
            if (newX > maxx || newX < minx)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置为目标位置
        /// </summary>
        public bool SetPosReturn(int newX, int newY)
        {
            for (int i = 0; i < BlockType; i++)
            {
                if (_view.Model.CurrentSharpPuzzleData.CellArray[newY][newX + i] != _view.Model.CurrentSharpPuzzleData.CellArray[Y][X] &&
                    !string.IsNullOrEmpty(_view.Model.CurrentSharpPuzzleData.CellArray[newY][newX + i]))
                {

                    return false;
                }
            }
            SetNewPos(newX, newY);
            return true;
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        public void SetNewPos(int newX, int newY)
        {
            int halfSize = 0;
            // One grid step is cell plus gap. Cells are laid out from the top-left with y growing
            // downward: with CellLength 100 and CellInterval 10, column 2, row 3 lands at (230,
            // -340). halfSize stays 0 here, so it adds nothing.
            int lengthOfSize = ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            // Moving down to a lower row tweens the row value from Y to newY over 0.4s with a
            // bounce. Moving up uses a 0.2s OutQuad. Each tween frame recomputes y from the row
            // value and sets x straight to the new column.
            if (newY > Y && !IsNew)
            {
                TweenBase.DoValueActing(delegate (float value)
                {
                    RectTransform.anchoredPosition = new Vector2(
                        newX * lengthOfSize + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval + halfSize,
                        -(value) * lengthOfSize - ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval - halfSize);
                }
                , Y, (float)newY, 0.4f, Ease.OutBounce);
            }
            else if (newY < Y && !IsNew)
            {
                TweenBase.DoValueActing(delegate (float value)
                {
                    RectTransform.anchoredPosition = new Vector2(
                        newX * lengthOfSize + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval + halfSize,
                        -(value) * lengthOfSize - ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval - halfSize);
                }
                , Y, (float)newY, 0.2f, Ease.OutQuad);
            }
            else
            {
                // Same row or a new block: the block snaps into place and the drop view's Mask is
                // moved to 3 units left of the block's x, with y 0.
                RectTransform.anchoredPosition = new Vector2(
               newX * lengthOfSize + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval + halfSize,
               -newY * lengthOfSize - ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval - halfSize);
                _view.SharpPuzzleDropView.Mask.GetComponent<RectTransform>().anchoredPosition = new Vector2(RectTransform.anchoredPosition.x - 3, 0);
            }

            // The logical position changes at once, so grid checks see the new row while the tween
            // is still running.
            X = newX;
            Y = newY;
            // Negative coordinates add the block to NotUseCells and skip writing the grid;
            // otherwise it records the new key and SetVisible(true) clears IsNew, so later moves
            // animate.
            if (newX >= 0 && newY >= 0)
            {
                SetCellData(GetIndexString());
                SetVisible(true);
            }
            else
            {
                Debug.Log("error====================================================" + newX + "=" + newY);
                _view.SharpPuzzleDropView.NotUseCells.Add(this);
            }
        }

        /// <summary>
        /// 设置宽度
        /// </summary>
        /// <param name="widthCount"></param>
        public void SetWidth(int widthCount)
        {
            // n cells plus the n-1 gaps between them: width 3 with CellLength 100 and CellInterval
            // 10 gives 320. Run this before SetColorType, whose Refresh uses BlockType to pick the
            // sprite.
            RectTransform.sizeDelta = new Vector2(
                ManagerMediator.ConfigManager.GameConstantsConfig.CellLength * widthCount + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval * (widthCount - 1),
                ManagerMediator.ConfigManager.GameConstantsConfig.CellLength);
            BlockType = widthCount;
        }

        /// <summary>
        /// 设置是否显示
        /// </summary>
        /// <param name="visible"></param>
        public void SetVisible(bool visible)
        {
            if (visible)
            {
                GameObjectHelper.SetActiveSilent(Icon.gameObject, true);
                IsNew = false;
            }
            else
            {
                // Marking the block new again makes its next SetNewPos an instant placement;
                // hiding also turns off the eye and destroys particle children left by effects.
                IsNew = true;
                GameObjectHelper.SetActiveSilent(Icon.gameObject, false);
                GameObjectHelper.SetActiveSilent(Eye, false);
                Helper.DestroyParticleSystemChildren(Transform);
            }
        }

        /// <summary>
        /// 设置颜色类型
        /// </summary>
        /// <param name="colorType"></param>
        public void SetColorType(int colorType)
        {
            // -1 asks for a random colour. The roll runs 0 to 9999 against the level's
            // LightningRandom, so 250 gives a 2.5% lightning chance. Otherwise the integer
            // Random.Range excludes its upper bound, so the result is an ordinary colour from 1 to
            // LightningBlockColorType-1.
            if (colorType == -1)
            {
                TableTemplatePuzzleLevel config = Helper.GetConfig<TableTemplatePuzzleLevel>(_view.Model.CurrentSharpPuzzleData.Level);
                if (UnityEngine.Random.Range(0, 10000) < config.LightningRandom)
                {
                    ColorType = GameConst.LightningBlockColorType;
                }
                else
                {
                    ColorType = UnityEngine.Random.Range(1, GameConst.LightningBlockColorType);
                }
            }
            else
            {
                ColorType = colorType;
            }
            if (ColorType == GameConst.LightningBlockColorType)
            {
                CommonEffect(UIDynamicEffectName.LightningDisappear);
            }
            Refresh(BlockType);
        }

        /// <summary>
        /// 两个cell坐标相同
        /// </summary>
        public bool CheckCellCollapse(SharpPuzzleCellElementView cell)
        {
            bool result = false;
            if (cell.Y == Y)
            {
                if (X >= cell.X)
                {
                    if (X <= cell.X + cell.BlockType - 1)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (cell.X <= X + BlockType - 1)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 获取位置字符串
        /// </summary>
        public string GetIndexString()
        {
            return X + "_" + Y + "_" + BlockType + "_" + ColorType;
        }

        /// <summary>
        /// 固定方块与传来的cellIndex
        /// </summary>
        public bool CheckCellCollapse(int moveBlockType, int moveX, int moveY)
        {
            bool result = false;
            if (moveY == Y)
            {
                if (X >= moveX)
                {
                    if (X <= moveX + moveBlockType - 1)
                    {
                        result = true;
                    }
                }
                else
                {
                    if (moveX <= X + BlockType - 1)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 拿着的去固定的
        /// </summary>
        public bool CheckCellCollapseByPos(SharpPuzzleCellElementView moveBlock, float moveX, float moveY)
        {
            bool result = true;
            Vector2 targetPos = Transform.localPosition;
            if ((moveX > targetPos.x && (moveX - targetPos.x) >= RectTransform.rect.width)
                || (targetPos.x > moveX && (targetPos.x - moveX) >= moveBlock.RectTransform.rect.width))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 矫正错误
        /// </summary>
        public bool CorrectError()
        {
            SetVisible(false);
            _view.SharpPuzzleDropView.UsingCells.Remove(GetIndexString());

            bool isInside = false;
            foreach (var item in _view.SharpPuzzleDropView.NotUseCells)
            {
                if (this == item)
                    isInside = true;
            }
            if (!isInside)
                _view.SharpPuzzleDropView.NotUseCells.Add(this);
            SetCellData("");
            Debug.Log("error----------------------------------------" + GetIndexString());
            Helper.DestroyParticleSystemChildren(Transform);
            return false;
        }

        /// <summary>
        /// 重力作用
        /// </summary>
        public bool UpdateGravity()
        {
            // The block is consistent only if every column it covers holds its current key and
            // UsingCells knows that key; any mismatch sends it through CorrectError, and gravity
            // is skipped.
            bool isError = false;
            for (int i = 0; i < BlockType; i++)
            {
                if (_view.Model.CurrentSharpPuzzleData.CellArray[Y][X + i] != GetIndexString())
                {
                    isError = true;
                }
            }
            if (!_view.SharpPuzzleDropView.UsingCells.ContainsKey(GetIndexString()))
            {
                isError = true;
            }
            if (isError)
            {
                if (!CorrectError())
                {
                    return false;
                }
            }
            int pointY = 0;
            // Counts fully free rows directly below, stopping at the first row where any covered
            // column is filled or at the bottom row. Example: with 8 rows and Y 2 it checks at
            // most rows 3 to 7; if rows 3 and 4 are clear and row 5 is blocked in one column,
            // pointY is 2.
            for (int i = 0; i < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 1 - Y; i++)
            {
                int canMoveCount = 0;
                for (int k = 0; k < BlockType; k++)
                {
                    if (!string.IsNullOrEmpty(_view.Model.CurrentSharpPuzzleData.CellArray[i + Y + 1][k + X]))
                    {
                        break;
                    }
                    else
                    {
                        canMoveCount++;
                    }
                }
                //如果下一行此方块没有足够的位置移动
                if (canMoveCount < BlockType)
                {
                    break;
                }
                else
                {
                    pointY++;
                }
            }
            if (pointY > 0)
            {
                // The target cells were just found empty, so SetPos passes its check, clears the
                // old record and tweens the fall. The return value says whether the block moved.
                SetPos(X, Y + pointY);
            }
            return pointY > 0;
        }

        /// <summary>
        /// 找到相邻的cell
        /// </summary>
        public Dictionary<string, SharpPuzzleCellElementView> GetUpDownNeighbors()
        {
            Dictionary<string, SharpPuzzleCellElementView> neighbors = new Dictionary<string, SharpPuzzleCellElementView>();
            for (int i = 0; i < BlockType; i++)
            {
                if (Y > 0 && _view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.Model.CurrentSharpPuzzleData.CellArray[Y - 1][X + i]))
                {
                    SharpPuzzleCellElementView item = _view.SharpPuzzleDropView.UsingCells[_view.Model.CurrentSharpPuzzleData.CellArray[Y - 1][X + i]];
                    Helper.InsertToDic(neighbors, item.GetIndexString(), item);
                }
                if (Y < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 1 && _view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.Model.CurrentSharpPuzzleData.CellArray[Y + 1][X + i]))
                {
                    SharpPuzzleCellElementView item = _view.SharpPuzzleDropView.UsingCells[_view.Model.CurrentSharpPuzzleData.CellArray[Y + 1][X + i]];
                    Helper.InsertToDic(neighbors, item.GetIndexString(), item);
                }
            }
            return neighbors;
        }

        /// <summary>
        /// Like GetUpDownNeighbors plus the cells directly left and right. It uses a plain List, so
        /// a wide block above or below is added once for every column the two blocks share.
        /// </summary>
        public List<SharpPuzzleCellElementView> GetNeighbors()
        {
            List<SharpPuzzleCellElementView> neighbors = new List<SharpPuzzleCellElementView>();
            for (int i = 0; i < BlockType; i++)
            {
                if (Y > 0 && _view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.Model.CurrentSharpPuzzleData.CellArray[Y - 1][X + i]))
                {
                    SharpPuzzleCellElementView item = _view.SharpPuzzleDropView.UsingCells[_view.Model.CurrentSharpPuzzleData.CellArray[Y - 1][X + i]];
                    neighbors.Add(item);
                }
                if (Y < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 1 && _view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.Model.CurrentSharpPuzzleData.CellArray[Y + 1][X + i]))
                {
                    SharpPuzzleCellElementView item = _view.SharpPuzzleDropView.UsingCells[_view.Model.CurrentSharpPuzzleData.CellArray[Y + 1][X + i]];
                    neighbors.Add(item);
                }
            }
            if (X > 0 && _view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.Model.CurrentSharpPuzzleData.CellArray[Y][X - 1]))
            {
                SharpPuzzleCellElementView item = _view.SharpPuzzleDropView.UsingCells[_view.Model.CurrentSharpPuzzleData.CellArray[Y][X - 1]];
                neighbors.Add(item);
            }
            // Checks that a column exists past the block's right end before reading CellArray[Y][X
            // + BlockType].
            if (X + BlockType - 1 < ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount - 1 && _view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.Model.CurrentSharpPuzzleData.CellArray[Y][X + BlockType]))
            {
                SharpPuzzleCellElementView item = _view.SharpPuzzleDropView.UsingCells[_view.Model.CurrentSharpPuzzleData.CellArray[Y][X + BlockType]];
                neighbors.Add(item);
            }
            return neighbors;
        }

        /// <summary>
        /// Fits the effect to the block: the particle shape takes the block's size, and the
        /// particle cap grows 20 per column, so a width-3 block allows 60.
        /// </summary>
        public void CommonEffect(UIDynamicEffectName effectName)
        {
            IUIDynamicEffectController view = ManagerMediator.UIDynamicEffectManager.Open(effectName, Transform);
            view.Play(delegate (GameObject viewGameObject)
            {
                if (viewGameObject == null)
                {
                    return;
                }
                var shape = viewGameObject.GetComponent<ParticleSystem>().shape;
                shape.scale = RectTransform.sizeDelta;
                var main = viewGameObject.GetComponent<ParticleSystem>().main;
                main.maxParticles = (int)(20 * BlockType);
            });
        }

        /// <summary>
        /// Opens the effect on this block without changing its particle settings.
        /// </summary>
        public void CommonPointEffect(UIDynamicEffectName effectName)
        {
            IUIDynamicEffectController view = ManagerMediator.UIDynamicEffectManager.Open(effectName, Transform);
            view.Play(delegate (GameObject viewGameObject)
            {
                if (viewGameObject == null)
                {
                    return;
                }
            });
        }

        /// <summary>
        /// 抖动特效
        /// </summary>
        public void ShakeEffect()
        {
            // Picks the squash axis at random with even odds. Note that X and Y here are local
            // floats shadowing the grid properties.
            int ran = UnityEngine.Random.Range(0, 100);
            float X = 1;
            float Y = 1;
            Vector3 oldPos = RectTransform.localPosition;
            // The value runs from 0 to 0.4 over 0.1s. Nothing changes until it passes 0.2; then
            // scale jumps to about 0.8 on one axis and eases back to 1.0 as the value reaches 0.4.
            // The offset keeps the top-left corner fixed: a 200-wide block at scale 0.8 gets
            // offset.x = -20, so x moves right by 20.
            TweenBase.DoValueActing(delegate (float value)
            {
                float change = 0;
                if (value > 0.2)
                {
                    change = value - 0.4f;
                }
                if (ran < 50)
                {
                    X = 1 + change;
                }
                else
                {
                    Y = 1 + change;
                }
                Vector2 offset = RectTransform.sizeDelta * new Vector2(X - 1, Y - 1) / 2;
                RectTransform.localScale = new Vector2(X, Y);
                RectTransform.localPosition = oldPos + new Vector3(-offset.x, offset.y);
            }, 0, 0.4f, 0.1f, Ease.OutQuad);
        }

        /// <summary>
        /// 眨眼动画
        /// </summary>
        public void EyeBlink()
        {
            // Shows the eye at one random slot for this width and hides it again after 0.1s
            // through the task queue.
            GameObjectHelper.SetActiveSilent(Eye, true);
            Eye.GetComponent<RectTransform>().anchoredPosition = GetOneEyePosition();
            ManagerMediator.TaskQueueManager.DelayAction(delegate ()
            {
                GameObjectHelper.SetActiveSilent(Eye, false);
            }, 0.1f);
        }

        /// <summary>
        /// 分数特效
        /// </summary>
        public int ScoreEffect(int combo, int scoreRatio)
        {
            // Example: width 3, combo 2, scoreRatio 10 gives 60. The number is returned at once,
            // before the floating text appears.
            int score = BlockType * combo * scoreRatio;
            IUIDynamicEffectController view = ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.ScoreEffect, _view.SharpPuzzleDropView.Transform);
            view.Play(delegate (GameObject viewGameObject)
            {
                if (viewGameObject == null)
                {
                    return;
                }
                // The text is parented to the drop view but starts at the icon's world position,
                // then rises 50 units in local y over 0.5s.
                viewGameObject.transform.position = Icon.transform.position;
                LanguageManager.SetText(viewGameObject.GetComponent<Text>(), score.ToString());
                TweenBase.DoValueActing(delegate (float value)
                {
                    viewGameObject.transform.localPosition = new Vector3(viewGameObject.transform.localPosition.x, value);
                }, viewGameObject.transform.localPosition.y, viewGameObject.transform.localPosition.y + 50, 0.5f, Ease.OutQuad);
            });
            return score;
        }


        public string GetTextColor()
        {
            string colorStr = "";
            // Maps colours 1 to 5 to fixed hex strings; any other ColorType falls to the default.
            switch (ColorType)
            {
                case 1:
                    colorStr = "#96CDCD";
                    break;
                case 2:
                    colorStr = "#CD6889";
                    break;
                case 3:
                    colorStr = "#EE1289";
                    break;
                case 4:
                    colorStr = "#EEDC82";
                    break;
                case 5:
                    colorStr = "#8FBC8F";
                    break;
                default:
                    colorStr = "#B23AEE";
                    break;
            }
            return colorStr;
        }

        /// <summary>
        /// 得到单个眼睛的位置
        /// </summary>
        public Vector2 GetOneEyePosition()
        {
            // Candidate x slots depend on the block width, and any width other than 2 to 4 gets a
            // single centred slot. After Helper.GetRandomList runs on the list, the first entry is
            // taken; the result is scaled by 1.07, so a width-1 block gives (0, 8.025).
            float gap = 107 / 100f;
            float xOffset = 7.5f;
            float fixxOffset = 0;
            List<float> offsetxList = new List<float>();
            switch (BlockType)
            {
                case 1:
                    offsetxList.Add(fixxOffset);
                    break;
                case 2:
                    offsetxList.Add(-24.5f);
                    offsetxList.Add(22.5f);
                    break;
                case 3:
                    offsetxList.Add(-45);
                    offsetxList.Add(0);
                    offsetxList.Add(45);
                    break;
                case 4:
                    offsetxList.Add(-69);
                    offsetxList.Add(-21);
                    offsetxList.Add(25);
                    offsetxList.Add(69);
                    break;
                default:
                    offsetxList.Add(fixxOffset);
                    break;
            }
            Helper.GetRandomList<float>(offsetxList);
            return gap * new Vector2(offsetxList[0], xOffset);
        }
    }
}
