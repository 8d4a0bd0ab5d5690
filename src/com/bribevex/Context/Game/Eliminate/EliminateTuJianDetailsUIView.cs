/*
 * Shows a gallery detail for one scene: its name, picture, description, progress masks over the
 * picture and a claimable box. Its state depends on how the scene compares with the current scene.
 * Earlier scenes are fully revealed, the current scene is masked according to progress, and later
 * scenes are locked. SetBox starts a box wobble held in _sequence, and StopSequence kills it, both
 * on hide and from the mediator's reward callback. SceneId is public because the mediator records
 * it when the box is claimed.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Tween = com.bribevex.SDK.Tween;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateTuJianDetailsUIView : EliminateBaseUIView
    {
        #region 自动组件

        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;

        [AutoUIInject("Panel/Box/Get")]
        public EventTriggerListener Get;

        [AutoUIInject("Panel/Box/NoJieSuo")]
        public GameObject NoJieSuo;

        [AutoUIInject("Panel/Box")]
        public GameObject Box;

        [AutoUIInject("Panel/Box/Image")]
        public Transform BoxIcon;

        [AutoUIInject("Panel/Box/BoxTween")]
        public GameObject BoxTween;

        [AutoUIInject("Panel/Name")]
        public Text Name;

        [AutoUIInject("Panel/Icon")]
        public Image Icon;

        [AutoUIInject("Panel/SmartScrollView")]
        public RectTransform SmartScrollView;

        [AutoUIInject("Panel/SmartScrollView")]
        public Tween SmartScrollViewTween;

        [AutoUIInject("Panel/SmartScrollView/Viewport/Content")]
        public RectTransform DescribeParent;

        [AutoUIInject("Panel/SmartScrollView/Viewport/Content/Value")]
        public Text Describe;

        /// <summary>显示： 还未达到解锁条件</summary>
        [AutoUIInject("Panel/SmartScrollView/Viewport/Content/NoJieSuoValue")]
        public GameObject NoJieSuoValue;

        [AutoUIInject("Panel/IconMask/?", 0, 15)]
        public GameObject[] IconMasks;

        #endregion

        #region 字段

        /// <summary>
        /// Holds the box wobble started by SetBox so it can be killed later.
        /// </summary>
        private Sequence _sequence;

        public int SceneId;

        #endregion

        #region 生命周期

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // -1 is returned when the parameter is missing.
            SceneId = ShowParams.GetParam<int>(0, -1);
            // Hidden before the checks, so the box animation is off even when setup returns early.
            GameObjectHelper.SetActiveSilent(BoxTween, false);
            // On a missing or unknown scene id an error is logged and the rest of the screen is
            // left as it was.
            if (SceneId == -1)
            {
                LogManager.LogError("sceneId == MathUtils.IntInvalid");
                return;
            }
            if (!TableTemplateHallScene.HallSceenDic.ContainsKey(SceneId))
            {
                LogManager.LogError("TableTemplateHallScene.HallSceenDic not key: ", SceneId);
                return;
            }
            // 赋初值
            TableTemplateHallScene hallScene = TableTemplateHallScene.HallSceenDic[SceneId][0];
            // The first entry in the scene's list supplies the name and description.
            LanguageManager.SetText(Name, hallScene.NameId);
            RSpriteLoader.SetSprite(Icon, $"Image_TuJian_TuPian_Lv{SceneId}");
            bool status = Singleton<EliminateModel>.Instance.Role.GetBoxSceneIds.Contains(SceneId);
            // An already claimed scene puts the scroll view at the tween's end position; otherwise
            // it waits at the start position for the mediator to play the tween.
            SmartScrollView.anchoredPosition = status ? SmartScrollViewTween.TweenData.To : SmartScrollViewTween.TweenData.From;
            // 创建界面条件
            if (SceneId < Model.CurrentSceneId)
            {
                // Earlier scene: no lock markers and no masks; the box is shown and wobbles only
                // if it is not yet claimed.
                LanguageManager.SetText(Describe, hallScene.DescribeId);
                GameObjectHelper.SetActiveSilent(NoJieSuo, false);
                GameObjectHelper.SetActiveSilent(NoJieSuoValue, false);
                GameObjectHelper.SetActiveSilent(Box, !status);
                SetBox(!status);
                for (int i = 0; i < IconMasks.Length; i++)
                {
                    GameObjectHelper.SetActiveSilent(IconMasks[i], false);
                }
            }
            else if (SceneId == Model.CurrentSceneId)
            {
                LanguageManager.SetText(Describe, hallScene.DescribeId);
                // Example: 4 levels passed, 10 entries in the scene and 16 masks give 5/10*16 = 8
                // masks removed; 5 < 10, so the box stays locked with no wobble.
                int passLevelCount = Singleton<EliminateModel>.Instance.GetSceneIndex();
                int showCount = (int)(MathUtils.SafeDivideFloat(passLevelCount + 1, TableTemplateHallScene.HallSceenDic[SceneId].Count) * IconMasks.Length);
                bool isShowNoJieSuo = passLevelCount + 1 < TableTemplateHallScene.HallSceenDic[SceneId].Count;
                SetIconMasks(showCount);//进度
                GameObjectHelper.SetActiveSilent(Box, !status);
                GameObjectHelper.SetActiveSilent(NoJieSuo, isShowNoJieSuo);
                // The box becomes claimable only when the last entry is reached (passed + 1 equals
                // the count) and it is unclaimed.
                SetBox(!status && !isShowNoJieSuo);
                GameObjectHelper.SetActiveSilent(NoJieSuoValue, false);
            }
            else
            {
                // Later scene: no description, all lock markers on, the box shown without a
                // wobble, and all masks on.
                LanguageManager.SetText(Describe, string.Empty);
                GameObjectHelper.SetActiveSilent(NoJieSuo, true);
                GameObjectHelper.SetActiveSilent(NoJieSuoValue, true);
                GameObjectHelper.SetActiveSilent(Box, true);
                SetBox(false);
                for (int i = 0; i < IconMasks.Length; i++)
                {
                    GameObjectHelper.SetActiveSilent(IconMasks[i], true);
                }
            }
            // Re-lays out the content children after some of them were shown or hidden.
            DescribeParent.SortChildrenPositionVertically();
        }

        protected override void OnHide()
        {
            base.OnHide();

            StopSequence();
        }
        #endregion

        public void StopSequence()
        {
            if (_sequence != null)
            {
                // Set to null after Kill, so repeated calls do nothing.
                _sequence.Kill();
                _sequence = null;
            }
        }

        public void SetBox(bool isCanGet)
        {
            if (isCanGet)
            {
                // The sequence is kept so that StopSequence can kill it.
                _sequence = TweenBase.DoRotate(BoxIcon.transform, 10, 0.05f, 0.3f, 1, -1);
            }
        }

        public void SetIconMasks(int showCount)
        {
            for (int i = 0; i < IconMasks.Length; i++)
            {
                // All masks are turned on first, so lower counts never leave stale gaps.
                GameObjectHelper.SetActiveSilent(IconMasks[i], true);
            }
            for (int i = 0; i < showCount; i++)
            {
                // RandomSceneMaskIds sets the order in which masks are removed; it must hold at
                // least showCount entries, each a valid IconMasks index.
                GameObjectHelper.SetActiveSilent(IconMasks[Singleton<EliminateModel>.Instance.Role.RandomSceneMaskIds[i]], false);
            }
        }

    }
}
