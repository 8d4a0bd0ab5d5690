/*
 * Runs the main board screen of a sliding-block puzzle: it turns pointer input into horizontal
 * block moves, and it runs the loop that adds rows, applies gravity, clears full rows and scores.
 * A move or item use ends in UpdatePosition, which waits briefly and calls UpdateGravity.
 * UpdateGravity schedules UpdateDisappear, and each row clear calls UpdateGravity again. When
 * nothing more clears, UpdateDisappear either pushes a preview row through CreateOneRow or settles
 * the board to Idle, saves it and checks for failure. Model.CurrentSharpPuzzleData.GameState gates
 * input throughout: pointer handlers and item use only act from Idle, and Handle marks a drag in
 * progress. The screen also handles combo feedback, red-packet popups, banner ads, the revive
 * screen and restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using com.bribevex.Common;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.Context.Game.SharpPuzzle.Widget;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.RedPacket;
using DG.Tweening;


namespace com.bribevex.Context.Game.SharpPuzzle
{
    /// <summary>
    /// 主界面 - 面板管理类
    /// </summary>
    public class SharpPuzzleMainUIView : SharpPuzzleBaseUIView
    {
        /// <summary>
        /// 掉落图标
        /// </summary>
        [AutoUIInject("Blocks")]
        public SharpPuzzleDropElementView SharpPuzzleDropView;
        
        public SharpPuzzleCellElementView[] blocks;

        /// <summary>
        /// Touch
        /// </summary>
        [AutoUIInject(true)] 
        public SharpPuzzleTouch SharpPuzzleTouch;

        #region Ref
        /// <summary>
        /// 等级
        /// </summary>
        [AutoUIInject("Header/LevelInfo/LevelValue")]
        public Text Level;
        
        /// <summary>
        /// 当前处于引导模式
        /// </summary>
        public GuideManager GuideManager { get; private set; }

        /// <summary>
        /// 当前分数
        /// </summary>
        [AutoUIInject("Header/LevelInfo/ScoreValue")]
        public Text CurrentScore;

        /// <summary>
        /// 最好分数
        /// </summary>
        [AutoUIInject("Header/ScoreInfo/BestScoreValue")]
        public Text BestScore;

        /// <summary>
        /// 暂停按钮
        /// </summary>
        [AutoUIInject("Header/Pause")]
        public EventTriggerListener Pause;

        /// <summary>
        /// 雷电
        /// </summary>
        [AutoUIInject("Footer/ThunderBtn")]
        public EventTriggerListener ThunderBtn;

        /// <summary>
        /// 收集器
        /// </summary>
        [AutoUIInject("Footer/CollectorBtn")]
        public EventTriggerListener CollectorBtn;

        /// <summary>
        /// 磨砂
        /// </summary>
        [AutoUIInject("Footer/GrinderBtn")]
        public EventTriggerListener GrinderBtn;

        /// <summary>
        /// 雷电数量
        /// </summary>
        [AutoUIInject("Footer/ThunderBtn/Status/Number")]
        public Text ThunderNumber;

        /// <summary>
        /// 收集器数量
        /// </summary>
        [AutoUIInject("Footer/CollectorBtn/Status/Number")]
        public Text CollectorNumber;

        /// <summary>
        /// 磨砂数量
        /// </summary>
        [AutoUIInject("Footer/GrinderBtn/Status/Number")]
        public Text GrinderNumber;

        /// <summary>
        /// 雷电装态背景
        /// </summary>
        [AutoUIInject("Footer/ThunderBtn/Status/Bg")]
        public Image ThunderStatusBg;

        /// <summary>
        /// 收集器状态背景
        /// </summary>
        [AutoUIInject("Footer/CollectorBtn/Status/Bg")]
        public Image CollectorStatusBg;

        /// <summary>
        /// 磨砂状态背景
        /// </summary>
        [AutoUIInject("Footer/GrinderBtn/Status/Bg")]
        public Image GrinderStatusBg;

        /// <summary>
        /// 雷电常态背景
        /// </summary>
        [AutoUIInject("Footer/ThunderBtn/Bg")]
        public Image ThunderBg;

        /// <summary>
        /// 收集器常态背景
        /// </summary>
        [AutoUIInject("Footer/CollectorBtn/Bg")]
        public Image CollectorBg;

        /// <summary>
        /// 磨砂常态背景
        /// </summary>
        [AutoUIInject("Footer/GrinderBtn/Bg")]
        public Image GrinderBg;
        
        [AutoUIInject("Footer/ThunderBtn/Use")]
        public GameObject ThunderUse;
        
        [AutoUIInject("Footer/CollectorBtn/Use")]
        public GameObject CollectorUse;
        
        [AutoUIInject("Footer/GrinderBtn/Use")]
        public GameObject GrinderUse;
        
        [AutoUIInject("Footer/CollectorBtn/Change")]
        public Image CollectorChange;
        
        [AutoUIInject("Guide/RegularGuide/TipWindow/StartBtn")]
        public EventTriggerListener RegularGuideStartBtn;

        [AutoUIInject("Guide/RegularGuide")] public GameObject RegularGuide;

        [AutoUIInject("Guide/CraftGuide")] public GameObject CraftGuide;
        
        [AutoUIInject("Guide/CraftGuide/TipWindow/Bg/HeadBg")]
        public EventTriggerListener CraftGuideHeadBtn;

        [AutoUIInject("Guide/CraftGuide/TipWindow/Bg/HeadBg")]
        public EventTriggerListener CraftGuideFootBtn;

        [AutoUIInject("Guide/RegularGuide/Bg/ScrollBg")]
        public GameObject ScrollBg;

        [AutoUIInject("Guide/RegularGuide/TipWindow")]
        public GameObject TipWindow;

        [AutoUIInject("Guide/RegularGuide/TipDisappear")]
        public GameObject TipDisappear;

        [AutoUIInject("Guide/CraftGuide/TipImage")]
        public Image TipImage;

        [AutoUIInject("Guide/CraftGuide/TipWindow")]
        public GameObject CraftTipWindow;

        [AutoUIInject("Guide/CraftGuide")]
        public EventTriggerListener CraftTipListener;
        #endregion
        
#region Background
        
        [AutoUIInject("Bg/Light")]
        public GameObject LightBg;
        [AutoUIInject("Bg/Image")]
        public Image ImageBg;
        [AutoUIInject("Bg/ImageLv")]
        public Image ImageLvBg;
        
        [AutoUIInject("Bg/Anim")]
        public GameObject BgAnim;

        #endregion
        #region RedPacket

        [AutoUIInject("Header/RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;

        #endregion

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // The touch component forwards pointer events back to this view, so it must be linked
            // before any input arrives.
            SharpPuzzleTouch.SharpPuzzleMainUIView = this;
            RedPacketInit();     
            RedPacketButtonView.Refresh(new RedPacketButtonParameter()
            {
                IsCanPlayRedPacketAnimation = false,
                IsRefreshButton = true
            });
            
            // Starts the animated background. The callback returns early when no effect object was
            // created.
            ManagerMediator.UIDynamicEffectManager
                .Open(UIDynamicEffectName.BackgroundEffect, BgAnim.transform)
                .Play(viewGameObject =>
                {
                    if (viewGameObject == null)
                    {
                        return;
                    }
                });
                
            // A saved game that already ended is reset and started fresh; otherwise Init resumes
            // from the saved board, preview row and score.
            if (Model.CurrentSharpPuzzleData.GameOver)
            {
                Restart();
            }
            else
            {
                Init();
            }
            // The banner is only requested when the word mask is off and this is not the alternate
            // app version. If an ad is already loaded it is reshown, otherwise a load is started.
            if (IdiomSDKManager.canMaskWord == false && !ConfigManager.AppInfoConfig.IsNextVersion())
            {
                LogManager.LogWarning("Banner 可以显示");
                if (IdiomSDKManager.readyBannerAd())
                {
                    IdiomSDKManager.reshowBannerAd();
                }
                else
                {
                    IdiomSDKManager.loadBannerAd();
                }
            }
        }
        protected override void OnHide()
        {
            base.OnHide();
            // The banner is hidden whenever this screen hides, so it does not stay over other
            // screens.
            IdiomSDKManager.hideBannerAd();
        }
        #region Function
        /// <summary>
        /// 上面的行全部展开
        /// </summary>
        IEnumerator InitRow()
        {
            // Rebuilds block views from the saved grid. Each non-empty grid entry is a key made of
            // '_'-separated integers, passed in order to NewBlock. Keys already in UsingCells are
            // skipped, so calling this again, as Revive does, does not duplicate blocks.
            var hasLoadData = false;
            for (var x = 0; x < Model.CurrentSharpPuzzleData.CellArray.Count; x++)
            {
                for (var y = 0; y < Model.CurrentSharpPuzzleData.CellArray[x].Count; y++)
                {
                    var blockData = Model.CurrentSharpPuzzleData.CellArray[x][y];
                    if (!string.IsNullOrEmpty(blockData))
                    {
                        var blocks = blockData.Split('_');
                        if (blocks.Length >= 3 && SharpPuzzleDropView.UsingCells.ContainsKey(blockData) == false)
                        {
                            SharpPuzzleDropView.NewBlock(int.Parse(blocks[0]), int.Parse(blocks[1]), int.Parse(blocks[2]), int.Parse(blocks[3]));
                            hasLoadData = true;
                        }
                    }
                }
            }

            // A saved preview list is laid out as is (firstInit true). Otherwise a new preview is
            // drawn only when the grid was empty; with a loaded board the current _blockArray is
            // laid out again.
            if (Model.CurrentSharpPuzzleData.ExpectBlockList.Count > 0)
            {
                GetNewRowData(true);
            }
            else
            {
                GetNewRowData(hasLoadData);
            }
            
            // An empty board gets its first row at once. GameState is set to Create during that
            // push so that pointer and item handlers ignore input.
            if (hasLoadData==false)
            {
                Model.CurrentSharpPuzzleData.GameState = GameState.Create;
                yield return StartCoroutine(CreateOneRow());
            }
            // While the guide has not been finished (progress 0), a fresh preview row is drawn
            // again after the setup above.
            if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress == 0)
            {
                GetNewRowData(false);
            }
            // Auto keeps input blocked while the settle pass started by UpdatePosition runs.
            Model.CurrentSharpPuzzleData.GameState = GameState.Auto;
            yield return StartCoroutine(UpdatePosition());
        }

        IEnumerator ActionRow()
        {
            // Called after a successful drag. Create blocks further input until UpdateDisappear
            // settles the board back to Idle.
            Model.CurrentSharpPuzzleData.GameState = GameState.Create;
            yield return StartCoroutine(UpdatePosition());
        }
        
        void FixedUpdate()
        {
            // Idle hints only run while the board waits for the player and the guide is finished.
            if (((int) Model.CurrentSharpPuzzleData.GameState) == ((int) GameState.Idle)
                && UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress >= 1)
            {
                _lastTimeInSecond += Time.deltaTime;
                _lastBlinkTimeInSecond += Time.deltaTime;
                // About every 5 seconds one random block in play shakes. The walk over Values
                // stops at the randomly picked position.
                if (_lastTimeInSecond > 5.0f)
                {
                    _lastTimeInSecond = 0;
                
                    var index = UnityEngine.Random.Range(0, SharpPuzzleDropView.UsingCells.Keys.Count - 1);
                    int i = 0;
                    foreach (var cell in SharpPuzzleDropView.UsingCells.Values)
                    {
                        if (index == i)
                        {
                            cell.ShakeEffect();
                            break;
                        }
                        i++;
                    }
                }
                
                // About every second each block has a 1 in 20 chance to blink, because integer
                // Random.Range(0, 20) returns 0 to 19.
                if (_lastBlinkTimeInSecond > 1.0f)
                {
                    _lastBlinkTimeInSecond = 0;
                    foreach (var cell in SharpPuzzleDropView.UsingCells.Values)
                    {
                        if (UnityEngine.Random.Range(0, 20) == 0)
                        {
                            cell.EyeBlink();
                        }
                    }
                }
            }

            // The light background turns 0.1 degrees per fixed step in every game state.
            LightBg.transform.Rotate(new Vector3(0, 0, 0.1f));
        }

        public string GetSelectCellIndex()
        {
            // Returns the key of the block currently being dragged, or an empty string when no
            // block is selected.
            return _selectedCellIndex;
        }

        /// <summary>
        /// 检查点是否在区域内
        /// </summary>
        public bool CheckPointIn(Vector2 position, RectTransform rectTransform)
        {
            // Converts the screen point into the rect's local space through the UI camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                rectTransform, position,
                Singleton<UIModel>.Instance.UI2DCamera,
                out var pos);

            // The test treats the rect as reaching right and down from its pivot: x must lie in
            // (0, width) and y in (-height, 0). A rect with another pivot would be tested against
            // a shifted area.
            if (pos.x > 0f && pos.x < rectTransform.sizeDelta.x && pos.y > -rectTransform.sizeDelta.y && pos.y < 0f)
            {
                return true;
            }
            return false;
        }
        #endregion
        
     
        /// <summary>
        /// Key of the selected block at press time. PointUpAction compares it with the key after
        /// the move to tell whether the block changed column.
        /// </summary>
        private string _selectedOldCellIndex = "";
        /// <summary>
        /// Key in UsingCells of the block being dragged, or "" when none. It changes whenever the
        /// block snaps to a new column, because the key is recomputed after SetPos.
        /// </summary>
        private string _selectedCellIndex = "";

        /// <summary>
        /// Set from outside to block the pause screen, for example during overlays.
        /// </summary>
        public bool CanPause = true;
        
        #region SelectDrag

        /// <summary>
        /// 是否拖拽完成
        /// </summary>
        private bool _dragChange = false;
        /// <summary>
        /// 当前点击的X左边
        /// </summary>
        private float _currentX = 0;
        /// <summary>
        /// 当前触控X左边
        /// </summary>
        private float _currentTouchX = 0;
        /// <summary>
        /// 上一次更新重力时间
        /// </summary>
        private float _lastTimeInSecond = 0;

        /// <summary>
        /// Time gathered toward the next blink roll in FixedUpdate, reset every second.
        /// </summary>
        private float _lastBlinkTimeInSecond = 0;
        /// <summary>
        /// 当前连击数
        /// </summary>
        private int _comboCount = 0;
        /// <summary>
        /// True only from Init until the first settled Idle. UpdateDisappear clears it at that
        /// point.
        /// </summary>
        private bool _isBegin;
        /// <summary>
        /// 消失的行数的统计
        /// </summary>
        private int _disappearRowCount = 0;

        /// <summary>
        /// Set by Revive so that the first settle after reviving shows the done image.
        /// </summary>
        private bool _isReviveCreate = false;

        /// <summary>
        /// 游戏开始的时间
        /// </summary>
        private long _startGameTime = 0;
        /// <summary>
        /// Recreated on every Init. It handles item counts, item use and the collector selection
        /// done at each settle.
        /// </summary>
        private ItemManager _itemManager;
        /// <summary>
        /// 创建数据
        /// </summary>
        private List<SharpPuzzleCellData> _expectCellDataArray;
        /// <summary>
        /// 上一次拖拽的距离
        /// </summary>
        private float _oldDisX;
        /// <summary>
        /// 上一次的位置
        /// </summary>
        private float _oldPosX;
        /// <summary>
        /// 上一次的间距
        /// </summary>
        private float _oldGapX;
        /// <summary>
        /// Reset in Init and not read by the drag code shown.
        /// </summary>
        private bool _moveFast = false;
        /// <summary>
        /// 细占位
        /// </summary>
        private bool _xiStatus = false;
        /// <summary>
        /// Offset between the touch point and the block's local x at press time. Subtracting it
        /// from later touch x gives where the block's x would be if it followed the finger exactly.
        /// </summary>
        private float _beginDisX = 0;
        /// <summary>
        /// 按下是调用
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Only an Idle board accepts a new press. GameState becomes Handle even when the press
            // misses every block, so OnPointerUp can still return the board to Idle.
            if (Model.CurrentSharpPuzzleData.GameState != GameState.Idle)
            {
                return;
            }
            
            Model.CurrentSharpPuzzleData.GameState = GameState.Handle;
            foreach (var cell in SharpPuzzleDropView.UsingCells.Values)
            {
                // Only the first block under the touch is selected, and only once the guide is
                // finished. During the guide, touches are only forwarded to GuideManager.
                if (CheckPointIn(eventData.position, cell.RectTransform)
                    && UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress >= 1)
                {
                    SetSelectedCell(cell, eventData);
                    // Shows a drag shadow that copies the block icon's position, size and sprite.
                    // OnPointerUp clears it by deleting the Shadow's children.
                    ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.ShadowEffect, SharpPuzzleDropView.Shadow.transform)
                        .Play(viewGameObject =>
                        {
                            if (viewGameObject == null)
                            {
                                return;
                            }
                            
                            GameObjectHelper.SetActiveSilent(viewGameObject, true);
                            viewGameObject.transform.position = cell.Icon.transform.position;
                            var rect = viewGameObject.GetComponent<RectTransform>();
                            rect.sizeDelta = cell.RectTransform.sizeDelta;
                            var image = viewGameObject.GetComponent<Image>();
                            RSpriteLoader.SetSprite(image, cell.Icon.sprite.name);
                        });
                    break;
                }
            }
            
            GuideManager.Touch(GuideHandleType.TouchDown, eventData);
        }
           
        public void SetSelectedCell(SharpPuzzleCellElementView cell, PointerEventData eventData)
        {
            // Touch position in the drop view's local space, the same space that dragAction and
            // PointUpAction use.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                SharpPuzzleDropView.RectTransform, eventData.position,
                Singleton<UIModel>.Instance.UI2DCamera, 
                out var pos);

            _selectedCellIndex = cell.GetIndexString();
            // The old key is kept so that release can detect a column change.
            _selectedOldCellIndex = _selectedCellIndex;

            // _currentX is the reference for movement since the last snap; _currentTouchX is used
            // only by dragAction1.
            _currentX = pos.x;
            _currentTouchX = pos.x;

            _oldPosX = cell.RectTransform.localPosition.x;
            // Starts in the snapped state, so small jitter under the drag threshold does not move
            // the block.
            _xiStatus = true;
            _beginDisX = (pos.x - cell.Transform.localPosition.x);
            
            // Highlights the selected block. OnPointerUp hides the mask again.
            SharpPuzzleDropView.SelectMask(cell);
        }
        
        /// <summary>
        /// 抬起时调用
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            // The shadow is removed before the state check, so it never outlives a release.
            Helper.DeleteChildren(SharpPuzzleDropView.Shadow.transform);
            if (Model.CurrentSharpPuzzleData.GameState != GameState.Handle)
            {
                return;
            }
            SharpPuzzleDropView.HideMask();
            Model.CurrentSharpPuzzleData.GameState = GameState.Idle;
            // During the guide, release does not move blocks; GuideManager handles the touch
            // instead.
            if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress >= 1)
            {
                PointUpAction(eventData);
            }
            
            GuideManager.Touch(GuideHandleType.TouchUp, eventData);
        }

        public void PointUpAction(PointerEventData eventData)
        {
            // Does nothing when no block was selected or the selected key is no longer in play.
            if (_selectedCellIndex != "" && SharpPuzzleDropView.UsingCells.ContainsKey(_selectedCellIndex))
            {
                var cell = SharpPuzzleDropView.UsingCells[_selectedCellIndex];

                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    SharpPuzzleDropView.RectTransform,
                    eventData.position, Singleton<UIModel>.Instance.UI2DCamera,
                    out var pos);

                // Touch x is clamped to the drop view's half-width on each side, so a release
                // outside the board acts as a release at its edge.
                if (pos.x > SharpPuzzleDropView.RectTransform.rect.width / 2f)
                {
                    pos.x = SharpPuzzleDropView.RectTransform.rect.width / 2f;
                }

                if (pos.x < -SharpPuzzleDropView.RectTransform.rect.width / 2f)
                {
                    pos.x = -SharpPuzzleDropView.RectTransform.rect.width / 2f;
                }

                // Target x for the block; see _beginDisX. Integer division by one cell pitch gives
                // the column, and the remainder is the distance past that column's start.
                var disX = (pos.x - _beginDisX);

                var changeDisX = (pos.x - _currentX);

                var length = ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
                // Example with a pitch of 100 (cell plus gap): disX 230 gives findX 2 and
                // remainder 30, so the block snaps to column 2; disX 270 gives remainder 70, over
                // half a pitch, so it snaps to column 3.
                var findX = Mathf.FloorToInt(disX / length);

                var moveDistance = disX % length;

                _dragChange = false;
                if (SharpPuzzleDropView.CheckCanMoveByPos(cell, cell.Transform.localPosition.x + (changeDisX), cell.Transform.localPosition.y + 0) && (Mathf.Abs(moveDistance) > 0))
                {
                    // The left column must leave room for the block's width. With 8 columns a
                    // width-3 block needs findX below 5, and the +1 case then lands at most on
                    // column 5, covering columns 5 to 7.
                    if ((findX >= 0) && (findX < ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount - cell.BlockType))
                    {
                        if (moveDistance > (length * 0.5))
                        {
                            cell.SetPos(findX + 1, cell.Y);
                            _selectedCellIndex = cell.GetIndexString();
                            _dragChange = true;
                        }
                        else
                        {
                            cell.SetPos(findX, cell.Y);
                            _selectedCellIndex = cell.GetIndexString();
                            _dragChange = true;
                        }
                    }
                }
                // A release with no valid snap puts the block back on its current column.
                if (!_dragChange)
                {
                    cell.SetPos(cell.X, cell.Y);
                    _dragChange = true;
                }

                _xiStatus = true;

                // Only a change of key counts as a move. That move applies gravity to the block,
                // starts the board update, counts a step and plays the release sound. A release on
                // the same column only plays the no-move sound.
                if (_selectedCellIndex != _selectedOldCellIndex && _dragChange)
                {
                    cell.UpdateGravity();
                    _selectedCellIndex = "";
                    _selectedOldCellIndex = "";
                    StartCoroutine(ActionRow());
                    Model.CurrentSharpPuzzleData.Step++;
                    _dragChange = false;
                    ManagerMediator.AudioManager.PlayAudio(AudioId.BlockRelease);
                }
                else
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.BlockNoMove);
                }

                _selectedCellIndex = "";
            }
        }
        /// <summary>
        /// Block拖拽
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            // Drags are ignored unless a press put the board into Handle.
            if (Model.CurrentSharpPuzzleData.GameState != GameState.Handle)
            {
                return;
            }
            if (!string.IsNullOrEmpty(_selectedCellIndex) && SharpPuzzleDropView.UsingCells.ContainsKey(_selectedCellIndex))
            {
                dragAction(eventData.position);
            }
            
            // The guide gets every drag event, even when no block is selected.
            GuideManager.Touch(GuideHandleType.Drag, eventData);
        }

        public void dragAction(Vector2 position)
        {
            // Called only when _selectedCellIndex is a key in UsingCells; OnDrag checks this
            // first.
            var cell = SharpPuzzleDropView.UsingCells[_selectedCellIndex];
            RectTransformUtility.ScreenPointToLocalPointInRectangle(SharpPuzzleDropView.RectTransform, position, Singleton<UIModel>.Instance.UI2DCamera, out var pos);

            var length = ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            var findX = cell.X;
            var findY = cell.Y;
            // Clamped to the board's half-width on each side, as in PointUpAction.
            if (pos.x > SharpPuzzleDropView.RectTransform.rect.width / 2f)
            {
                pos.x = SharpPuzzleDropView.RectTransform.rect.width / 2f;
            }

            if (pos.x < -SharpPuzzleDropView.RectTransform.rect.width / 2f)
            {
                pos.x = -SharpPuzzleDropView.RectTransform.rect.width / 2f;
            }

            var changeDisX = (pos.x - _currentX);

            var disX = (pos.x - _beginDisX);

            // After a snap, the block stays put until the finger has moved more than 20% of a
            // pitch from _currentX. This stops jitter from unsnapping it.
            if (_xiStatus && Mathf.Abs(changeDisX) > length * 0.2)
            {
                _xiStatus = false;
            }

            if (!_xiStatus)
            {
                // If following the finger would collide, the block jumps to the nearest reachable
                // column that GetCanMoveX returns, and the reference point is then limited to the
                // block's span.
                if (!SharpPuzzleDropView.CheckCanMoveByPos(cell, cell.Transform.localPosition.x + changeDisX, cell.Transform.localPosition.y + 0))
                {
                    var toX = SharpPuzzleDropView.GetCanMoveX(cell,
                        cell.Transform.localPosition.x + changeDisX, cell.Transform.localPosition.y + 0,
                        Model.CurrentSharpPuzzleData.CellArray);
                    cell.SetPos(toX, cell.Y);
                    _selectedCellIndex = cell.GetIndexString();
                    _dragChange = true;
                    _xiStatus = true;
                    // The new reference is kept within the block's edges, so the next move is
                    // measured from a point on the block and not from far outside it.
                    if (pos.x > cell.Transform.localPosition.x + cell.RectTransform.rect.width - SharpPuzzleDropView.RectTransform.rect.width / 2f)
                    {
                        _currentX = cell.Transform.localPosition.x + cell.RectTransform.rect.width - SharpPuzzleDropView.RectTransform.rect.width / 2f;
                    }
                    else if (pos.x < cell.Transform.localPosition.x - SharpPuzzleDropView.RectTransform.rect.width / 2f)
                    {
                        _currentX = cell.Transform.localPosition.x - SharpPuzzleDropView.RectTransform.rect.width / 2f;
                    }
                    else
                    {
                        _currentX = pos.x;
                    }
                }
                else
                {
                    // Leftmost and rightmost reachable columns, found by probing from the right
                    // edge and from 0. The target x is clamped between them before snapping.
                    var maxX = SharpPuzzleDropView.GetCanMoveX(
                            cell, SharpPuzzleDropView.RectTransform.rect.width,
                            Transform.localPosition.y + 0, Model.CurrentSharpPuzzleData.CellArray);
                    var minX = SharpPuzzleDropView.GetCanMoveX(
                        cell, 0,
                        Transform.localPosition.y + 0, Model.CurrentSharpPuzzleData.CellArray);
                    //超出大小
                    if (disX > (maxX*length + length))
                    {
                        disX = (maxX*length + length);
                    }
                    else if (disX < minX*length)
                    {
                        disX = minX*length;
                    }

                    var changeX = disX;
                    // Snapping uses a band of 20% of a pitch on each side of a column boundary.
                    // With a pitch of 100, disX 285 snaps to column 3, disX 215 snaps to column 2,
                    // and disX 250 is left to follow the finger.
                    findX = Mathf.FloorToInt(changeX / length);
                    var moveDistance = changeX % length;
                    if ((findX >= 0) && (findX < ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount - cell.BlockType))
                    {
                        if (moveDistance > (length * 0.8))
                        {
                            // Each snap first asks the block whether the target column is free.
                            if (cell.CheckCanSetPos(findX + 1, findY))
                            {
                                cell.SetPos(findX + 1, findY);
                                _selectedCellIndex = cell.GetIndexString();
                                _dragChange = true;
                                _xiStatus = true;
                            }
                        }
                        else if (moveDistance < (length * 0.2))
                        {
                            if (cell.CheckCanSetPos(findX, findY))
                            {
                                cell.SetPos(findX, findY);
                                _selectedCellIndex = cell.GetIndexString();
                                _dragChange = true;
                                _xiStatus = true;
                            }
                        }
                        else
                        {
                            if (disX >= maxX*length + length+0.05)
                            {
                                cell.SetPos(minX, findY);
                                _selectedCellIndex = cell.GetIndexString();
                                _dragChange = true;
                                _xiStatus = true;
                            }
                            else if (disX <= (minX*length + 0.05))
                            {
                                cell.SetPos(minX, findY);
                                _selectedCellIndex = cell.GetIndexString();
                                _dragChange = true;
                                _xiStatus = true;
                            }
                            else
                            {
                                // In the middle of a column the block follows the finger freely
                                // and has no grid column yet; PointUpAction decides on release.
                                cell.MovePosX(disX);
                            }
                        }
                    }
                    // The reference advances with the finger while the block moves freely.
                    _currentX = pos.x;
                }
            }
        }
        
        /// <summary>
        /// Block拖拽
        /// </summary>
        public void dragAction1(Vector2 position)
        {
            // Stepwise drag: the block moves at most one column at a time toward the side the
            // finger moved since the last call.
            var cell = SharpPuzzleDropView.UsingCells[_selectedCellIndex];
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                SharpPuzzleDropView.RectTransform,
                position, Singleton<UIModel>.Instance.UI2DCamera,
                out var pos);

            var changeX = (pos.x - _currentX);

            var changeDisX = (pos.x - _currentTouchX);
            var findX = cell.X;
            var findY = cell.Y;
            if (changeX > 0)
            {
                findX = cell.X + 1;
            }
            else
            {
                findX = cell.X - 1;
            }

            // Nothing happens when the neighbouring column in that direction is blocked.
            if (!SharpPuzzleDropView.CheckCanMove(cell, findX, findY))
            {
                return;
            }

            // Between 20% and 80% of a pitch from the last committed touch point, the block is
            // shifted visually without changing column.
            if (Mathf.Abs(changeDisX) < (ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval) * 0.8 &&
                Mathf.Abs(changeDisX) > (ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval) * 0.2)
            {
                cell.MoveGap(changeX, 0);
            }

            // The neighbour column is committed once the drag has grown in the same direction to a
            // full pitch. The touch reference then advances by that distance.
            if (Helper.CheckSameSign(changeDisX, _oldDisX) && Mathf.Abs(changeDisX) - Mathf.Abs(_oldDisX) > 0 &&
                Mathf.Abs(changeDisX) >= ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval)
            {
                _currentTouchX += changeDisX;
                changeDisX = 0;
                cell.SetPos(findX, findY);
                _selectedCellIndex = cell.GetIndexString();
                _dragChange = true;
            }

            // If the drag shrinks back to within 10% of a pitch in the same direction, the block
            // snaps back to its column.
            if (Helper.CheckSameSign(changeDisX, _oldDisX) && Mathf.Abs(changeDisX) - Mathf.Abs(_oldDisX) < 0 &&
                Mathf.Abs(changeDisX) <= (ManagerMediator.ConfigManager.GameConstantsConfig.CellLength + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval) * 0.1)
            {
                cell.SetPos(cell.X, cell.Y);
                _selectedCellIndex = cell.GetIndexString();
                _dragChange = true;
            }

            _currentX = pos.x;
            // Saved for the same-sign and growth checks on the next call.
            _oldDisX = changeDisX;
            _oldGapX = changeX;
        }
        
        #endregion

        #region NewRow

        /// <summary>
        /// 创建新行
        /// </summary>
        IEnumerator CreateOneRow()
        {
            // Existing blocks are moved up before the preview blocks are placed into the last row
            // index, CellRowMaxCount - 1.
            SharpPuzzleDropView.MoveUp();

            for (int i = 0; i < _expectCellDataArray.Count; i++)
            {
                SharpPuzzleDropView.NewBlock(_expectCellDataArray[i].X, _expectCellDataArray[i].Y,
                     _expectCellDataArray[i].BlockType, -1);
            }
            // The next preview is drawn right after the current one is placed, so a preview is
            // always on screen.
            GetNewRowData(false);
            yield return (StartCoroutine(UpdatePosition()));
        }

        #endregion

        /// <summary>
        /// 更新
        /// </summary>
        private IEnumerator UpdatePosition()
        {
            // Short pause so move animations can play before gravity is computed.
            yield return new WaitForSeconds(0.22f);
            //移动之后检查一次
            this.UpdateGravity();
        }

        #region RedPage

        /// <summary>
        /// 检测是否可以打开红包并处理逻辑
        /// </summary>
        public void OpenRedPackage()
        {
            //打开红包之前总时间检查是否满足时间
            if (Model.canOpenRedPackage == false)
            {
                // The model decides whether enough total play time has passed.
                return;
            }
            
            // Runs when the envelope closes. It reopens the latch and reports whether the packet
            // was actually opened.
            Action colseActionAct = () =>
            {
                _openRedBagClose = true;
                if (Model.HasOpenRedPacket)
                {
                    DataServer.ReportOpenRedPackage("1");
                }
                else
                {
                    DataServer.ReportOpenRedPackage("0");
                }
            };

            // redTime starts at -1 and is loaded once from config, multiplied by 1000 to match
            // ServerTime units. A config value of 60 gives 60000.
            if (redTime < 0)
            {
                redTime = ConfigManager.AppInfoConfig.GetAppRedTime() * 1000;
                
            }
            
            // True when more than redTime has passed on the server clock since the last packet was
            // shown.
            var bl_ad = ManagerMediator.SystemTimeManager.ServerTime - Model.LastGetRedPacketTime > redTime;

            // A packet is shown only on the main app version, when a red-packet manager exists,
            // the interval has passed and no envelope is open. _openRedBagClose is the latch and
            // the close callback resets it.
            if ((ConfigManager.AppInfoConfig.IsNextVersion() == false) && (RedPacketManager.Instance != null) && (bl_ad) && _openRedBagClose)
            {
                if (RedPacketManager.Instance.isHaveRedCash)
                {
                    
                    _openRedBagClose = false;

                    Model.HasOpenRedPacket = false;
                    
                    // The close callback is set right after the ad handler is started, and the
                    // show time is recorded so the interval restarts.
                    RedPacketManager.Instance.GetADHandler(true);
                    
                    RedPacketManager.Instance.CloseRedEnvelopeAction = colseActionAct;

                    Model.LastGetRedPacketTime = ManagerMediator.SystemTimeManager.ServerTime;
                }
            }
            else
            {
                // When any gate fails, the latch is set open again.
                _openRedBagClose = true;
            }
        }
        
        #endregion
        
        #region GameFunction

        /// <summary>
        /// 检查是否有消除的方块
        /// </summary>
        public bool UpdateDisappear()
        {
            // Rows are scanned by index i and columns by j, so CellArray is row-major here.
            var hasDisappear = false;
            var removeList = new List<SharpPuzzleCellElementView>();

            for(var i = 0; i < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount; i++)
            {
                var sum = 0;
                for (var j = 0; j < ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount; j++)
                {
                    if (string.IsNullOrEmpty(Model.CurrentSharpPuzzleData.CellArray[i][j]) == false)
                    {
                        sum++;
                    }
                }

                // A row is full when every column holds a key. Each full row found adds 1 to the
                // combo and to the cleared-row count.
                if (sum >= ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount)
                {
                    _comboCount++;
                    _disappearRowCount++;
                    var cells = SharpPuzzleDropView.GetCellsByRow(i);
                    foreach (var cell in cells)
                    {
                        hasDisappear = true;
                        removeList.Add(cell);
                        var puzzleBlockConfig = 
                            Helper.GetConfig<TableTemplatePuzzleBlock>(cell.BlockType);
                    }
                }
            }
            TableTemplatePuzzleLevel puzzleLevelConfig = Helper.GetConfig<TableTemplatePuzzleLevel>(Model.CurrentSharpPuzzleData.Level);
            // Everything below runs only when at least one row is full.
            if (removeList.Count > 0)
            {
                // Combo titles and sounds start at 2 and use at most the entry for 7; a combo of 9
                // uses the 7 entry.
                if (_comboCount > 1)
                {
                    var count = _comboCount;
                    if (count > 7)
                    {
                        count = 7;
                    }
                    var titleConfig = Helper.GetConfig<TableTemplatePuzzleTitle>(count);
                    ManagerMediator.UIDynamicEffectManager
                        .Open(UIDynamicEffectName.EvaluateEffect, SharpPuzzleDropView.EvaluateEffect.transform)
                        .Play(viewGameObject =>
                        {
                            if (viewGameObject == null)
                            {
                                return;
                            }
                            PlayComboAudio(count);
                            RSpriteLoader.SetSprite(viewGameObject.transform.Find("Title")
                                .GetComponent<Image>(), titleConfig.Text);
                            LanguageManager.SetText(viewGameObject.transform.Find("Combo")
                                .GetComponent<Text>(), "x" + titleConfig.Combo);
                        });
                }

                // StarEffectRow removes the rows with an effect and returns the score gained. Its
                // callback runs gravity again, which calls UpdateDisappear again, so cascades keep
                // adding to _comboCount until nothing clears.
                var addScore = SharpPuzzleDropView.StarEffectRow(removeList, _comboCount, Model.CurrentSharpPuzzleData.Level, () =>
                {
                    if (hasDisappear)
                    {
                        // When no red packet is ready, the model is asked to check at most once
                        // per 10000 server-time units. checkRedTime starts at -1, so the first
                        // check always passes. The open attempt follows 0.5 seconds later.
                        if (RedPacketManager.Instance.isHaveRedCash == false)
                        {
                            if ((ManagerMediator.SystemTimeManager.ServerTime - checkRedTime) > 10000)
                            {
                                checkRedTime = ManagerMediator.SystemTimeManager.ServerTime;
                                Model.CheckRedPackage();
                                ManagerMediator.TaskQueueManager.DelayAction(() =>
                                {
                                    //打开红包之前检查时间是否满足打开红包的条件
                                    OpenRedPackage();
                                }, 0.5f);
                            }
                        }
                        else
                        {
                            OpenRedPackage();
                        }
                        UpdateGravity();
                    }
                });

                if (addScore > 0)
                {
                    UpdateData(addScore);

                    // During the guide, a clear advances the guide.
                    if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress == 0)
                    {
                        GuideManager.Action();
                    }
                }
            }
            
            if (hasDisappear == false)
            {
                bool hasSucceed = false;

                // Reached from Idle, the board gets a new row at once, and Auto blocks input while
                // it is pushed.
                if (((int)Model.CurrentSharpPuzzleData.GameState) == ((int)GameState.Idle))
                {
                    Model.CurrentSharpPuzzleData.GameState = GameState.Auto;
                    StartCoroutine(CreateOneRow());
                }
                else
                {
                    // An empty board always gets a new row. A board with fewer rows than the
                    // level's LeastRow gets one too, but only while the combo is below
                    // ComboRowFloor.
                    if (SharpPuzzleDropView.GetRowNumber() == 0)
                    {
                        StartCoroutine(CreateOneRow());
                    }
                    else if (_comboCount < ManagerMediator.ConfigManager.GameConstantsConfig.ComboRowFloor && SharpPuzzleDropView.GetRowNumber() < puzzleLevelConfig.LeastRow)
                    {
                        StartCoroutine(CreateOneRow());
                    }
                    else
                    {
                        hasSucceed = true;
                    }
                }
                
                

                // Settled: input is accepted again. The preview list is saved and shares its list
                // object with _blockArray. The board is saved, the combo is reset and failure is
                // checked.
                if (hasSucceed)
                {
                    // Both branches set Idle; the first also clears _isBegin, the first-settle
                    // flag set by Init.
                    if (_isBegin && UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress >= 1)
                    {
                        Model.CurrentSharpPuzzleData.GameState = GameState.Idle;
                        _isBegin = false;
                    }
                    else
                    {
                        Model.CurrentSharpPuzzleData.GameState = GameState.Idle;
                    }
                    
                    Model.CurrentSharpPuzzleData.ExpectBlockList = _blockArray;
                    Model.SaveData();
                    _comboCount = 0;
                    CheckFail();
                    _itemManager.Select(ItemType.CollectorItem);
                    // The first settle after a revive pops the done image from 0.1 to full scale
                    // over 0.5 seconds and hides it 2 seconds later.
                    if (_isReviveCreate)
                    {
                        _isReviveCreate = false;
                        GameObjectHelper.SetActiveSilent(SharpPuzzleDropView.DoneImage, true);
                        TweenBase.DoValueActing(value =>
                        {
                            SharpPuzzleDropView.DoneImage.transform.localScale = new Vector3(value, value, 0);
                        }, 0.1f, 1f, 0.5f, Ease.OutQuad);

                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            GameObjectHelper.SetActiveSilent(SharpPuzzleDropView.DoneImage, false);
                        }, 2f);
                    }
                }
            }
            return hasDisappear;
        }

        public void SaveData()
        {
            // Public entry point for other screens to save the current board.
            Model.SaveData();
        }
        /// <summary>
        /// 更新重力
        /// </summary>
        public void UpdateGravity()
        {
            // Rows are walked from CellRowMaxCount - 2 down to 0. Rows near 0 are handled last,
            // after the rows with higher indexes have moved. The last row index is never asked to
            // fall.
            var time = 0f;
            for (var i =ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 2; i >= 0; i--)
            {
                var cells = SharpPuzzleDropView.GetCellsByRow(i);
                foreach (var cell in cells)
                {
                    if (cell.UpdateGravity())
                    {
                        // A 0.5 second delay is used only if some block fell, so its drop
                        // animation finishes before rows are checked. Otherwise the check runs
                        // with no delay.
                        time = 0.5f;
                    }
                }
            }
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                UpdateDisappear();
            }, time);
        }

        /// <summary>
        /// 检查失败
        /// </summary>
        private void CheckFail()
        {
            // Counts rows with at least one block; the inner loop stops at the first filled cell
            // in each row.
            int rowNumber = 0;
            for (var i = 0; i < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount; i++)
            {
                for (var j = 0; j < ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount; j++)
                {
                    if (string.IsNullOrEmpty(Model.CurrentSharpPuzzleData.CellArray[i][j]) == false)
                    {
                        rowNumber++;
                        break;
                    }
                }
            }

            // From 6 filled rows up to one below the maximum, the warning effect plays.
            if (rowNumber >= 6 && rowNumber < ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount)
            {
                SharpPuzzleDropView.ToothEffect();
            }
            
            // Failure means every row holds a block. Play time is reported and GameState becomes
            // Create to block input.
            if (rowNumber >= ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount)
            {
                var delayTime = SharpPuzzleDropView.FailEffect();
                DataServer.ReportGameTime(Helper.GetTimeStamp() - _startGameTime);

                Model.CurrentSharpPuzzleData.GameState = GameState.Create;
                // The two delays are timed from the fail effect's length. If FailEffect returns
                // 1.5, the board is cleared at 2.5 seconds and the next screen opens at 3.5
                // seconds.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    Model.CurrentSharpPuzzleData.ResetCellDatas();
                    SharpPuzzleDropView.Reset();
                    Model.CurrentSharpPuzzleData.GameOver = true;
                    SharpPuzzleDropView.CloseToothEffect();
                }, delayTime + 1);

                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    Model.SaveData();
                    // The revive screen is offered only while ReviveCount is 0, which gives one
                    // revive per game. After that the game-over screen opens.
                    if (Model.CurrentSharpPuzzleData.ReviveCount >= 1)
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {
                            UIName = UIDefine.Name.GameOver
                        });
                    }
                    else
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {
                            UIName = UIDefine.Name.SharpPuzzleRevive
                        });
                    }
                }, delayTime + 2);
            }
        }

        /// <summary>
        /// 复活
        /// </summary>
        public void Revive()
        {
            // Counts the revive so CheckFail offers no second one, and marks the next settle to
            // show the done image before the board is rebuilt.
            Model.CurrentSharpPuzzleData.GameOver = false;
            Model.CurrentSharpPuzzleData.ReviveCount++;
            _isReviveCreate = true;
            Model.CurrentSharpPuzzleData.Init();
            StartCoroutine(InitRow());
        }

        /// <summary>
        /// 重新开始
        /// </summary>
        public void Restart()
        {
            // Clears the saved game data, then runs the normal setup.
            Model.CurrentSharpPuzzleData.Reset();
            Init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Item and guide managers are recreated on each Init, so a restart starts with fresh
            // ones.
            _itemManager = new ItemManager(this);
            GuideManager = new GuideManager(this);
            // A saved preview list is used as _blockArray itself, not a copy. Later clears in
            // GetNewRowData change the saved list too.
            if (Model.CurrentSharpPuzzleData.ExpectBlockList.Count > 0)
            {
                _blockArray = Model.CurrentSharpPuzzleData.ExpectBlockList;
            }

            SharpPuzzleDropView.Init(this);
            LanguageManager.SetText(Level, Model.CurrentSharpPuzzleData.Level.ToString());
            SetBg(Model.CurrentSharpPuzzleData.Level);
            LanguageManager.SetText(CurrentScore, Model.CurrentSharpPuzzleData.Score.ToString());
            LanguageManager.SetText(BestScore, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BestScore.ToString());
            // Drag and combo state is reset so nothing carries over from a previous game.
            _dragChange = false;
            _currentX = 0;
            _currentTouchX = 0;
            _lastTimeInSecond = 0;
            _comboCount = 0;
            _disappearRowCount = 0;
            _oldPosX = 0;
            _oldDisX = 0;
            _oldGapX = 0;
            _moveFast = false;
            _isBegin = true;
            // A fresh game after the guide draws a preview and plays the start animation. The
            // board is built 5 seconds later so the animation can finish. A resumed game or a game
            // in the guide builds the board at once.
            if (Model.CurrentSharpPuzzleData.Step == 0 && UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress >= 1)
            {
                GetNewRowData(false );
                ManagerMediator.UIDynamicEffectManager
                    .Open(UIDynamicEffectName.GameStartEffect, SharpPuzzleDropView.Transform)
                    .Play(viewGameObject =>
                    {
                        if (viewGameObject == null)
                        {
                            return;
                        }
                        ManagerMediator.AudioManager.PlayAudio(AudioId.LevelStartLite);
                        LanguageManager.SetText(viewGameObject.transform.Find("Score")
                                .GetComponent<Text>(),
                            UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BestScore.ToString());
                        var colorImage = viewGameObject.transform.Find("ColorImage");
                        colorImage.localScale = new Vector3(0, 0, 0);
                    }, viewGameObject =>
                    {
                        // Once the start effect is up, after 1 second the colour image grows from
                        // 0 to 1.4 and settles back to 1.
                        var colorImage = viewGameObject.transform.Find("ColorImage");
                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            TweenBase.DoValueActing(value =>
                            {
                                colorImage.localScale = new Vector3(value, value, 0);
                            }, 0f, 1.4f, 0.5f, Ease.InOutCirc, 0, () =>
                            {
                                TweenBase.DoValueActing(value =>
                                {
                                    colorImage.localScale = new Vector3(value, value, 0);
                                }, 1.4f, 1f, 0.2f, Ease.InOutCirc, 0, () =>
                                {
                                
                                });
                            });
                        }, 1f);
                    });

                _itemManager.Refresh();
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    StartCoroutine(InitRow());
                }, 5f);
            }
            else
            {
                _isBegin = false;
                StartCoroutine(InitRow());
            }

            DataServer.ReportGamePlay("1");
            // The start time is used by CheckFail to report how long the game lasted.
            _startGameTime = Helper.GetTimeStamp();
        }
        /// <summary>
        /// 更新数据显示
        /// </summary>
        /// <param name="addScore"></param>
        public void UpdateData(int addScore)
        {
            // Old score, level and best score are read before UpdateScore changes them, so the
            // tweens can count up from the old values.
            var score = Model.CurrentSharpPuzzleData.Score;
            var preLevel = Model.CurrentSharpPuzzleData.Level;
            var bestScore = UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BestScore;
            var level = Model.CurrentSharpPuzzleData.UpdateScore(addScore);
            var newScore = Model.CurrentSharpPuzzleData.Score;
            TweenBase.DoValueActing(value =>
            {
                LanguageManager.SetText(CurrentScore, ((int)value).ToString());
            }, score, newScore, 0.5f);
            // The best-score label is animated only if UpdateScore raised the stored best score.
            if (bestScore < UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BestScore)
            {
                TweenBase.DoValueActing(value =>
                {
                    LanguageManager.SetText(BestScore, ((int)value).ToString());
                }, bestScore, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BestScore, 0.5f);
            }
            // The level label and background colour change only when the score update crossed a
            // level.
            if (preLevel != level)
            {
                LanguageManager.SetText(Level, level.ToString());
                SetBg(level);
            }
        }
        /// <summary>
        /// 设置背景颜色
        /// </summary>
        /// <param name="level"></param>
        public void SetBg(int level)
        {
            ImageLvBg.color = Helper.GetColorByLv(level);
        }

        /// <summary>
        /// 创建新数据
        /// </summary>
        public void GetNewRowData(bool firstInit)
        {
            // Draws a row layout by weight. Example weights [3, 5, 2] sum to 10; a roll of 4
            // passes the first bucket (4 < 3 is false) and stops at the second (4 < 8), so
            // combineId is 1 and config 2 is used.
            _expectCellDataArray = new List<SharpPuzzleCellData>();
            TableTemplatePuzzleLevel puzzleLevelConfig = Helper.GetConfig<TableTemplatePuzzleLevel>(Model.CurrentSharpPuzzleData.Level);
            var totalWeight = 0;
            for (var i = 0; i < puzzleLevelConfig.CombineWeight.Length; i++)
            {
                totalWeight += puzzleLevelConfig.CombineWeight[i];
            }
            var randomWeight = UnityEngine.Random.Range(0, totalWeight);
            var weight = 0;
            var combineId = 0;
            for (var i = 0; i < puzzleLevelConfig.CombineWeight.Length; i++)
            {
                weight += puzzleLevelConfig.CombineWeight[i];
                if (randomWeight < weight)
                {
                    combineId = i;
                    break;
                }
            }
            
            var combineConfig = Helper.GetConfig<TableTemplatePuzzleZuhe>(combineId + 1);

            // Columns not covered by the combination's blocks become gaps, given as zeros in the
            // list.
            var zeroCount = ManagerMediator.ConfigManager.GameConstantsConfig.CellColumnMaxCount - combineConfig.AllLength;
            // With firstInit true the existing _blockArray, such as a saved preview, is laid out
            // again unchanged; otherwise it is rebuilt from the drawn combination and reordered.
            if (firstInit == false){
                _blockArray.Clear();
                Helper.SetBlockList(_blockArray, 0, zeroCount);
                Helper.SetBlockList(_blockArray, 1, combineConfig.OneCount);
                Helper.SetBlockList(_blockArray, 2, combineConfig.TwoCount);
                Helper.SetBlockList(_blockArray, 3, combineConfig.ThreeCount);
                Helper.SetBlockList(_blockArray, 4, combineConfig.FourCount);
                Helper.GetRandomList(_blockArray);
            }
            
            // i2 is the column cursor: a block entry is placed at i2 and the cursor moves by its
            // width, while a zero moves it one column. With 8 columns, [2, 0, 3, 0, 1] places
            // blocks at columns 0, 3 and 7.
            var i2 = 0;
            foreach (var blockConfigId in _blockArray)
            {
                if (blockConfigId > 0)
                {
                    _expectCellDataArray.Add(new SharpPuzzleCellData(i2, ManagerMediator.ConfigManager.GameConstantsConfig.CellRowMaxCount - 1, blockConfigId, -1));
                }
                else
                {
                    i2 ++;
                }

                i2 = i2 + blockConfigId;
            }

            // Shows the preview, which CreateOneRow later pushes into the board.
            SharpPuzzleDropView.RefreshExpectCell(_expectCellDataArray);
        }
        #endregion
    
        public void UseItem(ItemType itemType)
        {
            // Items work only on an Idle board; at other times a click sound plays and nothing
            // else happens.
            if (Model.CurrentSharpPuzzleData.GameState != GameState.Idle)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapSubtle);
                return;
            }
            _itemManager.UseItem(itemType);
        }

        public void AddItem()
        {
            // Adds one of the item type currently stored on the model.
            _itemManager.AddItem(Model.currentItemType);
        }

        #region ViewAction

        public void Action()
        {
            // Starts the gravity and clear pass from outside, for example after an item changes
            // the board.
            StartCoroutine(UpdatePosition());
        }

        #endregion

        public void RefreshRedPacket(RedPacketButtonParameter parameter)
        {
            RedPacketButtonView.Refresh(parameter);
        }

        public void RedPacketInit()
        {
            RedPacketButtonView.Init();
        }

        public void PlayComboAudio(int count)
        {
            // Combos of 1 or less make no sound; 2 to 5 have their own sounds and 6 or more share
            // one.
            if (count <= 1)
            {
                return;
            }
            if (count == 2)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Good);
            }
            else if (count == 3)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Great);
            }
            else if (count == 4)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Excellent);
            }
            else if (count == 5)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Amazing);
            }
            else if (count >= 6)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Unbelievable);
            }
        }

        public void ClickPause()
        {
            // The click sound and the pause screen are both skipped while CanPause is false.
            if (CanPause)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.UIClickTapHybrid);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.SharpPuzzlePause
                });
            }
        }

        /// <summary>
        /// Widths of the preview row, one per entry, with 0 meaning a one-column gap. From Init and
        /// each settle it shares its list object with the model's saved preview.
        /// </summary>
        private List<int> _blockArray = new List<int>();
        /// <summary>
        /// Latch that is false while a red-packet envelope is open; the envelope's close callback
        /// sets it back to true.
        /// </summary>
        private bool _openRedBagClose = true;
        /// <summary>
        /// Minimum server-time gap between red packets, loaded lazily from config; -1 means not
        /// loaded yet.
        /// </summary>
        private int redTime = -1;

        /// <summary>
        /// Server time of the last red-packet check. It starts at -1, so the first check is never
        /// throttled.
        /// </summary>
        private long checkRedTime = -1;
    }
}
