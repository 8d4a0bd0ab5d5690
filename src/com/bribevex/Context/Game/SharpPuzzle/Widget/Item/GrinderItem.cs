/*
 * Grinder booster: Use collects every board cell whose BlockType is 3 or more, and if any exist
 * starts an animation chain that flies an enlarged image up from the grinder button and then hits
 * the collected cells one after another. Each hit moves the image onto the cell, swings it, plays
 * an effect and splits the cell into smaller pieces using a random layout from GetStructure. The
 * list, _curHitIndex and _allHitCount are shared with the pending callbacks, which read them long
 * after Use has returned; Use resets all three. After the last hit the image is destroyed and the
 * view's Action runs 0.2 seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget.Item
{
    using DG.Tweening;
    using Common;
    using SDK;
    using SDK.Audio;
    using SDK.UI;
    using Utils;

    /// <summary>
    /// 道具-磨刀石
    /// </summary>
    public class GrinderItem : IItem
    {
        private SharpPuzzleMainUIView _view;

        /// <summary>
        /// Number of cells queued for hitting, fixed when Use starts the chain.
        /// </summary>
        private int _allHitCount;
        /// <summary>
        /// Position of the next cell to hit; advanced only after a hit's effect completes.
        /// </summary>
        private int _curHitIndex;
        private List<SharpPuzzleCellElementView> _hitItemList;

        public GrinderItem(SharpPuzzleMainUIView view)
        {
            _view = view;
        }

        public void Add()
        {
        }

        public bool Use()
        {
            // Created on first use and cleared on later ones.
            if (_hitItemList == null)
            {
                _hitItemList = new List<SharpPuzzleCellElementView>();
            }
            else
            {
                _hitItemList.Clear();
            }

            _curHitIndex = 0;
            foreach (var cell in _view.SharpPuzzleDropView.UsingCells.Values)
            {
                // Cells of BlockType 5 or more are also queued, but GetStructure returns an empty
                // string for them, so they are hit without being split.
                if (cell.BlockType >= 3)
                {
                    _hitItemList.Add(cell);
                }
            }

            if (_hitItemList.Count > 0)
            {
                _allHitCount = _hitItemList.Count;
                // Only starts the chain; the hits finish asynchronously after Use has returned
                // true.
                StartTween(_hitItemList[_curHitIndex]);
            }
            else
            {
                return false;
            }

            return true;
        }

        private string GetStructure(SharpPuzzleCellElementView cell)
        {
            // The integer overload of Random.Range excludes its maximum, so each of the three
            // layouts has an equal chance.
            var type = UnityEngine.Random.Range(0, 3);
            string structure = "";
            // Each layout's numbers add up to the cell's BlockType, e.g. "1,2" for 3 and "2,1,1"
            // for 4.
            if (cell.BlockType == 3)
            {
                switch (type)
                {
                    case 0:
                        structure = "1,1,1";
                        break;
                    case 1:
                        structure = "1,2";
                        break;
                    default:
                        structure = "2,1";
                        break;
                }
            }
            else if (cell.BlockType == 4)
            {
                switch (type)
                {
                    case 0:
                        structure = "1,1,2";
                        break;
                    case 1:
                        structure = "1,2,1";
                        break;
                    default:
                        structure = "2,1,1";
                        break;
                }
            }

            return structure;
        }

        private void StartTween(SharpPuzzleCellElementView cell)
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.SmasherBooster);
            var item = Helper.SpawnImage("Image", "Item_Use_2", _view.GrinderBtn.transform
                , new Vector3(0, 0, 0), new Vector3(1, 1, 1));
            // Enlarged to three times size for the flight and shrunk back to 1 once it arrives.
            item.transform.localScale = new Vector3(3, 3, 0);
            // Adding the gap between (-60, 500, 0) and the image's world position to its local
            // position sends it toward that point over 0.7 seconds.
            TweenBase.DoPositionActing(item, item.transform.localPosition
                , item.transform.localPosition + (new Vector3(-60, 500, 0) - item.transform.position), 0.7f, Ease.InOutCirc, 0,
                () =>
                {
                    ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GrinderShow, item.transform).Play(
                        (viewGameObject) =>
                        {
                        }, (viewGameObject) =>
                        {
                            viewGameObject.transform.localPosition += new Vector3(-49, 12, 0);
                        });

                    // The first hit starts 0.3 seconds after arrival; the guard leaves the image
                    // parked if nothing was queued.
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        if (_curHitIndex < _allHitCount)
                        {
                            HitItems(item, _hitItemList[_curHitIndex]);
                        }

                        // Shrinks from 3 to 1 over 0.2 seconds while the first hit is already
                        // moving.
                        TweenBase.DoValueActing(value => { item.transform.localScale = new Vector3(value, value, 0); }
                            , 3, 1, 0.2f, Ease.InOutCirc, 0, () => { });
                    }, 0.3f);

                });
        }


        /// <summary>
        /// Each hit schedules the next one from its own completion callback, so hits never overlap;
        /// with two cells, index 1 after the first hit starts the second, and index 2 after the
        /// second ends the chain.
        /// </summary>
        private void HitItems(GameObject item, SharpPuzzleCellElementView cell)
        {
            TweenBase.DoWorldPositionActing(item, item.transform.position, cell.Icon.transform.position, 0.3f,
                Ease.InOutCirc, 0, () =>
                {
                    // Swings the image from 40 degrees back to 0 in 0.1 seconds before the impact
                    // effect.
                    TweenBase.DoValueActing(value => { item.transform.localEulerAngles = new Vector3(0, 0, value); }
                        , 40, 0, 0.1f, Ease.Unset, 0, () =>
                        {
                            ManagerMediator.AudioManager.PlayAudio(AudioId.SmasherBoosterHit);
                            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GrinderShow, item.transform)
                                .Play((viewGameObject) => { }
                                    , (viewGameObject) =>
                                    {
                                        viewGameObject.transform.localPosition += new Vector3(-42, -3, 0);
                                        // The split happens in the effect's completion callback,
                                        // after the impact has played.
                                        var structure = GetStructure(cell);
                                        if (!string.IsNullOrEmpty(structure))
                                        {
                                            _view.SharpPuzzleDropView.SplitSmall(cell, structure);
                                        }

                                        // Incremented after the split and before the next step is
                                        // scheduled, so the checks below see the updated position.
                                        _curHitIndex++;
                                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                                        {
                                            if (_allHitCount > _curHitIndex)
                                            {
                                                HitItems(item, _hitItemList[_curHitIndex]);
                                            }
                                            else if (_allHitCount == _curHitIndex)
                                            {
                                                // The image is destroyed only after the final cell,
                                                // and the view's Action follows 0.2 seconds later.
                                                GameObjectHelper.Destroy(item);
                                                ManagerMediator.TaskQueueManager.DelayAction(() =>
                                                {
                                                    _view.Action();
                                                }, 0.2f);
                                            }
                                        }, 0.2f);
                                    });
                        });
                });
        }

        /// <summary>
        /// Empty; the grinder's animation is driven from Use through StartTween.
        /// </summary>
        public void Effect()
        {
        }

        public void Refresh(int num)
        {
            LanguageManager.SetText(_view.GrinderNumber, num.ToString());
            if (num <= 0)
            {
                // With none left, the button stays visible only if the grinder's ad entry (index
                // 2) is above zero, then showing the play sprite.
                if (_view.Model.CurrentSharpPuzzleData.adItems[2] <= 0)
                {
                    _view.GrinderBg.gameObject.SetActiveSilent(false);
                    _view.GrinderStatusBg.gameObject.SetActiveSilent(false);
                }
                else
                {
                    _view.GrinderBg.gameObject.SetActiveSilent(true);
                    _view.GrinderStatusBg.gameObject.SetActiveSilent(true);
                    _view.GrinderNumber.enabled = false;
                    RSpriteLoader.SetSprite(_view.GrinderStatusBg, "Main_Play");
                }
            }
            else
            {
                _view.GrinderBg.gameObject.SetActiveSilent(true);
                _view.GrinderStatusBg.gameObject.SetActiveSilent(true);
                _view.GrinderNumber.enabled = true;
                RSpriteLoader.SetSprite(_view.GrinderStatusBg, "Main_BlueCircle");
            }
        }

        public void Select()
        {
        }
    }
}
