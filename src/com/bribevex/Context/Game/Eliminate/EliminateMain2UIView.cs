/*
 * Runs one round of a block-placing puzzle screen. The player drags a piece from a slot onto the
 * grid, sees a preview, and drops it to fill cells; full lines then clear for score and colour
 * counts, and a level-end bonus turns the remaining cells into gold. The pointer handlers
 * OnPointerDown, OnDrag and OnPointerUp share _selectedPartsIndex, _matchEliminateCellDatas and
 * the two _last* fields, so a piece must be selected on pointer-down before OnDrag can compute a
 * match and OnPointerUp can commit it. Round state lives in Model.CurrentEliminateData and
 * Model.Role, and Model.SaveData is called after committed changes. Timed steps run through
 * TaskQueueManager, with UIBlockRaycastShow raised while the longer sequences play and lowered in
 * their final callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.SharpPuzzle;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Eliminate
{
    /// <summary>
    /// 消除
    /// </summary>
    public class EliminateMain2UIView : EliminateBaseUIView
    {
        /// <summary>
        /// 暂停
        /// </summary>
        [AutoUIInject("Pause")]
        public EventTriggerListener Pause;

        /// <summary>
        /// 刷新碎片
        /// </summary>
        [AutoUIInject("RefreshParts")]
        public EventTriggerListener RefreshParts;

        /// <summary>
        /// Initialised and refreshed once in InitAfterShow, with its animation suppressed on that
        /// first refresh.
        /// </summary>
        [AutoUIInject("RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;

        /// <summary>
        /// 方块碎片拖拽添加
        /// </summary>
        [AutoUIInject("EliminatePanel/EliminateCellPanel")]
        public EliminateDrop2ElementView EliminateDrop2View;

        /// <summary>
        /// Init is called on every Refresh. After each clearing placement, Refresh is called with
        /// the gold total from before that placement.
        /// </summary>
        [AutoUIInject("GrowUpPanel")]
        public EliminateGrowUp2ElementView EliminateGrowUpView;

        /// <summary>
        /// Shows the pass condition, the score slider and the colour counts. The bonus gold effects
        /// start from its transform, and its sibling index decides where GoldEffectParent2 is
        /// placed.
        /// </summary>
        [AutoUIInject("PassCondition")]
        public EliminatePassConditionElementView EliminatePassConditionView;

        /// <summary>
        /// Slot rects indexed in parallel with EliminatePartViews and with
        /// Model.CurrentEliminateData.EliminatePartDatas and PartsIsUsed. OnPointerDown hit-tests
        /// the pointer against each of them.
        /// </summary>
        [AutoUIInject("EliminatePanel/EliminateFactoryPanel/Factory?", 0, 3)]
        public RectTransform[] EliminatePartRectTransformss;

        /// <summary>
        /// The EliminateCellState of each view records what its slot holds: Null means taken or
        /// empty, Sure means it can be placed and dragged, and Ready means it is shown but cannot
        /// fit anywhere.
        /// </summary>
        [AutoUIInject("EliminatePanel/EliminateFactoryPanel/Factory?/Stand/EliminatePartElementView", 0, 3)]
        public EliminatePartElementView[] EliminatePartViews;

        [AutoUIInject("EliminatePanel/EliminateFactoryPanel/Factory?/BG", 0, 3)]
        public EventTriggerListener[] EliminatePartViewClicks;

        /// <summary>
        /// Floating copy of the dragged piece. SetSelected re-initialises it from the selected
        /// slot's data on every call.
        /// </summary>
        [AutoUIInject("SelectedEliminatePart/Stand/EliminatePartElementView")]
        public EliminatePartElementView SelectedEliminatePartView;

        /// <summary>
        /// OnDrag aims at the grid using this point's position, not the pointer's, so the cell
        /// chosen is the one under the raised piece.
        /// </summary>
        [AutoUIInject("SelectedEliminatePart/Stand/EliminatePartElementView/CheckPoint")]
        public Transform CheckPoint;

        /// <summary>
        /// Raised above the pointer by SetSelected so the piece is drawn above the finger.
        /// </summary>
        [AutoUIInject("SelectedEliminatePart/Stand")]
        public RectTransform SelectedEliminatePartStand;

        /// <summary>
        /// Root of the floating piece. It follows the pointer, and it is hidden on release and on
        /// Refresh.
        /// </summary>
        [AutoUIInject("SelectedEliminatePart")]
        public RectTransform SelectedEliminatePart;

        [AutoUIInject("Integral")]
        public Text Integral;

        [AutoUIInject("HighestIntegral")]
        public Text HighestIntegral;

        [AutoUIInject("Gold/Value")]
        public Text Gold;

        /// <summary>
        /// Played each time a bonus gold effect lands in BonusTime.
        /// </summary>
        [AutoUIInject("Gold/Icon")]
        public Tween GoldIcon;

        /// <summary>
        /// Only its sibling index is read, to place GoldEffectParent2 at the same depth when the
        /// bonus starts.
        /// </summary>
        [AutoUIInject("GoldEffectParent")]
        public Transform GoldEffectParent;

        /// <summary>
        /// Parent of the bonus gold effects. It first takes GoldEffectParent's sibling index and is
        /// later moved to just after the pass condition view, so the effects draw on top of that
        /// view.
        /// </summary>
        [AutoUIInject("GoldEffectParent2")]
        public Transform GoldEffectParent2;

        [AutoUIInject("RefreshParts/Value")]
        public Text RemainRefreshPartsTimes;

        /// <summary>
        /// Receives a reference to this view in InitAfterShow.
        /// </summary>
        [AutoUIInject(true)]
        public EliminateTouch2 EliminateTouch2;

        /// <summary>
        /// 新人引导
        /// </summary>
        [AutoUIInject("BeginnerGuid/?", 0, 4)]
        public GameObject[] BeginnerGuids;

        /// <summary>
        /// Children of guide step 2. TouchBeginnerGuid shows only the one whose array index equals
        /// its hint argument.
        /// </summary>
        [AutoUIInject("BeginnerGuid/2/Hint?", 1, 2)]
        public GameObject[] BeginnerGuid3Hints;

        [AutoUIInject("BeginnerGuid/2/Click")]
        public EventTriggerListener BeginnerGuid3Click;

        /// <summary>
        /// Children of guide step 3. Only the one whose array index equals BeginnerGuid4ClickTimes
        /// is shown.
        /// </summary>
        [AutoUIInject("BeginnerGuid/3/Hint?", 1, 3)]
        public GameObject[] BeginnerGuid4Hints;

        [AutoUIInject("BeginnerGuid/3/Click")]
        public EventTriggerListener BeginnerGuid4Click;

        /// <summary>
        /// Read here only to choose the visible BeginnerGuid4Hints entry; no method in this class
        /// changes it.
        /// </summary>
        public int BeginnerGuid4ClickTimes = 0;

        /// <summary>
        /// -1 means no piece is held. OnPointerDown sets it, and the end of every drag sets it back
        /// to -1.
        /// </summary>
        private int _selectedPartsIndex = -1;

        /// <summary>
        /// 当前选中的碎片数据
        /// </summary>
        private EliminatePartData _selectedeliminatePartData => Model.CurrentEliminateData.EliminatePartDatas.IsInOfRange(_selectedPartsIndex)?Model.CurrentEliminateData.EliminatePartDatas[_selectedPartsIndex]:null;

        /// <summary>
        /// Grid cells the held piece would fill at the current aim. Null means the drop is not
        /// allowed, and OnPointerUp commits only when this is non-null.
        /// </summary>
        private List<EliminateCellData> _matchEliminateCellDatas;

        /// <summary>
        /// Cells currently painted as the Ready preview. They are kept so the next OnDrag can paint
        /// them back to Null before drawing a new preview.
        /// </summary>
        private List<EliminateCellData> _lastMatchEliminateCellDatas;

        /// <summary>
        /// Grid cell last aimed at. OnDrag returns early while the aim stays in that cell, so the
        /// match is not recomputed every frame.
        /// </summary>
        private EliminateCellData _lastEliminateCellData;

        #region 界面开关

        /// <summary>
        /// Wires the touch handler and the red packet button. It then starts a fresh round when the
        /// saved round had already completed its target, or otherwise resumes the saved round.
        /// Finally it shows the guide step that matches the role's flags and, unless canMaskWord is
        /// set, reshows a ready banner ad or loads one.
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            EliminateTouch2.EliminateMain2UIView = this;
            RedPacketButtonView.Init();
            RedPacketButtonView.Refresh(new RedPacketButtonParameter { IsCanPlayRedPacketAnimation = false, IsRefreshButton = true});
            if(Model.CurrentEliminateData.IsCompleteTarget)
            {
                Restart();
            }
            else
            {
                Refresh();
            }
            TouchBeginnerGuid();
            if(!IdiomSDKManager.canMaskWord)
            {
                LogManager.LogWarning("Banner 可以显示");
                if(IdiomSDKManager.readyBannerAd())
                {
                    IdiomSDKManager.reshowBannerAd();
                }
                else
                {
                    IdiomSDKManager.loadBannerAd();
                }
            }
        }

        /// <summary>
        /// Hides the banner that InitAfterShow may have shown or loaded.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            IdiomSDKManager.hideBannerAd();

        }

        #endregion

        #region Event

        /// <summary>
        /// Clears the model's round data and then redraws everything from it.
        /// </summary>
        public void Restart()
        {
            Model.Reset();
            Refresh();
        }

        /// <summary>
        /// Continue callback handed to the EliminateThenPlay screen by GameOver. Raising
        /// ResurgenceTimes moves it towards the configured limit at which GameOver stops offering a
        /// continue. The pieces are replaced and redrawn while the grid is kept.
        /// </summary>
        public void ThenPlay()
        {
            Model.CurrentEliminateData.ResurgenceTimes++;
            Model.SaveData();
            Model.CurrentEliminateData.ResetPartsDatas(true, true);
            GenerateParts();
        }

        /// <summary>
        /// 刷新一局游戏
        /// </summary>
        public void Refresh()
        {
            // Uses IsPassLevel before the next line clears it, so the display reflects the
            // previous round's result.
            EliminatePassConditionView.SetPassCondition(Model.CurrentEliminateData.IsPassLevel);
            Model.CurrentEliminateData.IsCompleteTarget = false;
            Model.CurrentEliminateData.IsPassLevel = false;
            EliminateDrop2View.Refresh(this);
            EliminateGrowUpView.Init(this);
            // GenerateParts is false when no slot view's Init returned true; the new round then
            // ends at once as a failure.
            if(!GenerateParts())
            {
                GameOver(false);
            }
            SetRemainRefreshPartsTimes();
            SelectedEliminatePart.gameObject.SetActiveSilent(false);
            // Passing false sets the texts directly, so the zero old values are not used.
            SetIntegral(0, 0, false, 0.5f);
            EliminatePassConditionView.RefreshColorArray(false);
            SetGold(Model.Role.Gold, 0, false);
            Model.SaveData();
        }

        /// <summary>
        /// 生成碎片
        /// </summary>
        public bool GenerateParts()
        {
            bool result = false;
            for(int i=0;i<EliminatePartViews.Length;i++)
            {
                if(EliminatePartViews[i].Init(Model.CurrentEliminateData.EliminatePartDatas[i], Model.CurrentEliminateData.PartsIsUsed[i]))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 开始选中碎片
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // A new selection is attempted only when no piece is already held.
            if(_selectedeliminatePartData==null)
            {
                for(int i=0;i<EliminatePartViews.Length;i++)
                {
                    // Only Sure slots, which RefreshUnusedEliminatePartState judged placeable, can
                    // be picked up.
                    if(EliminatePartViews[i].EliminateCellState==EliminateCellElementView.EliminateCellState.Sure)
                    {
                        //碎片UI坐标
                        var point = GetPoint(eventData.position, EliminatePartRectTransformss[i]);
                        float width = EliminatePartRectTransformss[i].sizeDelta.x;
                        // Square hit box centred on the slot's pivot, using the width for both
                        // axes. For example, a width of 200 accepts local points within ±100 on x
                        // and y.
                        if(point.x>-width*0.5f && point.x<width*0.5f && point.y>-width*0.5f && point.y<width*0.5f)
                        {
                            //选中碎片下标
                            _selectedPartsIndex = i;
                            // Guide lock: before the first single-line clear only slot 0 may be
                            // picked, and after it, until the multi-line step is done, only slot
                            // 1. A rejected slot sets -1, and the break stops other slots from
                            // being tried.
                            if(!Model.Role.BeginnerGuidFirstEliminateOneLine)
                            {
                                if(_selectedPartsIndex!=0)
                                {
                                    _selectedPartsIndex=-1;
                                }
                            }
                            else if(!Model.Role.BeginnerGuidFirstEliminateMuiltLine && _selectedPartsIndex!=1)
                            {
                                _selectedPartsIndex=-1;
                            }
                            break;
                        }
                    }
                }
            }
            // Catches every case where nothing was selected: no hit, a guide rejection, or no Sure
            // slot.
            if(_selectedeliminatePartData==null)
            {
                return;
            }
            // The slot hides its piece while the floating copy follows the pointer.
            ManagerMediator.AudioManager.PlayAudio(AudioId.DownPart);
            //隐藏碎片UI
            EliminatePartViews[_selectedPartsIndex].SetState(EliminateCellElementView.EliminateCellState.Null);
            //移动选中碎片UI
            SetSelected(eventData.position);
        }

        /// <summary>
        /// 停止拖拽
        /// </summary>
        public void OnPointerUp()
        {
            if(_selectedeliminatePartData==null)
            {
                return;
            }
            //隐藏选中碎片
            SelectedEliminatePart.gameObject.SetActiveSilent(false);
            // No valid target: the piece returns to its slot as Sure, the selection clears and
            // nothing is saved.
            if(_matchEliminateCellDatas==null)
            {
                EliminatePartViews[_selectedPartsIndex].SetState(EliminateCellElementView.EliminateCellState.Sure);
                _selectedPartsIndex = -1;
                //不可完成本次拖拽
                
                return;
            }
            ManagerMediator.AudioManager.PlayAudio(AudioId.TakeUpPart);
            EliminatePartViews[_selectedPartsIndex].SetState(EliminateCellElementView.EliminateCellState.Null);
            // Marks the slot as used so that a reload restores it as empty.
            Model.CurrentEliminateData.PartsIsUsed[_selectedPartsIndex] = true;
            // Paints the matched cells Sure with the piece's data, which places it on the grid.
            EliminateDrop2View.SetEliminateCellElementViews(_matchEliminateCellDatas, _selectedeliminatePartData, EliminateCellElementView.EliminateCellState.Sure);
            _lastMatchEliminateCellDatas = null;
            _lastEliminateCellData = null;
            _selectedPartsIndex = -1;
            // Null when nothing clears. Otherwise it is an array of groups of lines: groups 1–4
            // are counted just below, and all groups are animated by EliminateCells.
            var eliminateCells = Model.GetSureEliminateCellDatas(_matchEliminateCellDatas);
            _matchEliminateCellDatas = null;
            var isEliminate = eliminateCells!=null;
            int oldIntegral = Model.CurrentEliminateData.Integral;
            // Snapshots taken before the model changes, so the score, record and gold tweens run
            // from the old values.
            int oldHighestIntegral = Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral);
            int oldGold = Model.Role.Gold;
            int eliminateCount = 0;
            // Cloned because AddColorCount changes ColorCounts, while EliminateCells still needs
            // the counts from before the clear.
            int [] oldColors = (int[])Model.CurrentEliminateData.ColorCounts.Clone();
            if(isEliminate)
            {
                // Line count is the larger of groups 1 and 2 plus the larger of groups 3 and 4.
                // For example, groups holding 2, 0, 1 and 1 lines give 2 + 1 = 3, which plays the
                // Great effect.
                int maxHorizon = Math.Max(eliminateCells[1].Count, eliminateCells[2].Count);
                int maxVertical = Math.Max(eliminateCells[3].Count, eliminateCells[4].Count);
                eliminateCount = maxHorizon+maxVertical;
                Model.AddColorCount(eliminateCells);
                // Runs before AddIntegral, and takes the per-cell points from the line count, not
                // from the score.
                EliminateCells(eliminateCells, eliminateCount, oldColors);
                Model.AddIntegral(maxHorizon, maxVertical);
                EliminateGrowUpView.Refresh(oldGold);
                PlayEliminateEffeft(eliminateCount);
                // The first clearing placement completes the single-line guide step and the next
                // completes the multi-line step. Each then calls TouchBeginnerGuid to show the
                // following step.
                if(!Model.Role.BeginnerGuidFirstEliminateOneLine)
                {
                    Model.Role.BeginnerGuidFirstEliminateOneLine = true;
                    TouchBeginnerGuid();
                }
                else if(!Model.Role.BeginnerGuidFirstEliminateMuiltLine)
                {
                    Model.Role.BeginnerGuidFirstEliminateMuiltLine = true;
                    TouchBeginnerGuid();
                }
                SetIntegral(oldIntegral, oldHighestIntegral, true, 0.5f);
                EliminatePassConditionView.RefreshColorArray(true);
                Model.CurrentEliminateData.EliminateLineCount += eliminateCount;
            }
            
            // The level is passed and the gold hint guide is done, so the bonus sequence starts
            // and the method returns early, skipping the piece refresh and game-over check below.
            if(Model.CheckIsPassLevel() && Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
            {
                oldIntegral = Model.CurrentEliminateData.Integral;
                oldHighestIntegral = Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral);
                int actorLevel = Model.CurrentEliminateData.GrowUpActorLevel;
                // Recomputes the actor level as it was before this placement. For example,
                // GrowUpLevel 8, 3 lines and 3 per level give (8 − 3 − 1) / 3 + 1 = 2.
                if(eliminateCount > 0)
                {
                    actorLevel = (Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel - eliminateCount - 1) / (ManagerMediator.ConfigManager.GameConstantsConfig.ActorEveryLevelChiJiCount) + 1;
                }
                int chiJiCount = Math.Min(Model.CurrentEliminateData.GrowUpActorLevel, 3) - actorLevel;
                // Continuing the example, GrowUpActorLevel 3 gives chiJiCount 1 and 1 × 2 + 0.3 ×
                // 2 = 2.6 s. BonusTime uses this as a floor for its final delay, and it is 0 when
                // nothing cleared.
                float chiJiTime = eliminateCount > 0 ? chiJiCount * 2f + 0.3f * (eliminateCount - 1) : 0f;
                Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
                var remainEliminateCells = Model.GetRemainEliminateCellDatas();
                var bonusGolds = Model.GetBonusGoldIndexs(remainEliminateCells);
                oldGold = Model.Role.Gold;
                // The model gets one gold per bonus cell at once, while the on-screen counter
                // rises one by one as each effect lands in BonusTime.
                Model.Role.Gold += bonusGolds.Count;
                var bonusGoldEffectDic = new Dictionary<int, UIDynamicEffectController>();
                GoldEffectParent2.SetSiblingIndex(GoldEffectParent.GetSiblingIndex());
                // Each AddTaskQueue step pairs an action with a time. The first step has no action
                // and only spaces the sequence, taking 1 when a clear is animating and 0
                // otherwise.
                ManagerMediator.TaskQueueManager.Create(ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString())
                    .AddTaskQueue(null,isEliminate?1:0)
                    .AddTaskQueue(()=>{
                        EliminatePassConditionView.PlayPassCondition(false, false);
                    }, 0.3f)
                    .AddTaskQueue(()=>{
                        ManagerMediator.AudioManager.PlayAudio(AudioId.BonusTime);
                    }, 0.3f)
                    .AddTaskQueue(()=>{
                    }, 0.5f)
                    .AddTaskQueue(()=>{
                        EliminatePassConditionView.PlayPassCondition(true, false);
                        int index = 0;
                        // Spreads the gold effects over at most five ticks 0.1 s apart. For
                        // example, 12 golds give 3 per tick, so four ticks use them all and the
                        // index guard leaves the fifth tick empty.
                        int everyCount = Mathf.CeilToInt(bonusGolds.Count / 5f);
                        ManagerMediator.TaskQueueManager.LoopAction(() =>
                        {
                            for(int i=0;i<everyCount;i++)
                            {
                                if(index<bonusGolds.Count)
                                {
                                    //播放音效
                                    ManagerMediator.AudioManager.PlayAudio(AudioId.GetGold);
                                    //生成金币特效
                                    var uiDynamicEffectController = ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.BonusGoldEffect, GoldEffectParent2).Play(null, null, EliminatePassConditionView.Transform, EliminateDrop2View.Cells[bonusGolds[index]].Background.transform);
                                    // Keyed by cell index so BonusTime can send this effect to the
                                    // gold icon when that cell clears. Dictionary.Add throws on a
                                    // repeated key, so the bonus indices must be distinct.
                                    bonusGoldEffectDic.Add(bonusGolds[index], (UIDynamicEffectController)uiDynamicEffectController);
                                    index++;
                                }
                            }
                        }, () =>
                        {
                            return 0.1f;
                        }, true, ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString(), 5);
                    }, bonusGolds.Count > 0 ? 1.5f : 0.5f)
                    .AddTaskQueue(()=>{
                        // Puts the effects just after the pass condition view so they draw over it
                        // during the bonus.
                        GoldEffectParent2.SetSiblingIndex(EliminatePassConditionView.Transform.GetSiblingIndex() + 1);
                        // GameOver(true) runs and input is unblocked only once the bonus has
                        // finished.
                        BonusTime(oldGold, oldIntegral, oldHighestIntegral, remainEliminateCells, bonusGoldEffectDic, () => {
                            GameOver(true);
                            Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                        }, chiJiTime);
                    }, 1f)
                    .Start();
                // Saves immediately, before any queued step has played.
                Model.SaveData();
                return;
            }
            
            bool isGameOver = false;
            // When every slot is used, a new set is dealt and the round ends if none of it fits.
            // When some pieces remain, they are re-evaluated and the round ends if none of them
            // can be placed.
            if(!IsExistUnusedEliminatePart())
            {
                Model.CurrentEliminateData.ResetPartsDatas(true, false);
                if (!GenerateParts())
                {
                    isGameOver = true;
                }
            }
            else if(!RefreshUnusedEliminatePartState())
            {
                isGameOver = true;
            }
            
            if(isGameOver)
            {
                Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
                // Delays the result so the clear animation can finish: 1 s plus 0.3 s per line, so
                // 2 lines wait 1.6 s, and there is no wait when nothing cleared.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    if (isGameOver) GameOver(false);
                    Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                }, isEliminate ? 1f + 0.3f * eliminateCount : 0f);
            }
            Model.SaveData();
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            // With no held piece, the match is cleared so a later release commits nothing.
            if (_selectedeliminatePartData==null)
            {
                _matchEliminateCellDatas = null;
                return;
            }
            //移动选中碎片UI
            SetSelected(eventData.position);
            // The check point's world position is projected to the screen with the UI camera and
            // then into grid-local space.
            var checkPoint = Singleton<UIModel>.Instance.UI2DCamera.WorldToScreenPoint(CheckPoint.position);
            var point = GetPoint(checkPoint, EliminateDrop2View.RectTransform);
            float width = EliminateDrop2View.RectTransform.sizeDelta.x;
            // In grid-local space, a point is inside when x is between 0 and the width and y is
            // between −width and 0, which is a square hanging down from the grid's pivot. Outside
            // it, the preview and the match are cleared.
            if(point.x<0f||point.x>width||point.y<-width||point.y>0f)
            {
                // Until the multi-line guide step is done, leaving the grid only forgets the last
                // preview without painting it back to Null, so the guide's highlight stays
                // visible.
                if(!Model.Role.BeginnerGuidFirstEliminateMuiltLine || !Model.Role.BeginnerGuidFirstEliminateMuiltLine)
                {
                    _lastMatchEliminateCellDatas = null;
                    _lastEliminateCellData = null;
                    return;
                }
                if(_lastMatchEliminateCellDatas!=null)
                {
                    //隐藏提示方块碎片
                    EliminateDrop2View.SetEliminateCellElementViews(_lastMatchEliminateCellDatas, null, EliminateCellElementView.EliminateCellState.Null);
                    _lastMatchEliminateCellDatas = null;
                    _lastEliminateCellData = null;
                }
                _matchEliminateCellDatas = null;
                return;
            }
            // Cell pitch is side plus interval. For example, side 80 and interval 4 give 84, so
            // the point (170, −90) truncates to (2, −1) and maps to cell x = 2, y = 1.
            var cellLength = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            int x=Mathf.Abs((int)(point.x / cellLength)), y = Mathf.Abs((int)(point.y / cellLength));
            // Same cell as the last call, so there is nothing to recompute.
            if(_lastEliminateCellData!=null&&_lastEliminateCellData.X==x && _lastEliminateCellData.Y==y)
            {
                return;
            }
            // Guide locks: the first step accepts only cell (6, 5) and the second only (5, 4),
            // matching the previews drawn by TouchBeginnerGuid. Any other cell returns without
            // touching the preview.
            if (!Model.Role.BeginnerGuidFirstEliminateOneLine)
            {
                if(x!=6||y!=5)
                {
                    return;
                }
            }
            else if (!Model.Role.BeginnerGuidFirstEliminateMuiltLine)
            {
                if(x!=5||y!=4)
                {
                    return;
                }
            }
            //拖拽的碎片方块数据
            _lastEliminateCellData = Model.GetEliminateCellData(x, y);
            if(_lastEliminateCellData==null)
            {
                LogManager.LogWarning("eliminateCellData == null");
                return;
            }
            //检测可否填充
            _matchEliminateCellDatas = Model.GetMatchEliminateCellDatas(_lastEliminateCellData, _selectedeliminatePartData);
            // Clears the old preview before a new one is drawn, or when the new aim does not fit.
            if(_lastMatchEliminateCellDatas!=null)
            {
                //隐藏提示方块碎片
                EliminateDrop2View.SetEliminateCellElementViews(_lastMatchEliminateCellDatas, null, EliminateCellElementView.EliminateCellState.Null);
                _lastMatchEliminateCellDatas = null;
            }
            if (_matchEliminateCellDatas==null)
            {
                return;
            }
            // Remembered so the next move or release can clear or commit this preview.
            _lastMatchEliminateCellDatas = _matchEliminateCellDatas;
            //显示提示方块碎片
            EliminateDrop2View.SetEliminateCellElementViews(_matchEliminateCellDatas, _selectedeliminatePartData, EliminateCellElementView.EliminateCellState.Ready);
        }

        /// <summary>
        /// 获取坐标系的坐标
        /// </summary>
        /// <param name="position"></param>
        /// <param name="rectTransform"></param>
        /// <returns></returns>
        public Vector2 GetPoint(Vector2 position, RectTransform rectTransform)
        {
            // Converts a screen point into the rect's local space through the UI camera. The
            // result is measured from the rect's pivot.
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, position, Singleton<UIModel>.Instance.UI2DCamera, out localPosition);
            return localPosition;
        }

        /// <summary>
        /// 设置拖拽碎片位置
        /// </summary>
        /// <param name="scenePosition"></param>
        public void SetSelected(Vector2 scenePosition)
        {
            // Does nothing while no piece is held.
            if(_selectedeliminatePartData==null)
            {
                return;
            }
            SelectedEliminatePart.gameObject.SetActiveSilent(true);
            SelectedEliminatePartView.Init(Model.CurrentEliminateData.EliminatePartDatas[_selectedPartsIndex], false, true);
            // Positions the floating piece in this view's own rect space, under the pointer.
            var localPosition = GetPoint(scenePosition, RectTransform);
            SelectedEliminatePart.anchoredPosition = localPosition;

            // Raises the stand by one cell pitch, plus half a pitch per extra row of the piece,
            // plus 50. For example, a pitch of 84 and a piece spanning two extra rows give 84 + 84
            // + 50 = 218.
            int heightCount = _selectedeliminatePartData.YMaxCoordinate - _selectedeliminatePartData.YMinCoordinate;
            var cellLength = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            float height = cellLength+ cellLength * 0.5f * heightCount + 50;
            SelectedEliminatePartStand.anchoredPosition = new Vector2(0f, height);
        }

        /// <summary>
        /// 存在未使用的碎片
        /// </summary>
        /// <returns></returns>
        public bool IsExistUnusedEliminatePart()
        {
            // Any state other than Null counts, so a Ready piece that cannot fit still means the
            // slots are not all used.
            for(int i=0;i<EliminatePartViews.Length;i++)
            {
                if(EliminatePartViews[i].EliminateCellState != EliminateCellElementView.EliminateCellState.Null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 更新为未使用的碎片状态
        /// </summary>
        /// <returns>当前是否还有可使用的方块碎片</returns>
        public bool RefreshUnusedEliminatePartState()
        {
            bool result = false;
            for(int i=0;i<EliminatePartViews.Length;i++)
            {
                //碎片是未使用状态
                if(EliminatePartViews[i].EliminateCellState != EliminateCellElementView.EliminateCellState.Null)
                {
                    var isCanPutInBlock = Model.CurrentEliminateData.EliminatePartDatas[i].IsCanPutInBlock();
                    var state = isCanPutInBlock ? EliminateCellElementView.EliminateCellState.Sure : EliminateCellElementView.EliminateCellState.Ready;
                    EliminatePartViews[i].SetState(state);
                    if(isCanPutInBlock)
                    {
                        result = true;
                    }
                }
            }
            //可以放置
            return result;
        }

        /// <summary>
        /// 消除方块
        /// </summary>
        /// <param name="eliminateCells"></param>
        /// <param name="eliminateTotalLineCount"></param>
        /// <param name="oldColors"></param>
        public void EliminateCells(List<List<EliminateCellData>>[] eliminateCells, int eliminateTotalLineCount, int[] oldColors)
        {
            // Updates the model's cell data before animating the view.
            Model.EliminateCellDatas(eliminateCells);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Eliminate);
            // Points per cell depend on the total line count and are passed to every view call
            // below.
            int integral = Model.GetIntegralEveryCell(eliminateTotalLineCount);
            // Each line in group 0 is cleared in a single call.
            for(int i=0;i<eliminateCells[0].Count;i++)
            {
                EliminateDrop2View.EliminateCells(eliminateCells[0][i], integral, oldColors);
            }

            string tweenGroupId = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
            int index = 0;
            // Lines in groups 1 onward clear cell by cell: on tick k, cell k of every line in a
            // group clears together, 0.05 s apart, for up to CellMaxCount ticks. Lines shorter
            // than k are skipped.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                for(int i=1;i<eliminateCells.Length;i++)
                {
                    var list = new List<EliminateCellData>();
                    for(int j=0;j<eliminateCells[i].Count;j++)
                    {
                        if(index<eliminateCells[i][j].Count)
                        {
                            list.Add(eliminateCells[i][j][index]);
                        }
                    }
                    EliminateDrop2View.EliminateCells(list, integral, oldColors);
                }
                index ++;
            }, () =>
            {
                return 0.05f;
            }, true, tweenGroupId, ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount);
        }

        /// <summary>
        /// 游戏Over
        /// </summary>
        /// <param name="isCompleteTarget">通关</param>
        public void GameOver(bool isCompleteTarget)
        {
            // Counts as passed when any line was cleared during the round. The value is read here,
            // before showAction changes the model.
            bool isPassLevel = Model.CurrentEliminateData.EliminateLineCount>0;
            // Stores the result and, on failure, zeroes the line count and resets the grid. It
            // then advances the level, saves, plays the success or failure sound, and opens the
            // settlement screen with the score, grow level, record flag and success flag.
            Action showAction = ()=>{
                Model.CurrentEliminateData.IsCompleteTarget = isCompleteTarget;
                Model.CurrentEliminateData.IsPassLevel = true;
                if(!isCompleteTarget)
                {
                    Model.CurrentEliminateData.EliminateLineCount = 0;
                    Model.CurrentEliminateData.ResetCellDatas();
                }
                Model.NextLevel(isCompleteTarget, isPassLevel);
                Model.SaveData();
                ManagerMediator.AudioManager.PlayAudio(isCompleteTarget | isPassLevel ? AudioId.SettlementSuccess : AudioId.SettlementFailed);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.EliminateSettlement,
                    ShowParams = new object[] { Model.CurrentEliminateData.Integral, Model.CurrentEliminateData.GrowUpLevel, Model.IsBrokenRecord(), isCompleteTarget | isPassLevel}
                });
            };
            // Settles at once when the target is complete or the continues are used up. Otherwise
            // the continue screen receives ThenPlay as its first action and showAction as its
            // second.
            if (isCompleteTarget || Model.CurrentEliminateData.ResurgenceTimes>=ManagerMediator.ConfigManager.GameConstantsConfig.ResurgenceTimes)
            {
                showAction();
                return;
            }
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.EliminateThenPlay,
                ShowParams = new object[] { new Action(() =>
                {
                    ThenPlay();
                }), showAction}
            });
        }

        /// <summary>
        /// 设置积分
        /// </summary>
        public void SetIntegral(int oldIntegral, int oldHighestIntegral, bool isPlayTween, float time = 0.5f)
        {
            // The level's table row supplies the target score for the slider; without it, nothing
            // is updated.
            var tableRow = ManagerMediator.DataManager.GetTableData<TableTemplateEliminateLevel>(Model.DataLevel);
            if (tableRow == null)
            {
                return;
            }
            if (isPlayTween)
            {
                // Both texts count from the old values to the current ones over the given time,
                // and the slider follows the score.
                TweenBase.DoValueActing((value) => {
                    LanguageManager.SetText(Integral, ((int)value).ToString());
                    EliminatePassConditionView.SetIntergralTextSlider((int)value, tableRow.Integral);
                }, oldIntegral, Model.CurrentEliminateData.Integral, time);
                TweenBase.DoValueActing((value) => {
                    LanguageManager.SetText(HighestIntegral, ((int)value).ToString());
                }, oldHighestIntegral, Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral), time);
                return;
            }
            else
            {
                LanguageManager.SetText(Integral, Model.CurrentEliminateData.Integral.ToString());
                EliminatePassConditionView.SetIntergralTextSlider(Model.CurrentEliminateData.Integral, tableRow.Integral);
            }
            // The record is shown as the larger of the current score and Role.HighestIntegral, so
            // it rises live during the round.
            LanguageManager.SetText(HighestIntegral, Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral).ToString());
        }

        /// <summary>
        /// 设置金币
        /// </summary>
        public void SetGold(int oldGold, int addGold, bool isPlayTween)
        {
            // Shows oldGold + addGold, either tweened over 0.5 s or set directly; the model is not
            // changed.
            if (isPlayTween)
            {
                TweenBase.DoValueActing((value) => {
                    LanguageManager.SetText(Gold, ((int)value).ToString());
                }, oldGold, oldGold + addGold, 0.5f);
            }
            else
            {
                LanguageManager.SetText(Gold, (oldGold + addGold).ToString());
            }
        }

        /// <summary>
        /// 设置剩余刷新碎片次数
        /// </summary>
        public void SetRemainRefreshPartsTimes()
        {
            LanguageManager.SetText(RemainRefreshPartsTimes, Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes.ToString());
        }

        #endregion

        #region 刷新碎片

        /// <summary>
        /// 是否可发起刷新方块碎片
        /// </summary>
        public void RefreshPartsEvent()
        {
            // Locked until the gold hint guide step is done.
            if (!Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
            {
                return;
            }
            if (Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes <= 0)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.RefreshTimesNotEnough));
                return;
            }
            if(Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes > 0)
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.EliminateHint,
                    ShowParams = new object[] {
                        new OpenMessageBoxCommand.CommandParam(){
                            ContentString1 = ManagerMediator.TextDict.GetString(TextDictType.RemainRefreshTimes, Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes), 
                            ConfirmAction = () =>{
                                // Confirming spends one refresh from the round and one from the
                                // role's stock if any remain. It then redraws the count, deals and
                                // draws new pieces, and saves.
                                Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes--;
                                if(Model.Role.RefreshPartsTimes>0)
                                {
                                    Model.Role.RefreshPartsTimes--;
                                }
                                SetRemainRefreshPartsTimes();
                                Model.CurrentEliminateData.ResetPartsDatas(false, false);
                                GenerateParts();
                                Model.SaveData();
                            },
                        }
                    },
                });
            }
        }

        #endregion

        #region 其他

        /// <summary>
        /// 播放消除特效
        /// </summary>
        /// <param name="count"></param>
        public void PlayEliminateEffeft(int count)
        {
            // A single line plays no effect. Counts 2 to 6 step up through five sprite and sound
            // pairs, and higher counts reuse the one for 6.
            if (count <= 1)
            {
                return;
            }
            SpriteId spriteId;
            if(count == 2)
            {
                spriteId = SpriteId.Image_GuanQia_Good;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Good);
            }
            else if(count == 3)
            {
                spriteId = SpriteId.Image_GuanQia_Great;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Great);
            }
            else if(count == 4)
            {
                spriteId = SpriteId.Image_GuanQia_Excellent;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Excellent);
            }
            else if(count == 5)
            {
                spriteId = SpriteId.Image_GuanQia_Amazing;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Amazing);
            }
            else if(count == 6)
            {
                spriteId = SpriteId.Image_GuanQia_Unbelievable;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Unbelievable);
            }
            else
            {
                spriteId = SpriteId.Image_GuanQia_Unbelievable;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Unbelievable);
            }
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.EliminateEffect).Play((viewGameObject) =>
            {
                // The sprite is set on the Icon child once the effect view exists; a null view is
                // skipped.
                if(null == viewGameObject)
                {
                    return;
                }
                var image = viewGameObject.transform.Find("Icon").GetComponent<Image>();
                RSpriteLoader.SetSprite(image, spriteId);
            });
        }

        /// <summary>
        /// 触发新手引导
        /// </summary>
        /// <param name="hint">1：第3个引导提升界面加载；2：第4个引导提升界面加载</param>
        public void TouchBeginnerGuid(int hint = 0)
        {
            // Hides every step first, so at most one step is shown after each call.
            for(int i=0;i<BeginnerGuids.Length;i++)
            {
                BeginnerGuids[i].SetActiveSilent(false);
            }
            // The first-entry step stays up until its flag is set, with the hint picked by
            // BeginnerGuid4ClickTimes.
            BeginnerGuids[3].SetActiveSilent(!Model.Role.BeginnerGuidFirstEnterLevel);
            if(!Model.Role.BeginnerGuidFirstEnterLevel)
            {
                for(int i=0;i<BeginnerGuid4Hints.Length;i++)
                {
                    BeginnerGuid4Hints[i].SetActiveSilent(i==BeginnerGuid4ClickTimes);
                }
                return;
            }
            //是否加载过第2个引导提升界面
            if(Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
            {
                return;
            }
            if(!Model.Role.BeginnerGuidFirstEliminateOneLine)
            {
                // First step: previews slot 0's piece at cell (6, 5) in the Ready state, the only
                // cell OnDrag accepts during this step.
                EliminateDrop2View.SetEliminateCellElementViews(Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(6,5),Model.CurrentEliminateData.EliminatePartDatas[0]),Model.CurrentEliminateData.EliminatePartDatas[0], EliminateCellElementView.EliminateCellState.Ready);
                BeginnerGuids[0].SetActiveSilent(true);
                return;
            }
            if (!Model.Role.BeginnerGuidFirstEliminateMuiltLine)
            {
                // Second step: after a 1 s delay, previews slot 1's piece at cell (5, 4).
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    EliminateDrop2View.SetEliminateCellElementViews(Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(5,4),Model.CurrentEliminateData.EliminatePartDatas[1]),Model.CurrentEliminateData.EliminatePartDatas[1], EliminateCellElementView.EliminateCellState.Ready);
                    BeginnerGuids[1].SetActiveSilent(true);
                },1f);
                return;
            }
            //是否加载过第3个引导提升界面
            if (!Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
            {
                BeginnerGuids[2].SetActiveSilent(true);
                for(int i=0;i<BeginnerGuid3Hints.Length;i++)
                {
                    BeginnerGuid3Hints[i].SetActiveSilent(i==hint);
                }
                // Showing hint 1 completes the last step and saves it, which unlocks piece
                // refreshing and the bonus sequence.
                if(hint==1)
                {
                    Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint = true;
                    Model.SaveData();
                }
                
            }
        }

        #endregion

        #region Bonus

        /// <summary>
        /// Bonus 时间
        /// </summary>
        /// <param name="oldGold">金币</param>
        /// <param name="oldIntegral">积分</param>
        /// <param name="oldHighestIntegral">最高积分</param>
        /// <param name="eliminateCells">方块</param>
        /// <param name="bonusGoldEffectDic">方块对应特效</param>
        /// <param name="endAction">完成回调</param>
        public void BonusTime(int oldGold, int oldIntegral, int oldHighestIntegral, List<EliminateCellData> eliminateCells, Dictionary<int, UIDynamicEffectController> bonusGoldEffectDic, Action endAction, float chiJiTime)
        {
            // When no cells are passed in, the remaining cells are fetched from the model.
            if(eliminateCells==null)
            {
                eliminateCells = Model.GetRemainEliminateCellDatas();
            }
            // Each remaining cell is worth 5 points, and the score tween runs 0.05 s per cell. For
            // example, 20 cells take 1.0 s.
            float unitInterval = 0.05f, eliminateTime = unitInterval*eliminateCells.Count;
            Model.AddIntegral(5 * eliminateCells.Count);
            SetIntegral(oldIntegral, oldHighestIntegral, true, eliminateTime);
            string tweenGroupId = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
            int index = 0;
            // Runs count + 1 ticks 0.05 s apart. Each of the first count ticks clears one cell and
            // sends that cell's gold effect to the gold icon, and the last tick schedules
            // endAction.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                if (index < eliminateCells.Count)
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.DownPart);
                    //播放音效
                    ManagerMediator.AudioManager.PlayAudio(AudioId.GetGold);
                    //消除方块，播放特效
                    EliminateDrop2View.EliminateCell(eliminateCells[index], 5, null);
                    //消除金币特效
                    if(bonusGoldEffectDic != null && bonusGoldEffectDic.ContainsKey(eliminateCells[index].Index))
                    {
                        var uiDynamicEffectController = bonusGoldEffectDic[eliminateCells[index].Index];
                        //重置相关参数
                        var image = uiDynamicEffectController.View.transform.Find("Image").GetComponent<RectTransform>();
                        // Resets the pose and stops earlier tweens so the new flight starts
                        // cleanly, wherever the first animation left it.
                        image.anchoredPosition = Vector2.zero;
                        image.localScale = Vector3.one;
                        image.localEulerAngles = Vector2.zero;
                        //停止所有的动画
                        foreach (var item in image.GetComponents<Tween>())
                        {
                            item.KillActing();
                        }
                        uiDynamicEffectController.SetPlayParam(uiDynamicEffectController.View.transform, GoldIcon.transform);
                        var tween = uiDynamicEffectController.View.GetComponent<Tween>();
                        // With zero delay, the effect starts flying as soon as its cell clears.
                        tween.TweenData.DelayTime = 0f;
                        //销毁
                        tween.OnStop.AddListener(() =>
                        {
                            // oldGold is captured by every handler and incremented here, so each
                            // landing shows one more gold than the one before.
                            GoldIcon.PerformActing();
                            SetGold(oldGold, 1, false);
                            oldGold++;
                            UnityEngine.Object.DestroyImmediate(tween.gameObject);
                        });
                        tween.PerformActing();
                    }
                }
                if(index==eliminateCells.Count)
                {
                    // Waits max(1.2 s if there were cells, chiJiTime − eliminateTime). For
                    // example, chiJiTime 2.6 with 20 cells gives max(1.2, 1.6) = 1.6 s.
                    ManagerMediator.TaskQueueManager.DelayAction(() =>{
                        if(endAction!=null)
                        {
                            endAction();
                        }
                    }, Math.Max(eliminateCells.Count>0?1.2f:0f,chiJiTime - eliminateTime));
                }
                index++;
            }, () =>
            {
                return unitInterval;
            }, true, tweenGroupId, eliminateCells.Count+1);
        }

        #endregion
    }
}
