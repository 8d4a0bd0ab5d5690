/*
 * Runs the first-play guide in two steps around the main puzzle view. Show displays the guide
 * overlay, blocks pausing and red packages, and after a delay enables the start button and makes
 * it pulse. The first Done() call scrolls the background and advances the step. The second call
 * clears the first-game record, hides the guide and later opens the SharpPuzzleGuide UI and allows
 * pausing again. The pointer overload has an effect only after the first step, steering touches to
 * the guide's source and target cells.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using UnityEngine.EventSystems;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.Game.SharpPuzzle.Widget;
using com.bribevex.Context.UI;
using DG.Tweening;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget.Guide
{
    /// <summary>
    /// 常规引导
    /// </summary>
    public class RegularGuide : IGuide
    {
        private int _step;
        private SharpPuzzleMainUIView _view;

        public RegularGuide(SharpPuzzleMainUIView view)
        {
            _view = view;
        }

        public void Show()
        {
            GameObjectHelper.SetActiveSilent(_view.RegularGuide, true);
            _view.CanPause = false;
            _step = 0;
            _view.Model.canOpenRedPackage = false;

            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                _view.RegularGuideStartBtn.enabled = true;
                // The button scale grows by 0.02 on each loop tick, with the interval callback
                // returning 0.05. The change reverses whenever x goes above 1.2 or below 1, so
                // from a scale of 1 it pulses roughly between 1 and 1.2.
                Vector3 change = new Vector3(0.02f, 0.02f, 0);
                string taskId = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
                    ManagerMediator.TaskQueueManager.LoopAction(() =>
                     {
                         _view.RegularGuideStartBtn.transform.localScale += change;
                         if (_view.RegularGuideStartBtn.transform.localScale.x > 1.2
                         || _view.RegularGuideStartBtn.transform.localScale.x < 1f)
                         {
                             change = -change;
                         }
                     }, () => 0.05f,true, taskId);
            }, 2f);
        }

        public bool Done()
        {
            if (_step == 0)
            {
                GameObjectHelper.SetActiveSilent(_view.TipWindow, false);
                // The start position is captured once, so each tween value is an absolute offset
                // of 0 to 300 from it, not a running sum.
                var oldPos = _view.ScrollBg.transform.localPosition;
                TweenBase.DoValueActing((value) =>
                {
                    _view.ScrollBg.transform.localPosition = oldPos + 
                        new Vector3(0,value,0);
                },0,300,0.5f,Ease.OutQuad);
                _step++;
                GameObjectHelper.SetActiveSilent(_view.TipDisappear, true);
            }
            else
            {
                // This branch is reached on every call after the first, and it is the only path
                // that returns true.
                UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.FirstGame = false;
                GameObjectHelper.SetActiveSilent(_view.RegularGuide, false);
                ManagerMediator.TaskQueueManager.DelayAction(()=>{
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(
                        new OpenUICommand.CommandParam
                        {
                            UIName = UIDefine.Name.SharpPuzzleGuide
                        });
                        _view.CanPause = true;
                },2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 引导点击后的处理操作
        /// </summary>
        public bool Done(GuideHandleType handleType,PointerEventData eventData)
        {
            // Before the first step nothing happens. A touch-down selects the guide cell only if
            // that cell is present and the pointer is inside its rect.
            if (_step > 0 && handleType == GuideHandleType.TouchDown)
            {
                if(_view.SharpPuzzleDropView.UsingCells.ContainsKey(GuideManager.RegularCellIndex)){
                    var cell = _view.SharpPuzzleDropView.UsingCells[GuideManager.RegularCellIndex];
                    if (_view.CheckPointIn(eventData.position, cell.RectTransform))
                    {
                        _view.SetSelectedCell(cell, eventData);
                    }
                }
            }
            else if(_step > 0 && handleType == GuideHandleType.TouchUp)
            {
                if (_view.SharpPuzzleDropView.UsingCells.ContainsKey(GuideManager.RegularTargetCellIndex))
                {
                    var cell = _view.SharpPuzzleDropView.UsingCells[GuideManager.RegularTargetCellIndex];
                    _view.PointUpAction(eventData);
                }else
                {
                    // With the target cell absent, the selected cell, if present, is set to
                    // position (4, 8).
                    if (_view.SharpPuzzleDropView.UsingCells.ContainsKey(_view.GetSelectCellIndex()))
                    {
                        _view.SharpPuzzleDropView.UsingCells[_view.GetSelectCellIndex()].SetPos(4, 8);
                    }
                }
            }
            return false;
        }
    }
}
