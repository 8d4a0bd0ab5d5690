/*
 * Builds and refreshes the eliminate hall screen: level entry, scene upgrade button, sound
 * toggles, the daily turntable, red packet panels, beginner guides and the scene artwork.
 * InitAfterShow sets every part from the Model and saved settings when the screen appears. The
 * mediator then calls the public methods (Refresh, RefreshScene, TurntableEvent,
 * StartTurntableEvent, PassRedPacketEvent) as buttons are pressed. A turntable spin runs from a
 * rewarded video through a 0.5 second coroutine to Pointer.StartTurn, and the pointer's callback
 * shows the reward and re-enables the button. Scene changes use delayed actions and block touch
 * input while effects play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.bribevex.Context.Game.SharpPuzzle;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateHallUIView : EliminateBaseUIView
    {
        [AutoUIInject("PassRedPacket")] public EventTriggerListener PassRedPacket;
        [AutoUIInject("PassRedPacketView/GetRedPacket")] public EventTriggerListener GetRedPacket;
        [AutoUIInject("PassRedPacketView/GoToAnswer")] public EventTriggerListener PassRedPacketGoToSnswer;
        [AutoUIInject("PassRedPacketView")] public GameObject PassRedPacketView;
        [AutoUIInject("GoToAnswer")] public EventTriggerListener GoToAnswer;
        [AutoUIInject("GoToAnswer/Level")] public Text Level;
        [AutoUIInject("GoToAnswer/Start/Image")] public RectTransform GoToAnswerTiLiIcon;
        [AutoUIInject("GoToAnswer/Start")] public GameObject GoToAnswerStart;
        [AutoUIInject("GoToAnswer/Back")] public GameObject GoToAnswerBack;
        [AutoUIInject("SceneUpgrade")] public EventTriggerListener SceneUpgrade;
        [AutoUIInject("SceneUpgradeMax")] public GameObject SceneUpgradeMax;
        [AutoUIInject("SceneUpgrade/Spend")] public Text SceneUpgradeSpend;
        [AutoUIInject("SceneUpgrade/Level")] public Text SceneUpgradeLevel;
        [AutoUIInject("Music")] public EventTriggerListener Music;
        [AutoUIInject("Music/Close")] public GameObject MusicClose;
        [AutoUIInject("SoundEffect")] public EventTriggerListener SoundEffect;
        [AutoUIInject("SoundEffect/Close")] public GameObject SoundEffectClose;
        [AutoUIInject("Turntable ")] public EventTriggerListener Turntable;
        [AutoUIInject("Scene")] public EventTriggerListener Scene;
        [AutoUIInject("Scene/CanGetReward")] public GameObject SceneCanGetReward;
        [AutoUIInject("TurntableView")] public TurntableElementView TurntableView;
        [AutoUIInject("TurntableView/Pointer")] public ZhuanPanControl Pointer;
        [AutoUIInject("TurntableView/StartTurn")] public EventTriggerListener StartTurn;
        /// <summary>
        /// Same object as StartTurn; its Image is used to switch raycasts off while the button must
        /// not be tapped.
        /// </summary>
        [AutoUIInject("TurntableView/StartTurn")] public Image StartTurnIcon;
        [AutoUIInject("TurntableView/CloseTurntable")] public EventTriggerListener CloseTurntable;
        [AutoUIInject("TurntableView/TurntableRemainTimes")] public Text TurntableRemainTimes;
        [AutoUIInject("RedPacketButtonElementView")] public RedPacketButtonElementView RedPacketButtonView;
        [AutoUIInject("IdiomUITitleElementView")] public UITitleElementView UITitleView;
        /// <summary>
        /// Element i shows scene id i + 1; RefreshSubScene relies on this mapping both in its loop
        /// and in CurrentSceneId - 1.
        /// </summary>
        [AutoUIInject("Scenes/Scene?", 1, (int)EliminateHallSceneElementView.enScene.Max)] public EliminateHallSceneElementView[] EliminateHallSceneViews;
        /// <summary>
        /// Index 0 is the first-play guide, 1 the "upgrade affordable" hint, and 2 the guide shown
        /// after the first scene upgrade.
        /// </summary>
        [AutoUIInject("BeginnerGuid/?", 0, 3)] public GameObject[] BeginnerGuids;

        /// <summary>
        /// Looping rotation on the reward badge. It is created at most once and killed and cleared
        /// whenever the badge hides or the screen hides.
        /// </summary>
        private Sequence _sequence;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // Initialisation order matters: guides are reset first, TurntableEvent(false) hides
            // the turntable and gives the pointer its result callback, then the red packets and
            // Refresh draw the title and upgrade button.
            ContextEntranceUtils.CanShellDestory = true;
            TouchBeginnerGuid();
            TurntableEvent(false);
            RedPacketInit();
            Refresh();
            RedPacketButtonView.Refresh(new RedPacketButtonParameter{ IsCanPlayRedPacketAnimation = false, IsRefreshButton = true });
            TurntableView.Init();
            GoToAnswerStart.SetActiveSilent(Model.CurrentEliminateData.IsPassLevel);
            // Back is always the opposite of Start, so exactly one of them shows.
            GoToAnswerBack.SetActiveSilent(!GoToAnswerStart.activeSelf);
            MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsMusicOn);
            SoundEffectClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsSoundEffectOn);
            LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.LevelCount, Model.Role.Level));
            // The pass red packet button is hidden when IsNextVersion returns true.
            PassRedPacket.gameObject.SetActiveSilent(!Common.ConfigManager.AppInfoConfig.IsNextVersion());
            // The current scene is shown directly, with no cloud transition and no burst.
            RefreshScene(false);
            AllSDKManager.InitSDK();
        }

        protected override void OnHide()
        {
            base.OnHide();

            // The tween is killed so it does not keep running while hidden. Clearing it lets
            // Refresh create a new one on the next show.
            if (_sequence != null)
            {
                _sequence.Kill();
                _sequence = null;
            }
        }

        /// <summary>
        /// Redraws the title bar, the upgrade button and the reward badge. The badge rotates only
        /// while IsCanGetRewardLvXingJi is true. If the mediator calls this repeatedly, it reuses
        /// the running sequence instead of starting another.
        /// </summary>
        public void Refresh()
        {
            UITitleView.Refresh(ToString());
            RefreshSceneButton();
            var isCanReward = Model.IsCanGetRewardLvXingJi();
            SceneCanGetReward.SetActiveSilent(isCanReward);
            if (isCanReward)
            {
                if (_sequence == null)
                {
                    _sequence = TweenBase.DoRotate(SceneCanGetReward.transform, 20, 0.05f, 0.3f, 1, -1);
                }
            }
            else
            {
                if (_sequence != null)
                {
                    _sequence.Kill();
                    _sequence = null;
                }
            }
        }

        public void RedPacketInit()
        {
            RedPacketButtonView.Init();
        }

        public void PassRedPacketEvent(bool isShow)
        {
            PassRedPacketView.SetActiveSilent(isShow);
        }

        /// <summary>
        /// Shows or hides the turntable panel. While the pointer is spinning the call returns at
        /// once, so the panel cannot close mid-spin and the result callback is not replaced.
        /// </summary>
        public void TurntableEvent(bool isShow)
        {
            if (Pointer.Spinning)
            {
                return;
            }
            // The pointer reports a 0-based segment index, while table rows start at 1: index 0
            // reads row 1. If the row is missing, no reward screen is shown.
            Pointer.Init(index =>
            {
                var tableData = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index + 1);
                if (tableData == null)
                {
                    return;
                }
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch( new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.GetSomethingSuccess,
                    ShowParams = new object[]{ tableData.ItemId, tableData.Count },
                });

                // After a spin ends, the start button is enabled again, subject to the
                // remaining-spins check.
                RefreshTruntableState(true);
            });

            RefreshTruntableState(true);

            TurntableView.RectTransform.gameObject.SetActiveSilent(isShow);
        }

        /// <summary>
        /// The start button is greyed and stops taking taps when isCanClick is false or no spins
        /// remain. For example, with 0 spins left it stays grey even when isCanClick is true. The
        /// label shows remaining over the daily maximum, for example 2 and 5.
        /// </summary>
        private void RefreshTruntableState(bool isCanClick)
        {
            StartTurn.GetComponent<RectTransform>().MakeGrey(!isCanClick || Model.Role.RemainTimesTurntable <= 0);
            StartTurnIcon.raycastTarget = isCanClick && Model.Role.RemainTimesTurntable > 0;
            LanguageManager.SetText(TurntableRemainTimes, ManagerMediator.TextDict.GetString(TextDictType.RemainTimes, ManagerMediator.TextDict.GetString(TextDictType.Percent, Model.Role.RemainTimesTurntable, ManagerMediator.ConfigManager.GameConstantsConfig.MaxTimesTurntableEveryDay)));
        }

        public void StartTurntableEvent()
        {
            // If no video is ready, one is only loaded and nothing else happens; the player has to
            // tap again once it is ready.
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(showAdEnd, showVideoFail);
            }
            else
            {
                IdiomSDKManager.loadVideo();
            }
        }

        private void showAdEnd()
        {
            // The reward waits 0.5 seconds in a coroutine after the ad ends before the spin
            // starts.
            StartCoroutine(DelayCall());
        }

        private IEnumerator DelayCall()
        {
            yield return new WaitForSeconds(0.5f);
            showAdSuccess();
        }

        private void showAdSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "zhuanpan");
            // The spin is used up and saved before the pointer starts turning.
            Model.Role.RemainTimesTurntable--;
            Model.SaveData();
            const int baseRocateRound = 3;
            // The pointer turns 3 full rounds and then stops on the segment from
            // GetTurntableIndex, out of as many segments as the turntable table has rows.
            var index = Model.GetTurntableIndex();
            var tableCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateZhuanPan>();
            Pointer.StartTurn(baseRocateRound, index, tableCount);
            // The button stays disabled during the spin until the pointer callback calls
            // RefreshTruntableState(true).
            RefreshTruntableState(false);
        }

        private void showVideoFail()
        {

        }

        /// <summary>
        /// On a scene change, isPlayBurst is ignored. Touch is blocked, the YunMove effect plays,
        /// RandomSceneMaskIds is replaced with MathUtils.Random over the list and its full count
        /// and saved, and after 1 second the new scene is shown and input is unblocked.
        /// </summary>
        public void RefreshScene(bool isChangeScene, bool isPlayBurst = false)
        {
            if (isChangeScene)
            {
                Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
                ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.YunMove).Play(viewGameObject =>
                {

                });

                Model.Role.RandomSceneMaskIds = MathUtils.Random(Model.Role.RandomSceneMaskIds, Model.Role.RandomSceneMaskIds.Count);
                Model.SaveData();
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    RefreshSubScene(false);
                    Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                }, 1);
            }
            else
            {
                RefreshSubScene(isPlayBurst);
            }
        }

        private void RefreshSubScene(bool isPlayBurst)
        {
            // Shows only the scene view for CurrentSceneId and runs Init on it. With scene id 2,
            // element 1 is activated and initialised and all others are hidden.
            Action action = () =>
            {
                var sceneId = Model.CurrentSceneId;
                for (var i = 0; i < EliminateHallSceneViews.Length; i++)
                {
                    EliminateHallSceneViews[i].Transform.gameObject.SetActiveSilent(sceneId == i + 1);
                    if (sceneId == i + 1)
                    {
                        EliminateHallSceneViews[i].Init();
                    }
                }
            };

            if (!isPlayBurst)
            {
                action.Invoke();
                return;
            }

            // With a burst, the effect plays over the part named after GetSceneIndex in the
            // current scene's Parts child, and the scene is re-initialised after 0.7 seconds.
            var sceneIndex = Singleton<EliminateModel>.Instance.GetSceneIndex();
            var partRectTransform = EliminateHallSceneViews[Model.CurrentSceneId - 1].Transform.Find($"Parts/{sceneIndex}").GetComponent<RectTransform>();
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.BurstEffect, partRectTransform.parent.transform).Play(go =>
            {
                var rt = go.GetComponent<RectTransform>();
                rt.anchoredPosition = partRectTransform.anchoredPosition;
                // The effect is placed at the part's position and just after it among its
                // siblings, so it draws on top of that part.
                rt.transform.SetSiblingIndex(partRectTransform.GetSiblingIndex() + 1);
                // The effect is scaled so its height matches the part's larger side: a 200 by 100
                // part with a 50-high effect gives a scale of 4. SafeDivideFloat is used for the
                // division by the effect's height.
                var scale = MathUtils.SafeDivideFloat(Mathf.Max(partRectTransform.sizeDelta.x, partRectTransform.sizeDelta.y), rt.sizeDelta.y);
                rt.transform.localScale = new Vector2(scale, scale);
            });
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                // Only part 5 of the SteamyForest scene has its child Tween components started
                // before the scene is re-initialised.
                if (Model.CurrentSceneId == (int) EliminateHallSceneElementView.enScene.SteamyForest && sceneIndex == 5)
                {
                    foreach (var c in partRectTransform.GetComponentsInChildren<com.bribevex.SDK.Tween>())
                    {
                        c.PerformActing();
                    }
                }
                action();
            }, 0.7f);
        }

        public void RefreshSceneButton()
        {
            // The scene is at max level when SceneLevel reaches the hall scene table's row count.
            // With 10 rows, level 10 shows the max marker and hides the upgrade button.
            var isMaxLv = Model.Role.SceneLevel >= ManagerMediator.DataManager.GetTableRowCount<TableTemplateHallScene>();
            SceneUpgrade.gameObject.SetActiveSilent(!isMaxLv);
            SceneUpgradeMax.SetActiveSilent(isMaxLv);
            if (isMaxLv)
            {
                return;
            }
            // Cost and label come from the next level's row, SceneLevel + 1. A row whose
            // SceneLevel is 1 starts a new scene, so it shows the unlock text instead of a level
            // number.
            var tableData = ManagerMediator.DataManager.GetTableData<TableTemplateHallScene>(Model.Role.SceneLevel + 1);
            LanguageManager.SetText(SceneUpgradeSpend, tableData.Spend.ToString());
            LanguageManager.SetText(SceneUpgradeLevel, tableData.SceneLevel != 1 ? ManagerMediator.TextDict.GetString(TextDictType.Level2, tableData.SceneLevel) : ManagerMediator.TextDict.GetString(TextDictType.UnlockNewScene));
            var isEnough = Model.SceneIsCanUpgrade(false, false);
            SceneUpgrade.GetComponent<RectTransform>().MakeGrey(!isEnough);
            // Guide 1 shows only when the upgrade is affordable and the first upgrade has not
            // happened yet.
            BeginnerGuids[1].SetActiveSilent(isEnough && !Model.Role.BeginnerGuidFirstUpgadeScene);
        }

        public void TouchBeginnerGuid()
        {
            // Every guide is hidden first, so at most guide 0 is visible afterwards; guides 1 and
            // 2 come back only through RefreshSceneButton or the upgrade handler.
            for (var i = 0; i < BeginnerGuids.Length; i++)
            {
                BeginnerGuids[i].SetActiveSilent(false);
            }
            BeginnerGuids[0].SetActiveSilent(!Model.Role.BeginnerGuidFirstPlayGame);
        }
    }
}
