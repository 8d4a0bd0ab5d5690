/*
 * Drives the level pass-condition panel: an integral progress slider plus a row of counters. Slot
 * 0 counts grow-up levels and the later slots count per-color goals. Init and RefreshColorArray
 * look up the level row for the model's DataLevel and return early when it is missing. Each count
 * is the table target minus current progress from the shared EliminateModel singleton, shown as a
 * number while positive and as a done mark otherwise. SetPassCondition snaps the panel to one end
 * of its tweens, while PlayPassCondition animates between the ends and fades the title.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminatePassConditionElementView : UIElementView
    {
        [AutoUIInject("Click")] public SDK.UI.EventTriggerListener PassConditionClick;
        [AutoUIInject(isForceGetComponent:true)]public RectTransform PassConditionTween;
        [AutoUIInject("Title")]public CanvasGroup PassConditionTitle;
        [AutoUIInject("Title/Value")]public Text TitleValue;
        [AutoUIInject("Title/BonusTime")]public Image BonusTime;
        /// <summary>
        /// Slot 0 is the grow-up counter; slot i for i ≥ 1 shows color index i-1 of the level row's
        /// Colors and of the model's ColorCounts.
        /// </summary>
        [AutoUIInject("ColorArray/Cell?",0,7)]public Tween[] ColorArrays;
        [AutoUIInject("ColorArray/Cell?/Count",0,7)]public Text[] ColorArrayCounts;
        [AutoUIInject("ColorArray/Cell?/Done",0,7)]public GameObject[] ColorArrayDones;
        [AutoUIInject("IntergralTextSlider")]public UITextSlider IntergralTextSlider;
        [AutoUIInject("IntergralTextSlider/Done")]public GameObject IntergralTextSliderDone;
        
        public EliminatePassConditionElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }
        
        public void Init()
        {
            var tableRow = ManagerMediator.DataManager.GetTableData<TableTemplateEliminateLevel>(Singleton<EliminateModel>.Instance.DataLevel);
            if (tableRow == null)
            {
                return;
            }
            // The slider's maximum is the level row's integral target.
            SetIntergralTextSlider(Singleton<EliminateModel>.Instance.CurrentEliminateData.Integral,tableRow.Integral);
            // Passing false refreshes at once and includes the grow-up slot.
            RefreshColorArray(false);
            
        }

        public void SetIntergralTextSlider(int currentIntegral,int needIntegral)
        {
            IntergralTextSlider.SetValue(currentIntegral, needIntegral,0,true);
            // The done mark shows once the current integral reaches or passes the target, for
            // example 120 of 100.
            GameObjectHelper.SetActiveSilent(IntergralTextSliderDone,currentIntegral >= needIntegral);
        }
        /// <summary>
        /// 设置关卡条件表现
        /// </summary>
        /// <param name="isStart"></param>
        public void SetPassCondition(bool isStart)
        {
            // The click area is only enabled in the start layout.
            GameObjectHelper.SetActiveSilent(PassConditionClick.gameObject, isStart);
            // Uses each Scale or RectPosition tween's From value for the start layout and its To
            // value otherwise. The static pose then matches where the animated tweens begin or
            // end. Other tween types are ignored.
            var tweens = PassConditionTween.GetComponents<Tween>();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].ActingType == ActingType.Scale)//没有ecs 通过动画中的首末值
                {
                    PassConditionTween.localScale = isStart?tweens[i].TweenData.From:tweens[i].TweenData.To;
                }
                else  if (tweens[i].ActingType == ActingType.RectPosition)
                {
                    PassConditionTween.anchoredPosition = isStart?tweens[i].TweenData.From:tweens[i].TweenData.To;;
                }
            }
            // The title is fully visible at start and invisible otherwise. In both cases the value
            // text is shown and the bonus time image is hidden.
            PassConditionTitle.alpha = isStart?1:0;
            GameObjectHelper.SetActiveSilent(TitleValue.gameObject,true);
            GameObjectHelper.SetActiveSilent(BonusTime.gameObject,false);
        }

        public void PlayPassCondition(bool isBack,bool isFirst)
        {
            // The click area stays disabled while animating in either direction.
            GameObjectHelper.SetActiveSilent(PassConditionClick.gameObject, false);
            var tweens = PassConditionTween.GetComponents<Tween>();
            for (int i = 0; i < tweens.Length; i++)
            {
                // The first play is slower, with 0.8 s tweens and a 0.6 s title fade against 0.5 s
                // and 0.4 s. The new time is written into each tween's data and stays there.
                tweens[i].TweenData.Time = isFirst?0.8f:0.5f;
                // isBack runs the tweens forward and fades the title from 1 to 0; otherwise the
                // tweens run in reverse and the title fades from 0 to 1.
                if (isBack)
                {
                    tweens[i].PerformActing();
                }
                else
                {
                    tweens[i].PerformReverseActing();
                }
            }
           
            // The first play shows the value text, and later plays show the bonus time image
            // instead.
            GameObjectHelper.SetActiveSilent(TitleValue.gameObject,isFirst);
            GameObjectHelper.SetActiveSilent(BonusTime.gameObject,!isFirst);
            TweenBase.DoValueActing(value =>
            {
                PassConditionTitle.alpha = value;
            }, isBack ? 1 : 0, isBack ? 0 : 1, isFirst ? 0.6f : 0.4f);
        }

        public void RefreshColorArray(bool isDelay)
        {
            var tableRow = ManagerMediator.DataManager.GetTableData<TableTemplateEliminateLevel>(Singleton<EliminateModel>.Instance.DataLevel);
            if (tableRow == null)
            {
                return;
            }
            // Wrapped in an action so the same update can run now or after a delay. tableRow is
            // captured now, while model values are read when the action runs.
            Action action = () =>
            {
                for (int i = 0; i < ColorArrays.Length; i++)
                {
                    if (i == 0)//底部升级单元
                    {
                        // The grow-up slot is only updated on immediate refreshes, so a delayed
                        // refresh leaves slot 0 unchanged.
                        if (!isDelay)
                        {
                            GameObjectHelper.SetActiveSilent(ColorArrays[i].gameObject,tableRow.GrowUpLevel>0);
                            if (tableRow.GrowUpLevel > 0)
                            {
                                // Remaining grow-up levels: a target of 3 with 1 reached shows 2,
                                // and at 0 or below the done mark replaces the number.
                                var count = tableRow.GrowUpLevel - Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel;
                                GameObjectHelper.SetActiveSilent(ColorArrayCounts[i].gameObject, count>0);
                                GameObjectHelper.SetActiveSilent(ColorArrayDones[i], count<=0);
                                if (count > 0)
                                {
                                    ColorArrayCounts[i].text = count. ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        // A color whose target is 0 hides its whole slot.
                        GameObjectHelper.SetActiveSilent(ColorArrays[i].gameObject, tableRow.Colors[i - 1] > 0);
                        if (tableRow.Colors[i - 1] > 0)
                        {
                            // Remaining count for color i-1. For example, a target of 10 with 12
                            // collected gives -2, which shows the done mark.
                            var count = tableRow.Colors[i-1] - Singleton<EliminateModel>.Instance.CurrentEliminateData.ColorCounts[i - 1];
                            GameObjectHelper.SetActiveSilent(ColorArrayDones[i], count<=0);
                            GameObjectHelper.SetActiveSilent(ColorArrayCounts[i].gameObject,count>0);
                            if (count > 0)
                            {
                                ColorArrayCounts[i].text = Math.Max(0, count).ToString();
                            }
                        }
                    }
                }
            };
           
            // The delayed path waits 0.6 s through the task queue before updating the color slots.
            if (isDelay)
            {
                ManagerMediator.TaskQueueManager.DelayAction(()=>action?.Invoke(),0.6f);
            }
            else
            {
                action?.Invoke();
            }
            
        }
    }
}
