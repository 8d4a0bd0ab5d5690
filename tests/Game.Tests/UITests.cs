using System;
using System.Collections.Generic;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Eliminate;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class UITests
    {
        private static UISignalManager UI => Singleton<UISignalManager>.Instance;

        private static UIModel Model => Singleton<UIModel>.Instance;

        private static void Start()
        {
            Assert.NotNull(TestHost.DataPath);
            GameSession.Start();
            TestHost.Frames(0.5f);
        }

        private static List<string> CaptureLog(Action action)
        {
            var log = new List<string>();
            Application.LogCallback callback = (message, stack, type) => log.Add(type + ": " + message);
            Application.logMessageReceived += callback;
            try
            {
                action();
            }
            finally
            {
                Application.logMessageReceived -= callback;
            }
            return log;
        }

        private static void Open(UIDefine.Name name, params object[] showParams)
        {
            UI.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = name, ShowParams = showParams });
            TestHost.Frames(0.3f);
        }

        private static void Click(Component target)
        {
            EventSystem.SendPointerClick(target.gameObject);
            TestHost.Frames(0.3f);
        }

        [Fact]
        public void ScreenOpensByNameClosesBackToTheFormerHidesAllAndAnUnconfiguredNameOpensNothing()
        {
            Start();
            try
            {
                Open(UIDefine.Name.EliminateHall);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateHall));
                Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
                Assert.Equal(new[] { UIDefine.Name.SharpPuzzleHall, UIDefine.Name.EliminateHall }, Model.FullScreenUINames);

                UI.CloseUISignal.Dispatch(UIDefine.Name.EliminateHall);
                TestHost.Frames(0.3f);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateHall));
                Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
                Assert.True(Model.GetActiveUI(UIDefine.Name.SharpPuzzleHall).Canvas.gameObject.activeInHierarchy);
                Assert.Equal(new[] { UIDefine.Name.SharpPuzzleHall }, Model.FullScreenUINames);

                UI.ShowHideAllUISignal.Dispatch(false);
                Assert.All(Model.Canvases.Values, canvas => Assert.False(canvas.gameObject.activeSelf));
                UI.ShowHideAllUISignal.Dispatch(true);
                Assert.All(Model.Canvases.Values, canvas => Assert.True(canvas.gameObject.activeSelf));
                var errors = CaptureLog(() =>
                {
                    Open(UIDefine.Name.HallMain);
                });
                Assert.Contains(errors, line => line.Contains("没有配置HallMain"));
                Assert.False(GameSession.IsShown(UIDefine.Name.HallMain));
                Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));

                Open(UIDefine.Name.EliminateHall);
                UI.ReturnToMainUISignal.Dispatch();
                TestHost.Frames(1f);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateHall));
                Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
            }
            finally
            {
                Model.IsShowWaitServerResponse = false;
            }
        }

        [Fact]
        public void MessageBoxesRunTheirOwnConfirmAndCancelCallbacksAndClose()
        {
            Start();
            var calls = new List<string>();
            UI.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(MessageBoxDictType.MessageBox3, () => calls.Add("confirm3"), () => calls.Add("cancel3")));
            TestHost.Frames(0.3f);
            var box3 = (MessageBox3UIView)Model.GetActiveUI(UIDefine.Name.MessageBox3);
            Assert.Equal("确定要这样做吗？", box3.Content.text);
            Assert.False(Model.GetActiveUI(UIDefine.Name.SharpPuzzleHall).IsBlocksRaycasts);
            Assert.Equal(new[] { UIDefine.Name.MessageBox3 }, Model.PopupUINames[UIDefine.Name.SharpPuzzleHall]);
            Click(box3.Confirm);
            Assert.Equal(new[] { "confirm3" }, calls);
            Assert.False(GameSession.IsShown(UIDefine.Name.MessageBox3));
            Assert.True(Model.GetActiveUI(UIDefine.Name.SharpPuzzleHall).IsBlocksRaycasts);
            Assert.Empty(Model.PopupUINames[UIDefine.Name.SharpPuzzleHall]);

            UI.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam
            {
                MessageBoxUIName = UIDefine.Name.MessageBox1,
                TitleString = "t1",
                ConfirmAction = () => calls.Add("confirm1"),
                CancelAction = () =>
                {
                    calls.Add("cancel1");
                    UI.CloseUISignal.Dispatch(UIDefine.Name.MessageBox1);
                },
            });
            TestHost.Frames(0.3f);
            var box1 = (MessageBox1UIView)Model.GetActiveUI(UIDefine.Name.MessageBox1);
            Assert.Equal("t1", box1.Title.text);
            Click(box1.Cancel);
            Assert.Equal(new[] { "confirm3", "cancel1" }, calls);
            Assert.False(GameSession.IsShown(UIDefine.Name.MessageBox1));

            Open(UIDefine.Name.MessageBox, (Action)(() => calls.Add("left")), (Action)(() => calls.Add("right")), "title", "tip");
            var box = (MessageBoxUIView)Model.GetActiveUI(UIDefine.Name.MessageBox);
            Assert.Equal("tip", box.TipText.text);
            Click(box.RightButton);
            Assert.Equal(new[] { "confirm3", "cancel1", "right" }, calls);
            Assert.False(GameSession.IsShown(UIDefine.Name.MessageBox));
        }

        private static GameObject FindShown(Transform parent, string prefix)
        {
            foreach (Transform child in parent)
            {
                if (child.name.StartsWith(prefix, StringComparison.Ordinal) && child.gameObject.activeInHierarchy)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        [Fact]
        public void PromptAndQiPaoShowTheirTextAndGo()
        {
            Start();
            var top = Model.GetCanvas(SortingLayerType.UITop).transform;
            var hall = Model.GetActiveUI(UIDefine.Name.SharpPuzzleHall).transform;
            UI.ShowPromptSignal.Dispatch("视频还没准备好");
            UI.QiPaoSignal.Dispatch("加油", hall);
            TestHost.Frames(0.3f);
            var prompt = FindShown(top, "Prompt");
            var qiPao = FindShown(hall, "QiPao");
            Assert.Equal("视频还没准备好", prompt.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Assert.Equal("加油", qiPao.GetComponentInChildren<UnityEngine.UI.Text>().text);
            TestHost.Frames(2.5f);
            Assert.Null(FindShown(top, "Prompt"));
            Assert.Null(FindShown(hall, "QiPao"));

            // a bubble that is not automatic waits for its Play
            var bubble = new GameObject("Bubble").AddComponent<QiPao>();
            TestHost.Frames(0.1f);
            Assert.False(bubble.IsInvoking());
            UnityEngine.Object.Destroy(bubble.gameObject);
        }

        [Fact]
        public void FlyEffectReachesItsTargetThenCallsItsEndAction()
        {
            Start();
            var hall = Model.GetActiveUI(UIDefine.Name.SharpPuzzleHall).transform;
            var from = new GameObject("From", typeof(RectTransform)).transform;
            var to = new GameObject("To", typeof(RectTransform)).transform;
            from.SetParent(hall, false);
            to.SetParent(hall, false);
            ((RectTransform)from).anchoredPosition = new Vector2(-200f, -300f);
            ((RectTransform)to).anchoredPosition = new Vector2(150f, 400f);
            // the five fly effects of the hall, pause, settlement and the Eliminate board
            var names = new[] { UIDynamicEffectName.GoldEffect, UIDynamicEffectName.BonusGoldEffect, UIDynamicEffectName.ConsumeTiLi, UIDynamicEffectName.EliminateCellFlyEffect, UIDynamicEffectName.JiFlyEffect };
            var atStart = new Dictionary<UIDynamicEffectName, Vector3>();
            var atEnd = new Dictionary<UIDynamicEffectName, Vector3>();
            var effects = names.Select(name => ManagerMediator.UIDynamicEffectManager.Open(name)
                .Play(go => atStart[name] = ((RectTransform)go.transform).anchoredPosition3D,
                    go => atEnd[name] = ((RectTransform)go.transform).anchoredPosition3D, from, to)).ToList();
            TestHost.Frames(0.2f);
            Assert.Empty(atEnd);
            TestHost.Frames(0.5f);
            foreach (UIDynamicEffectName name in names)
            {
                Assert.True(Vector3.Distance(atStart[name], new Vector3(-200f, -300f, 0f)) < 1f, name + " " + atStart[name]);
                Assert.True(Vector3.Distance(atEnd[name], new Vector3(150f, 400f, 0f)) < 1f, name + " " + atEnd[name]);
            }
            TestHost.Frames(1f);
            Assert.False(effects[0].Active);
            ManagerMediator.UIDynamicEffectManager.Destroy(UIDynamicEffectName.BonusGoldEffect);
            UnityEngine.Object.Destroy(from.gameObject);
            UnityEngine.Object.Destroy(to.gameObject);
        }

        [Fact]
        public void PlayAudioHonoursTheSoundSettingStopAndMute()
        {
            Start();
            var audio = ManagerMediator.AudioManager;
            var system = ManagerMediator.GameRecord.System;
            bool soundOn = system.IsSoundEffectOn;
            try
            {
                system.IsSoundEffectOn = false;
                audio.PlayAudio(AudioId.Close);
                TestHost.Frames(0.1f);
                Assert.False(audio.IsPlayAudio(AudioId.Close));

                system.IsSoundEffectOn = true;
                audio.SetMute(com.bribevex.SDK.Audio.AudioManager.AudioSetType.Short, true);
                audio.PlayAudio(AudioId.Close);
                audio.PlayVoice(VoiceId.Voice_JiChuan);
                TestHost.Frames(0.1f);
                Assert.True(audio.IsPlayAudio(AudioId.Close));
                Assert.True(audio.IsPlayAudio((AudioId)300001) || audio.IsPlayAudio((AudioId)300002));
                var sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
                var playing = Array.FindAll(sources, source => source.isPlaying && source.clip != null && source.clip.name.Contains("Close"));
                Assert.NotEmpty(playing);
                Assert.All(playing, source => Assert.True(source.mute));

                audio.StopAudio(AudioId.Close);
                TestHost.Frames(0.1f);
                Assert.False(audio.IsPlayAudio(AudioId.Close));
            }
            finally
            {
                audio.SetMute(com.bribevex.SDK.Audio.AudioManager.AudioSetType.Short, false);
                system.IsSoundEffectOn = soundOn;
            }
        }
        private static bool InViewport(com.bribevex.SDK.UI.UIScrollViewContent scroll, Component element)
        {
            var port = new Vector3[4];
            var corners = new Vector3[4];
            scroll.ScrollRect.viewport.GetWorldCorners(port);
            ((RectTransform)element.transform).GetWorldCorners(corners);
            return corners[0].y >= port[0].y - 0.01f && corners[1].y <= port[1].y + 0.01f;
        }

        [Fact]
        public void CollectionScrollViewLaysOutItsElementsByCellAndScrollsTheLastIntoView()
        {
            Start();
            Open(UIDefine.Name.EliminateTuJian);
            try
            {
                var view = (EliminateTuJianUIView)Model.GetActiveUI(UIDefine.Name.EliminateTuJian);
                var scroll = view.GetComponentInChildren<UISmartScrollViewContent>();
                int count = TableTemplateHallScene.HallSceenDic.Count + 1;
                Assert.Equal(10f * 2 + 220f * count + 20f * (count - 1), scroll.Content.sizeDelta.y);
                Assert.Equal(new[] { 0, 1, 2 }, scroll.ActiveElements.Select(element => element.DataIndex).OrderBy(i => i));
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(new Vector3(20f, -10f - 240f * i, 0f), view.SmartScrollView.GetByDataIndex(i).transform.localPosition);
                }
                Assert.True(InViewport(scroll, view.SmartScrollView.GetByDataIndex(0)));
                Assert.Null(view.SmartScrollView.GetByDataIndex(count - 1));

                scroll.Focus(count - 1);
                TestHost.Frames(0.3f);
                Assert.Equal(new[] { count - 3, count - 2, count - 1 }, scroll.ActiveElements.Select(element => element.DataIndex).OrderBy(i => i));
                var last = view.SmartScrollView.GetByDataIndex(count - 1);
                Assert.True(InViewport(scroll, last));
                Assert.False(InViewport(scroll, view.SmartScrollView.GetByDataIndex(count - 3)));
                Assert.True(last.GetComponent<EliminateTuJianElementView>().NoOpen.activeSelf);
            }
            finally
            {
                UI.CloseUISignal.Dispatch(UIDefine.Name.EliminateTuJian);
                TestHost.Frames(0.3f);
            }
        }

        [Fact]
        public void GuangBoRowsScrollThroughTheColumnInTurnAndTheTopNoticeShowsItsContent()
        {
            Start();
            var guangBo = Singleton<GuangBoModel>.Instance;
            var signals = Singleton<GuangBoSignalManager>.Instance.CommandSignalManager;
            var column = Model.GuangBoColumn;
            var text = column.GetComponentInChildren<UnityEngine.UI.Text>(true);
            var shown = new List<string>();
            Action<string> listener = content => shown.Add(content);
            Assert.True(TestHost.RunUntil(() => Singleton<LoginModel>.Instance.IsGuangBoShow, 10f));
            Assert.Equal(UIDefine.Name.SharpPuzzleHall, Model.GetTopActiveUI().UIName);
            signals.GuangBoColumnSignal.AddListener(listener);
            try
            {
                guangBo.StopGuangBo();
                guangBo.PlayGuangBo();
                TestHost.Frames(4.5f);
                Assert.Empty(shown);
                Assert.False(column.activeSelf);
                TestHost.Frames(1f);
                Assert.Equal(new[] { "恭喜升级！" }, shown);
                Assert.True(column.activeSelf);
                Assert.Equal("恭喜升级！", text.text);
                float startX = ((RectTransform)text.transform).anchoredPosition.x;
                TestHost.Frames(1f);
                Assert.True(((RectTransform)text.transform).anchoredPosition.x < startX);

                TestHost.Frames(9f);
                Assert.Single(shown);
                Assert.False(column.activeSelf);
                Assert.True(TestHost.RunUntil(() => shown.Count == 2, 5f));
                Assert.Equal(new[] { "恭喜升级！", "欢迎来到游戏，祝您游戏愉快！" }, shown);
                Assert.True(column.activeSelf);
                Assert.Equal("欢迎来到游戏，祝您游戏愉快！", text.text);

                guangBo.StopGuangBo();
                Assert.False(column.activeSelf);
                TestHost.Frames(15f);
                Assert.Equal(2, shown.Count);

                signals.TopNoticeSignal.Dispatch("系统公告");
                TestHost.Frames(0.5f);
                Assert.True(Model.TopNotice.gameObject.activeSelf);
                Assert.Equal("系统公告", Model.TopNotice.txt_content.text);
                TestHost.Frames(6f);
                Assert.False(Model.TopNotice.gameObject.activeSelf);
            }
            finally
            {
                signals.GuangBoColumnSignal.RemoveListener(listener);
                guangBo.StopGuangBo();
            }
        }
    }
}
