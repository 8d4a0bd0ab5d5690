/*
 * Drives the growth bar in the eliminate game: a slider with food cells, a food counter, a level
 * label, an actor icon and a BianShen overlay. Init must run first, because it stores the main
 * view and the GrowUpLevel baseline. Refresh later compares the model's GrowUpLevel against that
 * baseline. It replays each gained point as a queued step: gold and fly effects, a slider tween, a
 * gold payout and, when the bar fills, a reset and possibly the BianShen overlay. SetSlider,
 * SetActor and PlayBianShengTween are the building blocks those steps call.
 */
namespace com.bribevex.Context.Game.Eliminate
{
    using com.bribevex.Common;
    using com.bribevex.Context.UI;
    using com.bribevex.SDK;
    using com.bribevex.SDK.UI;
    using DG.Tweening;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 游戏成长条UI元素
    /// </summary>
    public class EliminateGrowUp2ElementView : UIElementView
    {
        /// <summary>
        /// 当前进度值
        /// </summary>
        [AutoUIInject("Food/Value")]
        public Text Food;

        /// <summary>
        /// 食物图标
        /// </summary>
        [AutoUIInject("Food/Icon")]
        public Transform FoodIcon;

        /// <summary>
        /// 进度条
        /// </summary>
        [AutoUIInject("Slider")]
        public Slider Slider;
        /// <summary>
        /// 变身演示
        /// </summary>
        [AutoUIInject("BianShenTween")]
        public GameObject BianShenTween;
        /// <summary>
        /// 变身提示
        /// </summary>
        [AutoUIInject("BianShenTween/Hint")]
        public Image BianShenTweenHint;
        /// <summary>
        /// 变身角色图片
        /// </summary>
        [AutoUIInject("BianShenTween/Frog")]
        public Image Frog;

        /// <summary>
        /// 等级值
        /// </summary>
        [AutoUIInject("Slider/Handle Slide Area/Handle/GrowUpActor/Level")]
        public Text Level;
        /// <summary>
        /// 角色图标
        /// </summary>
        [AutoUIInject("Slider/Handle Slide Area/Handle/GrowUpActor/Image")]
        public Image ActorIcon;
        /// <summary>
        /// 格子
        /// </summary>
        [AutoUIInject("Slider/GrowUpFoodViews/Cell?", 0, 5)]
        public GrowUpFoodElementView[] Cells;
        /// <summary>
        /// Main view that owns the gold icon, effect parent, pass-condition view and SetGold; it is
        /// null until Init runs.
        /// </summary>
        EliminateMain2UIView _view;
        /// <summary>
        /// GrowUpLevel already shown; Refresh compares against it to find how many points to
        /// replay.
        /// </summary>
        int _level;

        /// <summary>
        /// 成长条
        /// </summary>
        public EliminateGrowUp2ElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }

        /// <summary>
        /// 设置进度
        /// </summary>
        public void SetSlider(int value, bool isLast = false, bool isPlayTween = false, Action endAction = null)
        {
            // With isLast the bar shows the cell just filled. For example, value 3 gives newValue
            // 4.
            int newValue = isLast ? value + 1 : value;
            if (!isPlayTween)
            {
                Slider.value = newValue;
            }
            else
            {
                // The tween always covers one step, from newValue - 1 to newValue, in 0.3 s.
                // endAction is handed only to this tween, so it is not invoked on the non-tween
                // path.
                TweenBase.DoValueActing(v =>
                {
                    Slider.value = v;
                }, newValue - 1, newValue, 0.3f, Ease.Linear, 0, endAction);
            }
            // Each cell i is lit when value > i. For example, value 2 lights cells 0 and 1 and
            // clears the rest.
            for (int i = 0; i < Cells.Length; i++)
            {
                Cells[i].Refresh(value > i);
            }
        }

        /// <summary>
        /// 设置角色
        /// </summary>
        public void SetActor(int level)
        {
            // Level 2 uses Eat4, level 1 uses Eat2, and any other level uses Eat3.
            RSpriteLoader.SetSprite(ActorIcon, level == 2 ? SpriteId.Eat4 : level == 1 ?
                SpriteId.Eat2 : SpriteId.Eat3, true);
            // Only level 1 keeps full size; other levels shrink to 0.55 and sit 6 units up instead
            // of 3 down.
            float scale = level == 1 ? 1f : 0.55f;
            ActorIcon.rectTransform.localScale = new Vector2(scale, scale);
            ActorIcon.rectTransform.anchoredPosition = new Vector2(0, level == 1 ? -3 : 6);
        }

