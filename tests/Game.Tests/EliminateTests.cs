/*
 * End-to-end xUnit tests that play the elimination game through its screens, sending pointer
 * clicks and drags and advancing frames. They cover the endless game, the level game, pause,
 * stamina, the turntable, the collection, and the model's rules. Each test starts the session and
 * calls Begin, which snapshots the shared role and marks the guides as done. Each test's finally
 * block calls End, which closes the screens, restores the role, saves, and checks that only one
 * screen is left. Deal writes the board and the three pieces straight into the model and asks the
 * screen to redraw. Place drags a piece from its slot to a board cell with simulated pointer
 * events. The model is a shared singleton, so state left behind by one test reaches the next
 * unless it is restored.
 */
using System;
using com.bribevex;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.Eliminate;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class EliminateTests
    {
        /// <summary>
        /// Every access returns the same shared instance, so values set in one test persist until
        /// End restores them.
        /// </summary>
        private static EliminateModel Model
        {
            get { return Singleton<EliminateModel>.Instance; }
        }

        [Fact]
        public void HallStartsTheEndlessGameWhereADragPlacesClearsScoresAndEndsInReviveThenSettlement()
        {
            GameSession.Start();
            string saved = Begin();
            try
            {
                var hall = OpenHall();
                int tiLi = Model.Role.TiLi;
                // Starting a game from the hall should spend one stamina and open the main screen
                // with all three piece slots ready.
                EventSystem.SendPointerClick(hall.GoToAnswer.gameObject);
                TestHost.Frames(2);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateMain));
                Assert.Equal(tiLi - 1, Model.Role.TiLi);
                var view = UnityEngine.Object.FindObjectOfType<EliminateMainUIView>();
                Assert.All(view.EliminatePartViews, p => Assert.Equal(EliminateCellElementView.EliminateCellState.Sure, p.EliminateCellState));

                // row y=0 and column x=0 full but for (0,0); pieces: single, 3x3, single
                Deal(10, (x, y) => (x == 0) != (y == 0), 1, 13, 1);
                int integral = Model.CurrentEliminateData.Integral, grow = Model.CurrentEliminateData.GrowUpLevel, gold = Model.Role.Gold;
                // Slot 1 holds the 3x3 piece, which cannot fit at (0,0) because (1,0) and (0,1)
                // are filled. It stays unused and its slot returns to the ready state.
                Place(view, view.EliminatePartRectTransformss, view.CheckPoint, view.SelectedEliminatePart, view.EliminateDropView.RectTransform, 1, 0, 0);
                Assert.False(Model.CurrentEliminateData.PartsIsUsed[1]);
                Assert.Equal(EliminateCellElementView.EliminateCellState.Sure, view.EliminatePartViews[1].EliminateCellState);
                // The single fills (0,0) and completes row 0 and column 0 together: 19 distinct
                // cells, 2 lines, times 5, which is 190 points.
                Place(view, view.EliminatePartRectTransformss, view.CheckPoint, view.SelectedEliminatePart, view.EliminateDropView.RectTransform, 0, 0, 0);
                Assert.True(Model.CurrentEliminateData.PartsIsUsed[0]);
                Assert.Equal(integral + (2 * 10 - 1) * 2 * 5, Model.CurrentEliminateData.Integral);
                Assert.Equal(grow + 1, Model.CurrentEliminateData.GrowUpLevel);
                // Clearing two lines at once raises the growth level by one and pays the first
                // entry of ActorLevelGolds.
                Assert.Equal(gold + ManagerMediator.ConfigManager.GameConstantsConfig.ActorLevelGolds[0], Model.Role.Gold);
                Assert.Empty(Model.GetRemainEliminateCellDatas());

                // two holes in every row and column: the single fits but clears nothing, then neither 3x3 fits
                Deal(10, (x, y) => x != y && y != (x + 1) % 10, 1, 13, 13);

                // the game is saved as it goes: the program started again loads the same board, score and pieces
                var restarted = new RestartedGame();
                // A second program instance reads the saved record, and its model's
                // CurrentEliminateData must serialize to the same JSON as the live one.
                Assert.Equal(JsonUtility.ToJson(Model.CurrentEliminateData), restarted.Json(restarted.Instance(typeof(EliminateModel).FullName), "CurrentEliminateData"));
                Assert.Equal(80, Model.GetRemainEliminateCellDatas().Count);
                // After the single is placed, neither remaining 3x3 piece fits anywhere, so the
                // game offers the ThenPlay screen.
                Place(view, view.EliminatePartRectTransformss, view.CheckPoint, view.SelectedEliminatePart, view.EliminateDropView.RectTransform, 0, 0, 0);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateThenPlay));
                var thenPlay = UnityEngine.Object.FindObjectOfType<EliminateThenPlayUIView>();
                // Without a granted video the ThenPlay button does nothing and the screen stays
                // open; Skip goes on to settlement.
                EventSystem.SendPointerClick(thenPlay.ThenPlay.gameObject);
                TestHost.Frames(0.5f);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateThenPlay));
                EventSystem.SendPointerClick(thenPlay.Skip.gameObject);
                TestHost.Frames(0.5f);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateThenPlay));
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateSettlement));
                Assert.True(Model.CurrentEliminateData.IsCompleteTarget);
                var settlement = UnityEngine.Object.FindObjectOfType<EliminateSettlementUIView>();
                int points = Model.CurrentEliminateData.Integral;
                // The settlement gold is the score divided by GeneralGetGoldParameter and rounded
                // up. For example, 190 points over a divisor of 100 give 2.
                Assert.Equal((int)Math.Ceiling(points / (double)ManagerMediator.ConfigManager.GameConstantsConfig.GeneralGetGoldParameter), settlement.GoldCount);
                gold = Model.Role.Gold;
                EventSystem.SendPointerClick(settlement.GetGold.gameObject);
                // With no video granted, the video button adds nothing, so only GetGold's
                // GoldCount lands.
                EventSystem.SendPointerClick(settlement.WatchVideoGetGold.gameObject);
                TestHost.Frames(0.5f);
                Assert.Equal(gold + settlement.GoldCount, Model.Role.Gold);
                IdiomSDKManager.GrantVideoForTest();
                // Once a video is granted, the video button adds a further GoldCount times
                // WatchVideoGetGoldParameter.
                EventSystem.SendPointerClick(settlement.WatchVideoGetGold.gameObject);
                TestHost.Frames(0.5f);
                Assert.Equal(gold + settlement.GoldCount * (1 + ManagerMediator.ConfigManager.GameConstantsConfig.WatchVideoGetGoldParameter), Model.Role.Gold);
                EventSystem.SendPointerClick(settlement.Home.gameObject);
                TestHost.Frames(1);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateMain));
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateHall));
            }
            finally
            {
                End(saved);
            }
        }

        /// <summary>
        /// Shrinks the board and stamina limits through the shared config and restores both values
        /// in finally.
        /// </summary>
        [Fact]
        public void LevelGameOnEightByEightPassesItsTargetWithBonusTimeAndGoesToTheNextLevel()
        {
            GameSession.Start();
            var constants = ManagerMediator.ConfigManager.GameConstantsConfig;
            int maxTiLi = constants.MaxTiLiCount, cells = constants.CellMaxCount;
            string saved = Begin();
            try
            {
                constants.MaxTiLiCount = 10;
                constants.CellMaxCount = 8;
                // With TargetLevel set, the hall starts the level game on the second main screen
                // instead of the endless one.
                Model.Role.TargetLevel = 1;
                var hall = OpenHall();
                EventSystem.SendPointerClick(hall.GoToAnswer.gameObject);
                TestHost.Frames(2);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateMain2));
                Assert.Equal(64, Model.CurrentEliminateData.CellDatas.Count);
                Assert.False(Model.CheckIsPassLevel());

                // home from the pause screen, then the hall resumes the level without spending stamina again
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<EliminateMain2UIView>().Pause.gameObject);
                TestHost.Frames(0.5f);
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<EliminatePauseUIView>().Home.gameObject);
                TestHost.Frames(1);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateMain2));
                hall = UnityEngine.Object.FindObjectOfType<EliminateHallUIView>();
                // After going home mid-level, the hall shows the resume marker and reopens the
                // game without charging stamina.
                Assert.True(hall.GoToAnswerBack.activeSelf);
                int spent = Model.Role.TiLi;
                EventSystem.SendPointerClick(hall.GoToAnswer.gameObject);
                TestHost.Frames(2);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateMain2));
                Assert.Equal(spent, Model.Role.TiLi);
                var view = UnityEngine.Object.FindObjectOfType<EliminateMain2UIView>();

                // row y=0 full but for (0,0), two loose cells left over for the bonus
                Deal(8, (x, y) => (y == 0 && x > 0) || (y == 5 && (x == 3 || x == 4)), 1, 1, 1);
                int level = Model.Role.Level, gold = Model.Role.Gold, tiLi = Model.Role.TiLi;
                Place(view, view.EliminatePartRectTransformss, view.CheckPoint, view.SelectedEliminatePart, view.EliminateDrop2View.RectTransform, 0, 0, 0);
                // One line of 8 cells times 5 gives 40 points, which meets the level's target.
                Assert.Equal(8 * 5, Model.CurrentEliminateData.Integral);
                Assert.True(Model.CheckIsPassLevel());
                // Eight frames give the bonus time to score the 2 loose cells at 5 each and pay 2
                // gold before settlement opens.
                TestHost.Frames(8);
                Assert.Equal(8 * 5 + 2 * 5, Model.CurrentEliminateData.Integral);
                Assert.Equal(gold + 2, Model.Role.Gold);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateSettlement));
                var settlement = UnityEngine.Object.FindObjectOfType<EliminateSettlementUIView>();
                Assert.True(settlement.NextLevel.activeSelf);
                Assert.Equal(level + 1, Model.Role.Level);
                Assert.Equal(2, Model.DataLevel);

                // GoOn starts the next level: one stamina is spent, and the score and target flag
                // begin again.
                EventSystem.SendPointerClick(settlement.GoOn.gameObject);
                TestHost.Frames(2);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateSettlement));
                Assert.Equal(tiLi - 1, Model.Role.TiLi);
                Assert.False(Model.CurrentEliminateData.IsCompleteTarget);
                Assert.Equal(0, Model.CurrentEliminateData.Integral);
            }
            finally
            {
                constants.MaxTiLiCount = maxTiLi;
                constants.CellMaxCount = cells;
                End(saved);
            }
        }

        [Fact]
        public void PauseContinuesRestartsAndGoesHomeAndTheRefreshHintWantsAVideo()
        {
            GameSession.Start();
            string saved = Begin();
            try
            {
                var hall = OpenHall();
                EventSystem.SendPointerClick(hall.GoToAnswer.gameObject);
                TestHost.Frames(2);
                var view = UnityEngine.Object.FindObjectOfType<EliminateMainUIView>();
                // Fills only the left half of the bottom row, so no line is complete and the score
                // set next comes only from this line.
                Deal(10, (x, y) => y == 9 && x < 5, 1, 13, 1);
                Model.CurrentEliminateData.Integral = 77;

                EventSystem.SendPointerClick(view.Pause.gameObject);
                TestHost.Frames(0.5f);
                var pause = UnityEngine.Object.FindObjectOfType<EliminatePauseUIView>();
                // Continuing from pause keeps the game as it was, score included.
                EventSystem.SendPointerClick(pause.Start.gameObject);
                TestHost.Frames(0.5f);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminatePause));
                Assert.Equal(77, Model.CurrentEliminateData.Integral);

                int tiLi = Model.Role.TiLi;
                EventSystem.SendPointerClick(view.Pause.gameObject);
                TestHost.Frames(0.5f);
                pause = UnityEngine.Object.FindObjectOfType<EliminatePauseUIView>();
                // Restart asks for confirmation in MessageBox3. Confirming clears the board and
                // score and spends one stamina.
                EventSystem.SendPointerClick(pause.Restart.gameObject);
                TestHost.Frames(0.5f);
                Assert.True(GameSession.IsShown(UIDefine.Name.MessageBox3));
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<MessageBox3UIView>().Confirm.gameObject);
                TestHost.Frames(2);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminatePause));
                Assert.Equal(0, Model.CurrentEliminateData.Integral);
                Assert.Empty(Model.GetRemainEliminateCellDatas());
                Assert.Equal(tiLi - 1, Model.Role.TiLi);

                int times = Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes;
                EventSystem.SendPointerClick(view.RefreshParts.gameObject);
                TestHost.Frames(0.5f);
                var hint = UnityEngine.Object.FindObjectOfType<EliminateHintUIView>();
                // The refresh hint needs a video. Without one the hint stays open and the refresh
                // count is unchanged; with one the hint closes and one refresh is used.
                EventSystem.SendPointerClick(hint.Confirm.gameObject);
                TestHost.Frames(0.5f);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateHint));
                Assert.Equal(times, Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes);
                IdiomSDKManager.GrantVideoForTest();
                EventSystem.SendPointerClick(hint.Confirm.gameObject);
                TestHost.Frames(0.5f);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateHint));
                Assert.Equal(times - 1, Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes);

                EventSystem.SendPointerClick(view.Pause.gameObject);
                TestHost.Frames(0.5f);
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<EliminatePauseUIView>().Home.gameObject);
                TestHost.Frames(1);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateMain));
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateHall));
            }
            finally
            {
                End(saved);
            }
        }

        [Fact]
        public void StaminaAtZeroOpensGetTiLiWhichWantsAVideoAndTimeRestoresIt()
        {
            GameSession.Start();
            string saved = Begin();
            try
            {
                var hall = OpenHall();
                // SetTiLi takes a signed change, so subtracting the current value brings stamina
                // to exactly zero.
                Model.SetTiLi(-Model.Role.TiLi);
                Assert.Equal(0, Model.Role.TiLi);
                // At zero stamina the hall opens GetTiLi instead of the game.
                EventSystem.SendPointerClick(hall.GoToAnswer.gameObject);
                TestHost.Frames(2);
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateMain));
                Assert.True(GameSession.IsShown(UIDefine.Name.GetTiLi));
                var getTiLi = UnityEngine.Object.FindObjectOfType<GetTiLiUIView>();
                EventSystem.SendPointerClick(getTiLi.GetTiLi.gameObject);
                TestHost.Frames(0.5f);
                Assert.Equal(0, Model.Role.TiLi);
                IdiomSDKManager.GrantVideoForTest();
                EventSystem.SendPointerClick(getTiLi.GetTiLi.gameObject);
                TestHost.Frames(0.5f);
                Assert.False(GameSession.IsShown(UIDefine.Name.GetTiLi));
                Assert.Equal(ManagerMediator.ConfigManager.GameConstantsConfig.LookVideoGetTiLiCount, Model.Role.TiLi);

                // one recovery period passes: the hall's stamina countdown gives one back
                Model.Role.RecoverTiLiEndTime -= ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime * SystemTimeManager.MilliSecondsPerSecond;
                TestHost.Frames(2);
                Assert.Equal(ManagerMediator.ConfigManager.GameConstantsConfig.LookVideoGetTiLiCount + 1, Model.Role.TiLi);
            }
            finally
            {
                End(saved);
            }
        }

        [Fact]
        public void TurntableSpinsOnAVideoAndResetsByDayAndTheCollectionOpensDetailsAndRewardBox()
        {
            GameSession.Start();
            string saved = Begin();
            try
            {
                Model.Role.RemainTimesTurntable = 0;
                // A last spin time equal to now keeps the count at 0. One day earlier refills it
                // to the daily maximum.
                Model.Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
                Model.InitTurntableTimes();
                Assert.Equal(0, Model.Role.RemainTimesTurntable);
                Model.Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime - SystemTimeManager.MilliSecondsPerDay;
                Model.InitTurntableTimes();
                int max = ManagerMediator.ConfigManager.GameConstantsConfig.MaxTimesTurntableEveryDay;
                Assert.Equal(max, Model.Role.RemainTimesTurntable);

                var hall = OpenHall();
                EventSystem.SendPointerClick(hall.Turntable.gameObject);
                TestHost.Frames(0.5f);
                Assert.True(hall.TurntableView.RectTransform.gameObject.activeSelf);
                // A spin needs a video. Without one the count stays the same; with one it drops by
                // one and the pointer spins.
                EventSystem.SendPointerClick(hall.StartTurn.gameObject);
                TestHost.Frames(0.5f);
                Assert.Equal(max, Model.Role.RemainTimesTurntable);
                IdiomSDKManager.GrantVideoForTest();
                EventSystem.SendPointerClick(hall.StartTurn.gameObject);
                TestHost.Frames(1);
                Assert.Equal(max - 1, Model.Role.RemainTimesTurntable);
                Assert.True(hall.Pointer.Spinning);
                TestHost.Frames(4);
                Assert.False(hall.Pointer.Spinning);
                Assert.True(GameSession.IsShown(UIDefine.Name.GetSomethingSuccess));
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<GetSomethingSuccessUIView>().Ok.gameObject);
                TestHost.Frames(0.5f);
                // a second start while the wheel spins does not change where it stops
                int stoppedAt = -1;
                // Spins the pointer directly with a callback that records the index it stops on.
                // The second StartTurn, sent while the first spin runs, must be ignored, so the
                // pointer stops at 2, not 5.
                hall.Pointer.Init(index => stoppedAt = index);
                hall.Pointer.StartTurn(1, 2, 8);
                hall.Pointer.StartTurn(1, 5, 8);
                TestHost.Frames(1.5f);
                Assert.Equal(2, stoppedAt);
                EventSystem.SendPointerClick(hall.CloseTurntable.gameObject);
                TestHost.Frames(0.5f);
                Assert.False(GameSession.IsShown(UIDefine.Name.GetSomethingSuccess));
                Assert.False(hall.TurntableView.RectTransform.gameObject.activeSelf);

                bool music = ManagerMediator.GameRecord.System.IsMusicOn;
                // Each click toggles the music setting, and the close icon shows while music is
                // off.
                EventSystem.SendPointerClick(hall.Music.gameObject);
                TestHost.Frames(0.2f);
                Assert.Equal(!music, ManagerMediator.GameRecord.System.IsMusicOn);
                Assert.Equal(music, hall.MusicClose.activeSelf);
                EventSystem.SendPointerClick(hall.Music.gameObject);
                TestHost.Frames(0.2f);
                Assert.Equal(music, ManagerMediator.GameRecord.System.IsMusicOn);

                // six upgrades finish the first scene of the collection and open the second
                Model.Role.Gold = 1000;
                // Six upgrades cost 40+60+80+100+120+60 = 460, which leaves 540 of the 1000 gold
                // and moves the collection to scene 2 at scene level 7.
                for (int i = 0; i < 6; i++)
                {
                    EventSystem.SendPointerClick(hall.SceneUpgrade.gameObject);
                    TestHost.Frames(0.2f);
                }
                TestHost.Frames(1.5f);
                Assert.Equal(7, Model.Role.SceneLevel);
                Assert.Equal(2, Model.CurrentSceneId);
                Assert.Equal(1000 - (40 + 60 + 80 + 100 + 120 + 60), Model.Role.Gold);
                Assert.True(hall.SceneCanGetReward.activeSelf);

                EventSystem.SendPointerClick(hall.Scene.gameObject);
                TestHost.Frames(0.5f);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateTuJian));
                EliminateTuJianElementView first = null;
                // Keeps the last collection element whose reward marker is active.
                foreach (var element in UnityEngine.Object.FindObjectsOfType<EliminateTuJianElementView>())
                {
                    if (element.CanGetReward.activeSelf)
                    {
                        first = element;
                    }
                }
                EventSystem.SendPointerClick(first.Click.gameObject);
                TestHost.Frames(0.5f);
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateTuJianDetails));
                var details = UnityEngine.Object.FindObjectOfType<EliminateTuJianDetailsUIView>();
                Assert.Equal(1, details.SceneId);
                // Collecting records scene 1's box as taken, shows the reward screen, and leaves
                // no reward waiting.
                EventSystem.SendPointerClick(details.Get.gameObject);
                TestHost.Frames(4);
                Assert.Contains(1, Model.Role.GetBoxSceneIds);
                Assert.True(GameSession.IsShown(UIDefine.Name.GetSomethingSuccess));
                Assert.False(Model.IsCanGetRewardLvXingJi());
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<GetSomethingSuccessUIView>().Ok.gameObject);
                TestHost.Frames(0.5f);
                EventSystem.SendPointerClick(details.Cancel.gameObject);
                TestHost.Frames(0.5f);
                EventSystem.SendPointerClick(UnityEngine.Object.FindObjectOfType<EliminateTuJianUIView>().Cancel.gameObject);
                TestHost.Frames(0.5f);
                Assert.False(GameSession.IsShown(UIDefine.Name.GetSomethingSuccess));
                Assert.False(GameSession.IsShown(UIDefine.Name.EliminateTuJian));
                Assert.True(GameSession.IsShown(UIDefine.Name.EliminateHall));
            }
            finally
            {
                End(saved);
            }
        }

        [Fact]
        public void RulesCountCrossingLinesOnceAndKeepLevelsStaminaAndSavesInBounds()
        {
            GameSession.Start();
            var constants = ManagerMediator.ConfigManager.GameConstantsConfig;
            string saved = Begin();
            try
            {
                // two rows and a column cleared by one vertical domino: lines, score, growth, gold and colours
                Model.CurrentEliminateData.Reset();
                var cells = Model.CurrentEliminateData.CellDatas;
                foreach (var cell in cells)
                {
                    cell.PartsTemplateId = ((cell.Y == 2 || cell.Y == 3) != (cell.X == 5)) ? 1 : -1;
                }
                // Piece 2 is a vertical domino. At (5,2) it fills both holes. At (4,2) the cell is
                // taken, and at (5,9) the piece would run off the board, so both of those return
                // null.
                var match = Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(5, 2), Model.EliminatePartDatas[2]);
                Assert.Null(Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(4, 2), Model.EliminatePartDatas[2]));
                Assert.Null(Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(5, 9), Model.EliminatePartDatas[2]));
                foreach (var cell in match)
                {
                    cell.PartsTemplateId = 3;
                }
                var lines = Model.GetSureEliminateCellDatas(match);
                // The lists at indices 1 and 2 hold row cells and those at 3 and 4 hold column
                // cells, and the larger count in each pair gives the number of lines.
                int rows = Math.Max(lines[1].Count, lines[2].Count), columns = Math.Max(lines[3].Count, lines[4].Count);
                Assert.Equal(2, rows);
                Assert.Equal(1, columns);
                int gold = Model.Role.Gold;
                Model.AddColorCount(lines);
                Model.AddIntegral(rows, columns);
                Model.EliminateCellDatas(lines);
                // 30 cells in three lines, less the 2 crossings counted once, leave 28. Then 28 ×
                // 3 lines × 5 gives 420.
                Assert.Equal((3 * 10 - 2) * 3 * 5, Model.CurrentEliminateData.Integral);
                Assert.Equal(2, Model.CurrentEliminateData.GrowUpLevel);
                Assert.Equal(gold + 2 * constants.ActorLevelGolds[0], Model.Role.Gold);
                // All 28 cleared cells are counted under the Cheng and Hong colours together.
                Assert.Equal(28, Model.CurrentEliminateData.ColorCounts[(int)ColorType.Cheng] + Model.CurrentEliminateData.ColorCounts[(int)ColorType.Hong]);
                Assert.Empty(Model.GetRemainEliminateCellDatas());

                // past the last level row the game picks random rows from 260 up, never the same twice running
                int rowCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateEliminateLevel>();
                // Targets the last table row. Going past it draws random rows between 260 and the
                // row count, and each draw must differ from the row stored just before it.
                Model.Role.TargetLevel = rowCount;
                Model.NextLevel(false, true);
                Assert.Equal(rowCount, Model.DataLevel);
                for (int i = 0; i < 6; i++)
                {
                    int last = Model.Role.RandomTargetLevel;
                    Model.NextLevel(true, true);
                    Assert.InRange(Model.DataLevel, 260, rowCount);
                    Assert.NotEqual(last, Model.DataLevel);
                }

                // stamina: spending and a prize set the recovery end, time gives back one per period, extra stamina is spent first
                Model.SetTiLi(constants.MaxTiLiCount);
                Model.SetTiLi(-3);
                Model.AddItem(4, 1);
                Model.SetTiLiAndStartRecoverTime();
                Assert.Equal(constants.MaxTiLiCount - 2, Model.Role.TiLi);
                // Backdating by one period plus 5 seconds restores exactly one stamina, giving
                // max-1.
                Model.Role.RecoverTiLiEndTime -= constants.EveryoneTiLiRecoverTime * SystemTimeManager.MilliSecondsPerSecond + 5000L;
                Model.SetTiLiAndStartRecoverTime();
                Assert.Equal(constants.MaxTiLiCount - 1, Model.Role.TiLi);
                // The extra stamina added here is spent first, so spending one leaves ExtraTiLi at
                // 1 and TiLi at max-1, and recovery adds nothing.
                Model.AddItem(4, 2, true);
                Model.SetTiLi(-1);
                Assert.Equal(1, Model.Role.ExtraTiLi);
                Assert.Equal(constants.MaxTiLiCount - 1, Model.Role.TiLi);
                Model.SetTiLiAndStartRecoverTime();
                Assert.Equal(constants.MaxTiLiCount - 1, Model.Role.TiLi);
                // Adding 5 caps stamina at the maximum and clears the recovery end time to 0.
                Model.SetTiLi(5);
                Assert.Equal(constants.MaxTiLiCount, Model.Role.TiLi);
                Assert.Equal(0, Model.Role.RecoverTiLiEndTime);

                // a saved game with unknown pieces gets new ones; one from a board of another size starts afresh
                Model.CurrentEliminateData.IsCompleteTarget = false;
                // An out-of-range piece index is saved; after loading, every index must be valid
                // and every piece must be present.
                Model.CurrentEliminateData.PartDataIndexs = new[] { 99, 0, 0 };
                Model.SaveData();
                Model.LoadData();
                Assert.All(Model.CurrentEliminateData.PartDataIndexs, index => Assert.InRange(index, 0, Model.EliminatePartDatas.Count - 1));
                Assert.All(Model.CurrentEliminateData.EliminatePartDatas, part => Assert.NotNull(part));
                int side = constants.CellMaxCount;
                // A board saved at side 8 and loaded at the configured side must come back as a
                // fresh board with side × side cells.
                constants.CellMaxCount = 8;
                Model.CurrentEliminateData.Reset();
                Model.SaveData();
                constants.CellMaxCount = side;
                Model.LoadData();
                Assert.Equal(side * side, Model.CurrentEliminateData.CellDatas.Count);
            }
            finally
            {
                End(saved);
            }
        }

        private static string Begin()
        {
            // other tests may have switched the record's account (a new role object): take the record's role up as the start does
            Model.LoadData();
            // A JSON snapshot of the role, which End writes back over the same role object.
            string saved = JsonUtility.ToJson(Model.Role);
            // Marks every beginner guide as done so tutorials do not take over the simulated
            // input.
            Model.Role.BeginnerGuidFirstPlayGame = true;
            Model.Role.BeginnerGuidFirstEliminateOneLine = true;
            Model.Role.BeginnerGuidFirstEliminateMuiltLine = true;
            Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint = true;
            Model.Role.BeginnerGuidFirstEnterLevel = true;
            Model.Role.BeginnerGuidFirstUpgadeScene = true;
            // From this state the tests expect the first hall click to start a new game and spend
            // stamina.
            Model.CurrentEliminateData.IsCompleteTarget = true;
            return saved;
        }

        private static void End(string saved)
        {
            // Closes the dialogs first, then the game screens, and the hall last, each only if it
            // is shown.
            foreach (UIDefine.Name name in new[] { UIDefine.Name.EliminateSettlement, UIDefine.Name.EliminateThenPlay, UIDefine.Name.EliminateHint, UIDefine.Name.EliminatePause, UIDefine.Name.GetTiLi, UIDefine.Name.GetSomethingSuccess, UIDefine.Name.EliminateTuJianDetails, UIDefine.Name.EliminateTuJian, UIDefine.Name.EliminateMain, UIDefine.Name.EliminateMain2, UIDefine.Name.EliminateHall })
            {
                if (GameSession.IsShown(name))
                {
                    Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(name);
                }
            }
            TestHost.Frames(3);
            // Overwrites the existing role object instead of replacing it, so anything holding
            // that role sees the restored values. The record is then saved and reloaded.
            JsonUtility.FromJsonOverwrite(saved, Model.Role);
            ManagerMediator.GameRecord.Save();
            Model.LoadData();
            string shown = "";
            foreach (UIDefine.Name name in Enum.GetValues(typeof(UIDefine.Name)))
            {
                shown += GameSession.IsShown(name) ? name + " " : "";
            }
            // After cleanup, the only screen left open must be SharpPuzzleHall.
            Assert.Equal("SharpPuzzleHall ", shown);
        }

        private static EliminateHallUIView OpenHall()
        {
            // Opens the hall through the UI signal and waits one frame for it to show.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.EliminateHall });
            TestHost.Frames(1);
            Assert.True(GameSession.IsShown(UIDefine.Name.EliminateHall));
            return UnityEngine.Object.FindObjectOfType<EliminateHallUIView>();
        }

        // Fills the board where the rule says, deals the three pieces by template id and lets the game screen redraw.
        private static void Deal(int side, Func<int, int, bool> filled, params int[] parts)
        {
            var data = Model.CurrentEliminateData;
            for (int i = 0; i < data.CellDatas.Count; i++)
            {
                // Cells are stored row by row: index i is x = i % side, y = i / side. With side
                // 10, index 23 is (3,2).
                data.CellDatas[i].PartsTemplateId = filled(i % side, i / side) ? 1 : -1;
            }
            for (int i = 0; i < 3; i++)
            {
                // The values in parts are 1-based template ids, so id 13 selects entry 12 of the
                // model's piece list.
                data.EliminatePartDatas[i] = Model.EliminatePartDatas[parts[i] - 1];
                data.PartDataIndexs[i] = parts[i] - 1;
                data.PartsIsUsed[i] = false;
            }
            Singleton<EliminateSignalManager>.Instance.ViewSignalManager.EliminateRefreshtSignal.Dispatch();
            TestHost.Frames(0.2f);
        }

        // A finger presses piece `part`, drags it until the piece's check point is over board cell (x, y), and lifts.
        private static void Place(EliminateBaseUIView view, RectTransform[] factories, Transform checkPoint, RectTransform selected, RectTransform board, int part, int x, int y)
        {
            Camera camera = Singleton<UIModel>.Instance.UI2DCamera;
            Vector2 from = EventSystem.ScreenPositionOf(factories[part].gameObject);
            // The pointer is pressed at the slot's screen position but sent to the whole view,
            // which decides which piece is picked up.
            EventSystem.SendPointerDown(view.gameObject, from);
            TestHost.Frames(0.1f);
            // The check point's offset from the selected piece is subtracted, so the check point,
            // not the piece's origin, lands on the cell.
            Vector3 offset = checkPoint.position - selected.position;
            int step = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            // Cell centres sit at (x+0.5)·step right and (y+0.5)·step down in the board's local
            // space. For (2,1) that is (2.5·step, −1.5·step).
            Vector3 world = board.TransformPoint(new Vector3((x + 0.5f) * step, -(y + 0.5f) * step, 0f)) - offset;
            Vector2 to = RectTransformUtility.WorldToScreenPoint(camera, world);
            // A move to the halfway point comes first, so a drag is under way before the pointer
            // reaches the target and is released there.
            EventSystem.SendPointerMove(Vector2.Lerp(from, to, 0.5f));
            EventSystem.SendPointerMove(to);
            EventSystem.SendPointerUp(null, to);
            TestHost.Frames(0.3f);
        }
    }
}
