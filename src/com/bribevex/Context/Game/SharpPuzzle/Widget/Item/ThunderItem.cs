/*
 * Thunder booster: Use picks one board cell at random and selects it together with the neighbors
 * it reports. Effect flies an image toward a fixed screen point while growing it to three times
 * size, plays a show effect, shakes it, then moves it onto the target cell while shrinking it to
 * nothing. When the shrink ends the image is destroyed, the drop view removes the selected cells
 * with the lightning effect, and the view's Action runs once that removal calls back. Refresh
 * shows the remaining count, a play state or nothing.
 */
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
    /// 道具-雷电棒
    /// </summary>
    public class ThunderItem : IItem
	{
	    private SharpPuzzleMainUIView _view;
	    private List<SharpPuzzleCellElementView> _selectCells;
	    private SharpPuzzleCellElementView _objectCell;


        public ThunderItem(SharpPuzzleMainUIView view)
	    {
	        _view = view;
            _selectCells = new List<SharpPuzzleCellElementView>();
	    }

	    public void Add()
	    {
	    }

	    public bool Use()
	    {
	        Debug.Log("using item");
            // The integer Random.Range excludes its maximum, giving a position from 0 to Count -
            // 1; on an empty board the loop below never runs and Use returns false.
            var objectIndex = UnityEngine.Random.Range(0, _view.SharpPuzzleDropView.UsingCells.Values.Count);
	        var count = 0;
	        _selectCells.Clear();
	        // Dictionary values cannot be indexed, so the loop counts its way to the random
	        // position.
	        foreach (var cell in _view.SharpPuzzleDropView.UsingCells.Values)
	        {
	            if (count == objectIndex)
	            {
	                // Replaces the list with the one GetNeighbors returns and adds the target
	                // cell, so the whole group is removed together.
	                _selectCells = cell.GetNeighbors();
                    _selectCells.Add(cell);
                    _objectCell = cell;
	                break;
	            }

	            count++;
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
            ManagerMediator.AudioManager.PlayAudio(AudioId.BlowingBooster);
            var item = Helper.SpawnImage("Image", "Item_Use_0", _view.ThunderUse.transform
                , new Vector3(0, 0, 0), new Vector3(1, 1, 1));
            // Heads toward world point (310, 500, 0) over 0.7 seconds while the tween below grows
            // the image from 1 to 3 over the same time.
            TweenBase.DoPositionActing(item, item.transform.localPosition
                , item.transform.localPosition +
                  (new Vector3(310, 500, 0) - item.transform.position), 0.7f, Ease.InOutCirc, 0, () =>
                    {
                        ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.ThunderShow, item.transform).Play(
                            (viewGameObject) =>
                            {
                                // A null effect view ends the sequence here, leaving the image
                                // unremoved and the cells untouched.
                                if (viewGameObject == null)
                                {
                                    return;
                                }

                                Helper.ShakeObject(item.gameObject, 10.0f, 1, Ease.Linear, () =>
                                {
                                    // The 0.7-second move onto the target ends just before the
                                    // 0.8-second shrink from 3 to 0 completes.
                                    TweenBase.DoWorldPositionActing(item, item.transform.position
                                        , _objectCell.Icon.transform.position, 0.7f, Ease.InOutCirc, 0, () => { });
                                    TweenBase.DoValueActing(
                                        value => { item.transform.localScale = new Vector3(value, value, 0); },
                                        3f, 0.0f, 0.8f, Ease.InOutCirc, 0, () =>
                                        {
                                            // The image is destroyed before the cells disappear;
                                            // the view's Action waits for DisappearBlocks to call
                                            // back.
                                            GameObjectHelper.Destroy(item);
                                            _view.SharpPuzzleDropView.DisappearBlocks(_selectCells, () =>
                                            {
                                                _view.Action();
                                            }, DisappearEffectType.Lightning);
                                        });
                                });
                            }, (o) => { });
                    });
            TweenBase.DoValueActing(value => { item.transform.localScale = new Vector3(value, value, 0); }, 1f, 3f
                , 0.7f, Ease.InOutCirc, 0, null);
        }

	    public void Refresh(int num)
	    {
            LanguageManager.SetText(_view.ThunderNumber, num.ToString());
	        if (num <= 0)
	        {
	            // With none left, the button stays visible only if the thunder's ad entry (index
	            // 0) is above zero, then showing the play sprite.
	            if (_view.Model.CurrentSharpPuzzleData.adItems[0] <= 0)
	            {
	                _view.ThunderBg.gameObject.SetActiveSilent(false);
	                _view.ThunderStatusBg.gameObject.SetActiveSilent(false);
	            }
	            else
	            {
	                _view.ThunderBg.gameObject.SetActiveSilent(true);
	                _view.ThunderStatusBg.gameObject.SetActiveSilent(true);
	                _view.ThunderNumber.enabled = false;
                    RSpriteLoader.SetSprite(_view.ThunderStatusBg, "Main_Play");
	            }
	        }
	        else
	        {
                _view.ThunderBg.gameObject.SetActiveSilent(true);
                _view.ThunderStatusBg.gameObject.SetActiveSilent(true);
                _view.ThunderNumber.enabled = true;
                RSpriteLoader.SetSprite(_view.ThunderStatusBg, "Main_BlueCircle");
            }
        }

        public void Select()
	    {
	    }
	}
}