        /// <summary>
        /// 演示变身
        /// </summary>
        public void PlayBianShengTween(int level, Action endAction)
        {
            // Level 2 gets the yellow hint and Eat4; every other level gets the red hint and Eat2.
            RSpriteLoader.SetSprite(BianShenTweenHint, level == 2 ? SpriteId.HintTitleYellow :
                SpriteId.HintTitleRed);
            RSpriteLoader.SetSprite(Frog, level == 2 ? SpriteId.Eat4 : SpriteId.Eat2);
            BianShenTween.SetActiveSilent(true);
            // The overlay stays up for 1.5 s, is hidden, and only then is endAction run. Refresh
            // uses this to swap the actor icon after the overlay.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                BianShenTween.SetActiveSilent(false);
                endAction?.Invoke();
            }, 1.5f);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(EliminateMain2UIView view)
        {
            _view = view;
            // Baseline for Refresh; later calls animate only the difference from this value.
            _level = Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel;
            LanguageManager.SetText(Food, Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel.ToString());
            LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpActorLevel));
            // Sets the bar instantly (no tween) to the stored progress.
            SetSlider(Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpValue);
            SetActor(Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpActorShowLevel);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh(int oldGold)
        {
            // Nothing happens unless GrowUpLevel changed since the last Init or Refresh.
            if (_level != Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel)
            {
                int foodCount = ManagerMediator.ConfigManager.GameConstantsConfig.ActorEveryLevelChiJiCount;
                int startValue= _level;
                // Number of points to replay. For example, a baseline of 3 and a new level of 5
                // gives 2 passes.
                int changeValue = Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel - _level;
                // The baseline is updated before anything is queued, so a repeated call does not
                // replay the same points. This also holds when templateRow turns out null below.
                _level = Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel;
                int index = 0;
                string guid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
                int cellIndex = startValue;
                // The model minus changeValue equals startValue, so this checks the starting actor
                // tier. For example, with 5 per level and 3 gold entries, startValue 7 gives 7/5 =
                // 1 < 2, which is true. It is computed once for all passes.
                bool isCanBianSheng = (Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel - changeValue) / ManagerMediator.ConfigManager.GameConstantsConfig.ActorEveryLevelChiJiCount
                    < ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds.Length - 1;
                TableTemplateEliminateLevel templateRow = ManagerMediator.DataManager.GetTableData<TableTemplateEliminateLevel>
                    (Singleton<EliminateModel>.Instance.DataLevel);
                if (templateRow == null) return;
                // Each pass is queued through LoopAction with a new group id and changeValue as
                // its last argument. The second function returns the wait before the next pass.
                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    // Wraps around the cells. For example, startValue 3 and 5 per level give
                    // passes on cells 3 and 4.
                    cellIndex = (startValue + index) % foodCount;
                    var obj = ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GoldEffect, _view.GoldEffectParent2);
                    obj.Play(null, null, Cells[cellIndex].Transform, _view.GoldIcon.transform);
                    // index is incremented before the delayed block reads it, so the first pass
                    // sees index 1.
                    index++;
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        // Level reached by this pass. For example, a new level of 5 with
                        // changeValue 2 and index 1 gives 4.
                        int growUpLevel = Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel - (changeValue - index);
                        // The clamp keeps the result from 1 to ActorLevelGolds.Length, so the gold
                        // lookup below stays inside the array. For example, 4/5 + 1 = 1.
                        int growupActorLevel = Mathf.Clamp(growUpLevel / foodCount + 1 , 1, ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds.Length);
                        LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, 
                            cellIndex + 1 >= foodCount ? growupActorLevel - 1 : growupActorLevel));
                        ManagerMediator.AudioManager.PlayAudio(AudioId.GetGold);
                        SetSlider(cellIndex, true, true, () =>
                        {
                            int localGrowUpLevel = growUpLevel;
                            // Points still needed for the level goal. The count is shown while it
                            // is above 0, and the done mark is shown once it reaches 0 or less.
                            int remainCount = templateRow.GrowUpLevel - growUpLevel;
                            _view.EliminatePassConditionView.ColorArrayCounts[0].gameObject.SetActiveSilent(remainCount > 0);
                            _view.EliminatePassConditionView.ColorArrayDones[0].SetActiveSilent(remainCount <= 0);
                            // The fly effect and count update run only while the goal is not
                            // exceeded. At exactly 0, the count text is still set to 0.
                            if(remainCount >= 0)
                            {
                                ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.JiFlyEffect, null).Play(null, null,
                                   Cells[cellIndex].Transform, _view.EliminatePassConditionView.ColorArrays[0].transform);
                                ManagerMediator.TaskQueueManager.DelayAction(() =>
                                {
                                    _view.EliminatePassConditionView.ColorArrays[0].PerformActing();
                                    _view.EliminatePassConditionView.ColorArrayCounts[0].text = remainCount.ToString();
                                }, 0.5f);
                            }
                            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.JiFlyEffect, null).Play(null, null,
                               Cells[cellIndex].Transform, FoodIcon);
                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                LanguageManager.SetText(Food, localGrowUpLevel.ToString());
                            }, 0.5f);
                        });
                        // The payout uses the pass's clamped tier. Because oldGold is the captured
                        // parameter, each pass starts its gold animation from the running total.
                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            int gold = ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds[growupActorLevel - 1];
                            _view.SetGold(oldGold, gold, true);
                            oldGold += gold;
                        }, 0.3f);
                        // Bar full: after 0.4 s the level label updates and the cells are cleared
                        // with SetSlider(0). BianShen plays only if isCanBianSheng is set.
                        if (cellIndex + 1 >= foodCount)
                        {
                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, 
                                growupActorLevel));
                                SetSlider(0);
                                if (isCanBianSheng)
                                {
                                    PlayBianShengTween(growupActorLevel, () =>
                                    {
                                        SetActor(growupActorLevel);
                                    });
                                    ManagerMediator.AudioManager.PlayAudio(AudioId.ForgChange);
                                }
                            }, 0.4f);
                        }
                    }, 0.5f);
                }, () =>
                {
                    // Wait before the next pass: 0.5 s normally, 0.8 s after filling the bar, and
                    // 2.5 s when the BianShen overlay also plays. The longer wait covers its 1.5 s
                    // display.
                    return cellIndex + 1 >= foodCount ? (isCanBianSheng ? 2.5f : 0.8f): 0.5f;
                }, true, guid, changeValue);
            }
        }
    }
}
