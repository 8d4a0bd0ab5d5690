/*
 * Collector booster: Select adds up BlockType per color over every board cell except lightning
 * blocks, remembers the color with the largest total and shows its icon. Use then gathers the
 * cells of that color, and Effect flies a marker image onto each one. After 2 seconds the markers
 * are hidden and the drop view removes the gathered cells, calling the view's Action once that
 * removal calls back; the markers are destroyed at 4 seconds. Select must run before Use for the
 * chosen color to reflect the board, otherwise color 1 is used. Refresh shows the remaining count,
 * a play state or nothing.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget.Item
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;
    using Common;
    using SDK;
    using SDK.Audio;
    using SDK.UI;
    using Utils;

    /// <summary>
    /// 道具-收集者，快速查看所有颜色快达到最多的 
    /// </summary>
    public class CollectorItem : IItem
	{
        private SharpPuzzleMainUIView _view;
        private List<SharpPuzzleCellElementView> _selectCells;
        /// <summary>
        /// One-based color picked by Select; stays 1 until Select has run.
        /// </summary>
        private int _maxColorType = 1;

        public CollectorItem(SharpPuzzleMainUIView view)
        {
            _view = view;
            _selectCells = new List<SharpPuzzleCellElementView>();
        }

        public void Add()
        {
        }

        /// <summary>
        /// Returns false and plays nothing when no board cell has the chosen color.
        /// </summary>
        public bool Use()
        {
            var colorType = _maxColorType;
            // Cleared so cells gathered by an earlier use are not removed again.
            _selectCells.Clear();
            foreach (var cell in _view.SharpPuzzleDropView.UsingCells.Values)
            {
                if (cell.ColorType == colorType)
                {
                    _selectCells.Add(cell);
                }
            }

            if (_selectCells.Count > 0)
            {
                Effect();
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Effect()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.CollectorGhost);
            // Markers are kept so both delayed actions below can hide and then destroy the same
            // objects.
            var effectItems = new List<GameObject>();
            foreach (var cell in _selectCells)
            {
                effectItems.Add(EffectOne(cell));
            }

            // Runs at the same 2-second delay as the ghost effect EffectOne schedules, so markers
            // vanish as the ghost plays; the view's Action waits for DisappearBlocks to call back.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                foreach (var effectItem in effectItems)
                {
                    effectItem.GetComponent<Image>().enabled = false;
                }

                _view.SharpPuzzleDropView.DisappearBlocks(_selectCells, () =>
                {
                    _view.Action();
                }, DisappearEffectType.Ghost);
            }, 2.0f);

            // Markers are destroyed only after the removal above has started, 2 seconds later.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                foreach (var effectItem in effectItems)
                {
                    GameObjectHelper.Destroy(effectItem);
                }
            }, 4.0f);
        }

        public GameObject EffectOne(SharpPuzzleCellElementView cell)
        {
            // The sprite follows the chosen color, e.g. a _maxColorType of 3 loads "Collector_3".
            var item = Helper.SpawnImage("Image", "Collector_" + _maxColorType, _view.CollectorUse.transform
                , new Vector3(0, 0, 0), new Vector3(1, 1, 1));
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(64, 64);
            var color = item.GetComponent<Image>().color;
            color.a = 0.8f;
            item.GetComponent<Image>().color = color;

            // The marker lands half a cell left of and above the icon's local position, converted
            // to world space through the cell's transform; for a CellLength of 100 the offset is
            // (-50, 50, 0).
            var length = ManagerMediator.ConfigManager.GameConstantsConfig.CellLength / 2;
            var localPositon = cell.Icon.transform.localPosition + new Vector3(-length, length, 0);
            var targetPosition = cell.Transform.TransformPoint(localPositon);
            TweenBase.DoWorldPositionActing(item, item.transform.position, targetPosition, 0.7f, Ease.InOutCirc, 0, () =>
            {
                ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.CollectorShow, item.transform).Play(
                    (viewGameObject) =>
                    {
                        // The opened effect may come back null, in which case it is left where it
                        // opened.
                        if (viewGameObject == null)
                        {
                            return;
                        }

                        viewGameObject.transform.localPosition += new Vector3(32, -10);
                    }, (o) => { });
            });

            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GhostEffect, item.transform).Play(
                    (viewGameObject) =>
                    {
                        if (viewGameObject == null)
                        {
                            return;
                        }

                        // Shifting by (length, -length) undoes the corner offset used for the
                        // marker, so the ghost plays over the icon itself.
                        viewGameObject.transform.localPosition += new Vector3(length, -length);
                    }, (viewGameObject) => { });
            }, 2.0f);

            return item;
        }



        public void Refresh(int num)
        {
            LanguageManager.SetText(_view.CollectorNumber, num.ToString());
            // With none left, the button stays visible only if the collector's ad entry (index 1)
            // is above zero, then showing the play sprite instead of a number.
            if (num <= 0)
            {
                if (_view.Model.CurrentSharpPuzzleData.adItems[1] <= 0)
                {
                    _view.CollectorBg.gameObject.SetActiveSilent(false);
                    _view.CollectorStatusBg.gameObject.SetActiveSilent(false);
                }
                else
                {
                    _view.CollectorBg.gameObject.SetActiveSilent(true);
                    _view.CollectorStatusBg.gameObject.SetActiveSilent(true);
                    _view.CollectorNumber.enabled = false;
                    RSpriteLoader.SetSprite(_view.CollectorStatusBg, "Main_Play");
                }
            }
            else
            {
                _view.CollectorBg.gameObject.SetActiveSilent(true);
                _view.CollectorStatusBg.gameObject.SetActiveSilent(true);
                _view.CollectorNumber.enabled = true;
                RSpriteLoader.SetSprite(_view.CollectorStatusBg, "Main_BlueCircle");
            }
        }

        public void Select()
        {
            // Five slots for color types 1 to 5; a non-lightning cell with any other color type
            // would index outside the array.
            var counts = new int[5];
            foreach (var cell in _view.SharpPuzzleDropView.UsingCells.Values)
            {
                if (cell.ColorType != GameConst.LightningBlockColorType)
                {
                    // Weighted by BlockType, so a color-2 cell of type 3 and another of type 1 add
                    // 4 to counts[1].
                    counts[cell.ColorType - 1] += cell.BlockType;
                }
            }

            // Adding 1 turns the array index back into a one-based color type.
            _maxColorType = Helper.GetMaxIndex(counts) + 1;
            RSpriteLoader.SetSprite(_view.CollectorChange, "Collector_" + _maxColorType);
        }
    }
}
