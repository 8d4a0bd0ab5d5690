/*
 * Shows a five-step growth bar with food, an actor level and gold rewards. _value holds the
 * GrowUpValue currently on screen. Refresh either sets the bar straight to the model's value or
 * animates each step since the last call: gold flies from a step cell to the view's GoldIcon, then
 * food, level, slider and cells update, gold is added, and a full bar is reset to empty. Init must
 * be called before Refresh.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateGrowUpElementView : UIElementView
    {
        [AutoUIInject("Food/Value")] public Text Food;
        [AutoUIInject("Slider")] public Slider Slider;
        [AutoUIInject("Slider/Handle Slide Area/Handle/GrowUpActor/Level")] public Text Level;

        [AutoUIInject("Slider/Handle Slide Area/Handle/GrowUpActor/Image")]
        public Transform ActorIcon;

        [AutoUIInject("Slider/GrowUpFoodViews/Cell?", 0, 5)]
        public GrowUpFoodElementView[] Cells;

        private EliminateMainUIView _view;
        /// <summary>
        /// -1 before the first refresh, which makes changeValue 0 so Init sets the display without
        /// animation.
        /// </summary>
        private int _value;

        public EliminateGrowUpElementView(Transform elementViewTransform,
            EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void SetSlider(int value)
        {
            Slider.value = value;
        }

        public void Init(EliminateMainUIView view)
        {
            _view = view;
            _value = -1;
            Refresh(0);
        }

        public void Refresh(int oldGold)
        {
            // Nothing to do when the displayed value already matches the model.
            if (_value == Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpValue) return;
            var startValue = _value;
            // Counts forward steps on a five-step loop. From 1 to 4 is 3 steps; from 3 to 1 wraps
            // to 5 - 3 + 1 = 3 steps.
            var changeValue = _value == -1 ? 0 : Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpValue >= _value
                ? Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpValue - _value
                : 5 - _value + Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpValue;
            _value = Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpValue;
            if (changeValue   == 0)
            {
                LanguageManager.SetText(Food, Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel.ToString());
                LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpActorLevel));
                SetSlider(_value);
                for (int i = 0; i < Cells.Length; i++)
                {
                    // Cells below the value show as filled; a value of 2 fills cells 0 and 1.
                    Cells[i].Refresh(_value > i);
                }
                return;
            }
            // index counts finished steps; cellIndex is shared with the interval lambda, which
            // reads the last step's cell.
            int index = 0;
            var taskSequenceId = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
            int cellIndex = startValue;
            // Each loop pass animates one step under a fresh group id. The interval is 0.8 s after
            // a step that filled the bar, leaving time for the reset, and 0.5 s otherwise.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    // Wraps the step cell around five: startValue 3 with index 2 gives 5, which
                    // becomes 0.
                    cellIndex = startValue + index >= 5 ? startValue + index - 5 : startValue + index;
                    ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.GoldEffect).Play(null, null,
                        Cells[cellIndex].Transform, _view.GoldIcon);
                        index++;
                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            // Works back from the final GrowUpLevel. With changeValue 3, the first
                            // step (index 1) shows GrowUpLevel - 2.
                            var foodValue = Singleton<EliminateModel>.Instance.CurrentEliminateData.GrowUpLevel -
                                           (changeValue - index);
                            // One actor level per five food, starting at 1: food 12 gives level 3.
                            var growupActorLevel = foodValue / 5 + 1;
                            // On the step that fills the bar, the old level stays visible until
                            // the reset below shows the new one.
                            LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, cellIndex + 1 >= 5 ? growupActorLevel - 1 : growupActorLevel));
                            LanguageManager.SetText(Food, foodValue.ToString());
                            ManagerMediator.AudioManager.PlayAudio(AudioId.GetGold);
                            SetSlider( cellIndex + 1);
                            for (int i = 0; i < Cells.Length; i++)
                            {
                                Cells[i].Refresh(cellIndex > i);
                            }

                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                // The reward is level × 5, added to the running oldGold so later
                                // steps start from the updated total.
                                _view.SetGold(oldGold, growupActorLevel * 5, true);
                                oldGold += growupActorLevel * 5;
                            }, 0.3F);
                            // A full bar is cleared 0.3 s later: the new level is shown, the
                            // slider goes to 0 and all cells are emptied.
                            if (cellIndex + 1 >= 5)
                            {
                                ManagerMediator.TaskQueueManager.DelayAction(() =>
                                {
                                    LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.Level2, growupActorLevel));
                                    SetSlider(0);
                                    for (int i = 0; i < Cells.Length; i++)
                                    {
                                        Cells[i].Refresh(0 > i);
                                    }
                                }, 0.3F);
                                
                            }

                        }, 0.5F);
                },()=> cellIndex + 1 >= 5 ? 0.8F : 0.5F, true, taskSequenceId, changeValue);
        }
    }
}
