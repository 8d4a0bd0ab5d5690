/*
 * Runs the end-of-level settlement screen. InitAfterShow reads the score, food, new-record and
 * success flags from the show parameters, works out the plain and video gold rewards from config
 * constants, and switches between the success and failure widgets. It also starts a looping wobble
 * on the upgrade tip and shows a native ad when one is ready. Refresh and RefreshTip update the
 * title bar, the upgrade tip and the beginner guide. OnHide undoes what InitAfterShow started: it
 * stops the tip loop through the stored group id, destroys the gold effect and resets the native
 * ad.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateSettlementUIView : EliminateBaseUIView
    {
        #region 自动组件

        [AutoUIInject("Home")]
        public EventTriggerListener Home;

        [AutoUIInject("GoOn")]
        public EventTriggerListener GoOn;

        [AutoUIInject("GoOn/NextLevel")]
        public GameObject NextLevel;

        [AutoUIInject("GoOn/PlayAgain")]
        public GameObject PlayAgain;

        [AutoUIInject("GoOn/TiLi")]
        public Transform PlayAgainTiLi;

        [AutoUIInject("GetGold")]
        public EventTriggerListener GetGold;

        [AutoUIInject("GetGold/Image")]
        public Transform GetGoldIcon;

        [AutoUIInject("GetGold/GoldCount")]
        public Text GetGoldCountText;

        [AutoUIInject("WatchVideoGetGold")]
        public EventTriggerListener WatchVideoGetGold;

        [AutoUIInject("WatchVideoGetGold/Image")]
        public Transform WatchVideoGetGoldIcon;

        [AutoUIInject("WatchVideoGetGold/GoldCount")]
        public Text WatchVideoGetGoldCountText;

        [AutoUIInject("Title/Integral/Value")]
        public Text Integral;

        [AutoUIInject("Title/NewRecord")]
        public GameObject NewRecord;

        [AutoUIInject("Title/Success")]
        public GameObject Success;

        [AutoUIInject("Title/Failed")]
        public GameObject Failed;

        [AutoUIInject("Title/Food/Value")]
        public Text FoodCount;

        [AutoUIInject("Home/Tip")]
        public Tween Tip;

        [AutoUIInject("Home/Tip/Value")]
        public Text TipValue;

        [AutoUIInject("IdiomUITitleElementView")]
        public UITitleElementView UITitleView;

        [AutoUIInject("BeginnerGuid")]
        public GameObject BeginnerGuid;
        #endregion


        #region 字段

        /// <summary>
        /// When true, SetGetGoldButtonState greys the GetGold button; this view never sets it
        /// itself.
        /// </summary>
        public bool IsGetGold;

        public bool IsWatchVideoGetGold;

        /// <summary>
        /// Plain gold reward computed in InitAfterShow; WatchVideoGetGoldCount is this value times
        /// the video multiplier.
        /// </summary>
        public int GoldCount;

        public int WatchVideoGetGoldCount;

        /// <summary>
        /// Group id of the looping tip animation, kept so OnHide can stop exactly that loop.
        /// </summary>
        private string _gruopName;
        #endregion


        #region 生命周期

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // The opener must pass parameters in this order: score, food, new-record flag, success
            // flag.
            int integral = ShowParams.GetParam<int>(0);
            int food = ShowParams.GetParam<int>(1);
            bool isNewRecord = ShowParams.GetParam<bool>(2);
            bool isSuccess = ShowParams.GetParam<bool>(3);

            LanguageManager.SetText(Integral, integral.ToString());
            LanguageManager.SetText(FoodCount, food.ToString());

            // The score is divided by the config divisor and rounded up, e.g. score 250 with
            // divisor 100 gives 2.5, which becomes 3 gold.
            GoldCount = Mathf.CeilToInt(MathUtils.SafeDivideFloat(integral, ManagerMediator.ConfigManager.GameConstantsConfig.GeneralGetGoldParameter));
            // With a multiplier of 3, the 3 plain gold from the example above becomes 9 for
            // watching a video.
            WatchVideoGetGoldCount = GoldCount * ManagerMediator.ConfigManager.GameConstantsConfig.WatchVideoGetGoldParameter;

            LanguageManager.SetText(GetGoldCountText, GoldCount.ToString());
            LanguageManager.SetText(WatchVideoGetGoldCountText, WatchVideoGetGoldCount.ToString());

            // Exactly one of NextLevel/PlayAgain and one of Success/Failed is visible, chosen by
            // the success flag.
            GameObjectHelper.SetActiveSilent(NextLevel, isSuccess);
            GameObjectHelper.SetActiveSilent(PlayAgain, !isSuccess);
            GameObjectHelper.SetActiveSilent(Success, isSuccess);
            GameObjectHelper.SetActiveSilent(Failed, !isSuccess);

            Refresh();

            SetGetGoldButtonState();

            // The new-record badge appears 1.3 seconds after showing rather than immediately.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                GameObjectHelper.SetActiveSilent(NewRecord.gameObject, isNewRecord);
            }, 1.3f);

            // A fresh id is made on each showing, so stopping this group cannot touch loops from
            // other screens.
            _gruopName = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
            // Every 2.6 seconds the tip replays its tween and gets a short rotation shake.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                Tip.PerformActing();
                TweenBase.DoRotate(Tip.transform, 5, 0.05f, 0.3f, 1, 1);
            }, () => 2.6f, true, _gruopName);

            // The native ad is shown only if ready; the banner is hidden in either case.
            if (IdiomSDKManager.readyNative())
            {
                IdiomSDKManager.isShowNative = true;
                IdiomSDKManager.showNative();
            }

            IdiomSDKManager.hideBannerAd();
        }

        protected override void OnHide()
        {
            base.OnHide();

            UITitleView.Close();

            ManagerMediator.UIDynamicEffectManager.Destroy(UIDynamicEffectName.GoldEffect);

            // Without this the tip loop would keep firing on a hidden view.
            ManagerMediator.TaskQueueManager.StopGroup(_gruopName);

            IdiomSDKManager.cleanNative();
            // The current native ad is cleaned and a new one loaded, so the next screen can show
            // it.
            IdiomSDKManager.loadNative();
            IdiomSDKManager.isShowNative = false;

        }
        #endregion

        public void Refresh()
        {
            UITitleView.Refresh(ToString());

            RefreshTip();
        }

        public void RefreshTip()
        {
            // The tip is visible only while the scene can be upgraded.
            bool canUpgrade = Model.SceneIsCanUpgrade(false, false);
            GameObjectHelper.SetActiveSilent(Tip.gameObject, canUpgrade);
            if (canUpgrade)
            {
                TableTemplateHallScene hallScene = ManagerMediator.DataManager.GetTableData<TableTemplateHallScene>(Model.Role.SceneLevel + 1);
                // If the next scene level has no table row, this returns early, so the tip stays
                // visible with its old text and BeginnerGuid is left unchanged.
                if (hallScene == null)
                {
                    return;
                }

                // Level 1 of the next scene means it is still locked, so the unlock text is used;
                // any other level uses the upgrade text.
                LanguageManager.SetText(TipValue, ManagerMediator.TextDict.GetString(hallScene.SceneLevel == 1 ? TextDictType.ToUnlock : TextDictType.ToUpgrade));
            }
            // The guide shows only when an upgrade is possible and the first-upgrade guide flag is
            // still false.
            GameObjectHelper.SetActiveSilent(BeginnerGuid, canUpgrade && !Model.Role.BeginnerGuidFirstUpgadeScene);
        }

        public void SetGetGoldButtonState()
        {
            // Each button's state follows its flag at the time of the call, so the method must be
            // called again after a flag changes.
            GetGold.GetComponent<RectTransform>().MakeGrey(IsGetGold);
            WatchVideoGetGold.GetComponent<RectTransform>().MakeGrey(IsWatchVideoGetGold);
        }
    }
}
