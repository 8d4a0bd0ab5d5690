/*
 * Drives the SharpPuzzle game through its screens in-process and checks its rules: red-packet
 * rewards from a stub server, the hall, dragging blocks into rows that clear and score, lightning
 * blocks, revive and game over, the three items, pause and restart, and the first-game guides.
 * Board builds a saved game whose block ids, of the form x_y_length_colour, are written into every
 * cell they cover. EnterBoard opens that game, Click and Drag move it, and Settle or FramesUntil
 * wait by running game frames rather than real time. All tests share the singleton model and its
 * saved game, so every test after the first ends with ToHall, which saves an empty game.
 * DeclarationOrder runs the tests in the order they are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using com.bribevex;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.SharpPuzzle;
using com.bribevex.Context.Game.SharpPuzzle.Widget;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Game.Tests
{
    /// <summary>
    /// Names the nested orderer by its runtime name (the + marks a nested type) together with the
    /// test assembly, so xunit uses it for this class.
    /// </summary>
    [TestCaseOrderer("Game.Tests.SharpPuzzleTests+DeclarationOrder", "Game.Tests")]
    public class SharpPuzzleTests
    {
        public class DeclarationOrder : ITestCaseOrderer
        {
            public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
            {
                // Sorts by the metadata token of each test's method; for the methods of one class
                // that token follows their order in the compiled type, so the red-packet test runs
                // first.
                return testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
            }
        }

        /// <summary>
        /// Reads the shared singleton on each use, so every test sees the same model and whatever
        /// it last saved.
        /// </summary>
        private static SharpPuzzleModel Model => Singleton<SharpPuzzleModel>.Instance;

        /// <summary>
        /// Goes through Model on each read, so once EnterBoard replaces the model's data, every
        /// later use of Data sees the new board rather than a stale one.
        /// </summary>
        private static CurrentSharpPuzzleData Data => Model.CurrentSharpPuzzleData;

        // First in the class: the manager asks the server for a new red packet at most every 30 s, and
        // the board tests below also ask (after a cleared row).
        [Fact]
        public void RedPacketsAnswerNoneUntilTheServerSetsARewardThenGainAndDrawGoThrough()
        {
            GameSession.Start();
            // ToHall is only needed when the start did not end in the hall; it also clears and
            // saves an empty game.
            if (!GameSession.IsShown(UIDefine.Name.SharpPuzzleHall))
            {
                ToHall();
            }
            var manager = RedPacketManager.Instance;
            // Waits up to 10 s of frames for the manager's init; after that it must have a player
            // id and, with the stub server not yet told otherwise, no cash to hand out.
            Assert.True(TestHost.RunUntil(() => RedPacketManager.IsInitSuccess, 10f));
            Assert.False(string.IsNullOrEmpty(manager.playerId));
            Assert.False(manager.isHaveRedCash);
            var button = Find<SharpPuzzleHallUIView>().RedPacketButtonView;
            // With no cash, the button shows GetCash and hides the video-draw part, which is
            // GetAD's parent.
            Assert.True(button.GetCash.gameObject.activeSelf);
            Assert.False(button.GetAD.transform.parent.gameObject.activeSelf);
            try
            {
                // Tells the stub server to report a drawable red packet of 3000; the test later
                // expects 30 from it, so the client shows the amount divided by 100.
                StubServer.Post("__control/redpack", "{\"redPackExist\": true, \"amount\": 3000, \"drawSuccess\": true}");
                // Asks at once instead of waiting for the manager's own periodic request.
                Model.CheckRedPackage();
                Assert.True(TestHost.RunUntil(() => manager.isHaveRedCash, 10f));
                Assert.True(button.GetAD.transform.parent.gameObject.activeSelf);
                EventSystem.SendPointerClick(button.GetAD.gameObject);
                TestHost.Frames(1f);
                // The red-packet panels are children of the manager's own object.
                Transform ui = manager.transform;
                Assert.True(ui.Find("waitOpen").gameObject.activeSelf);

                // This first click on the open button comes before any video is granted, so the
                // packet must stay closed.
                Click(ui.Find("waitOpenClickButton"));
                TestHost.Frames(0.5f);
                Assert.False(ui.Find("haveOpen").gameObject.activeSelf);
                // Marks a rewarded video as watched, so the next click opens the packet, which
                // also uses up the cash flag.
                IdiomSDKManager.GrantVideoForTest();
                Click(ui.Find("waitOpenClickButton"));
                Assert.True(TestHost.RunUntil(() => ui.Find("haveOpen").gameObject.activeSelf && !manager.isHaveRedCash, 10f));
                Assert.Equal("30元", ui.Find("currRedNum").GetComponent<Text>().text);
                Assert.Equal(30f, manager.GetPlayerMoney());

                // Withdrawing fills and submits the form's three fields; afterwards a draw record
                // exists, the submitted-info panel shows and the balance drops from 30 to 0.
                Click(ui.Find("haveOpenGetCashButton"));
                TestHost.Frames(1f);
                ui.Find("nameInput").GetComponent<InputField>().text = "张三";
                ui.Find("acountInput").GetComponent<InputField>().text = "pay@example.com";
                ui.Find("phoneInput").GetComponent<InputField>().text = "13800000000";
                Click(ui.Find("subFillInfoButton"));
                Assert.True(TestHost.RunUntil(() => manager.isHaveDrawRecord, 10f));
                Assert.True(ui.Find("SubInfo").gameObject.activeSelf);
                Assert.Equal(0f, manager.GetPlayerMoney());

                // Closes both panels so later tests find no red-packet screen over the hall.
                Click(ui.Find("closeSubInfoButton"));
                Click(ui.Find("haveOpenCloseButton"));
                TestHost.Frames(1f);
            }
            finally
            {
                // Resets the stub server even when an assertion fails, so the manager's later
                // requests during the board tests find no reward.
                StubServer.Post("__control/reset", "{}");
            }
        }

        [Fact]
        public void HallEntersANewGameAndTogglesMusic()
        {
            GameSession.Start();
            if (!GameSession.IsShown(UIDefine.Name.SharpPuzzleHall))
            {
                ToHall();
            }
            var hall = Find<SharpPuzzleHallUIView>();
            // Each click on Music flips the saved setting, and MusicClose shows only while music
            // is off, so after one flip its state equals the old setting.
            bool music = ManagerMediator.GameRecord.System.IsMusicOn;
            Click(hall.Music);
            Assert.Equal(!music, ManagerMediator.GameRecord.System.IsMusicOn);
            Assert.Equal(music, hall.MusicClose.activeSelf);
            Click(hall.Music);
            Assert.Equal(music, ManagerMediator.GameRecord.System.IsMusicOn);

            // Progress 2 skips both guides: 0 gives the regular guide and 1 the craft guide, as
            // the last test shows. Reset empties the saved game so that EnterGame deals a new one.
            ManagerMediator.GameRecord.Role.GuideProgress = 2;
            Data.Reset();
            Click(hall.EnterGame);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleMain));
            Assert.True(Settle(12f));
            var view = Find<SharpPuzzleMainUIView>();
            Assert.True(view.SharpPuzzleDropView.GetRowNumber() >= 1);
            // UsingCells holds one entry per block id, so its count must match the distinct
            // non-empty ids in the data grid: the view and the data agree.
            Assert.Equal(view.SharpPuzzleDropView.UsingCells.Count, Data.CellArray.SelectMany(r => r).Where(c => c != "").Distinct().Count());
            Assert.NotEmpty(Data.ExpectBlockList);
            ToHall();
        }

        [Fact]
        public void DragFillsARowThatClearsScoresCombosAndIsSavedAcrossARestart()
        {
            // Row 9 lacks x3; block 5_8_1_5 dragged two columns left falls into it. After the clear the new row
            // "0004" (a 4-block at x3) comes in under the fallen 0_8_3_3 and 7_8_1_4: a second row, combo 2.
            var view = EnterBoard(Board("0004", "0_9_3_1", "4_9_4_2", "0_8_3_3", "5_8_1_5", "7_8_1_4", "0_7_3_6"));
            // Seeds Unity's random generator so any random choice the game makes during the chain
            // repeats from run to run.
            UnityEngine.Random.InitState(5);
            Drag(view, "5_8_1_5", -2);
            TestHost.Frames(0.4f);
            // Block ids carry their position, so the dropped block is renamed: 5_8_1_5, moved to
            // x3 and fallen to row 9, is now 3_9_1_5.
            Assert.Equal("3_9_1_5", Data.CellArray[9][3]);
            TestHost.Frames(1.2f);
            // Each cleared cell is worth 10, so the eight cells of row 9 give 80.
            Assert.Equal(80, Data.Score);
            string combo = null, title = null;
            // Polls the evaluate effect every 0.1 s, for up to 8 s, until a Combo text exists, and
            // reads the title sprite beside it at the same moment.
            for (int i = 0; i < 80 && combo == null; i++)
            {
                TestHost.Frames(0.1f);
                var text = view.SharpPuzzleDropView.EvaluateEffect.GetComponentsInChildren<Text>(true).FirstOrDefault(t => t.name == "Combo");
                combo = text != null ? text.text : null;
                title = text != null ? text.transform.parent.Find("Title").GetComponent<Image>().sprite.name : null;
            }
            Assert.Equal("x2", combo);
            Assert.Equal("Image_GuanQia_Good", title);
            Assert.True(Settle());
            // The second row clears at combo 2 and scores twice 80, so the total is 80 + 160 =
            // 240, which the best score must also reach.
            Assert.Equal(80 + 160, Data.Score);
            Assert.True(ManagerMediator.GameRecord.Role.BestScore >= 240);
            // Keys end with the colour, so this checks that the only colour-6 block left is
            // 0_9_3_6 on the bottom row.
            Assert.Equal(new[] { "0_9_3_6" }, view.SharpPuzzleDropView.UsingCells.Keys.Where(k => k.EndsWith("_6")).ToArray());

            // The test relies on opening the hall to save the game; that JSON is then compared
            // with what a restarted game loads for the model's CurrentSharpPuzzleData field.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.SharpPuzzleHall });
            TestHost.Frames(0.5f);
            var saved = Newtonsoft.Json.Linq.JObject.Parse(JsonUtility.ToJson(Data));
            var restarted = new RestartedGame();
            var loaded = Newtonsoft.Json.Linq.JObject.Parse(restarted.Json(restarted.Instance(typeof(SharpPuzzleModel).FullName), "CurrentSharpPuzzleData"));
            Assert.Equal(saved["CellRows"].ToString(), loaded["CellRows"].ToString());
            Assert.Equal(240, (int)loaded["Score"]);
            // A level set in the data shows in the main screen's Level text once the game is
            // entered again, and the 3-long colour-6 block at x0 is still on the board.
            Data.Level = 3;
            Click(Find<SharpPuzzleHallUIView>().EnterGame);
            Assert.True(Settle());
            Assert.Equal("3", Find<SharpPuzzleMainUIView>().Level.text);
            Assert.Contains(view.SharpPuzzleDropView.UsingCells.Keys, k => k.StartsWith("0_") && k.EndsWith("_3_6"));
            ToHall();
        }

        [Fact]
        public void LightningBlockInAClearedRowTakesItsNeighbours()
        {
            var view = EnterBoard(Board("0011", "0_9_2_6", "3_9_4_1", "7_9_1_2", "0_8_2_3", "3_8_1_4", "5_8_3_2", "5_7_3_5"));
            // Seeds Unity's random generator so the chain runs the same way each time.
            UnityEngine.Random.InitState(3);
            // Moves the 1-cell block at x3 of row 8 one column left, over the gap at x2 of row 9,
            // where it falls and completes the row.
            Drag(view, "3_8_1_4", -1);
            Assert.True(Settle());
            // Row: 3_9_4_1 and 7_9_1_2 (5 cells); lightning 0_9_2_6 with its neighbours 0_8_2_3 and the dropped block (5 cells).
            Assert.Equal(100, Data.Score);
            // Checks length and colour only, since surviving blocks get new ids when they fall:
            // both 2-long blocks are gone, while the 3-long colour-5 block from row 7 remains.
            Assert.DoesNotContain(view.SharpPuzzleDropView.UsingCells.Keys, k => k.EndsWith("_2_3") || k.EndsWith("_2_6"));
            Assert.Contains(view.SharpPuzzleDropView.UsingCells.Keys, k => k.EndsWith("_3_5"));
            ToHall();
        }

        [Fact]
        public void FullBoardOpensReviveVideoRevivesOnceElseGameOverRestarts()
        {
            // Puts one 1-cell block in column 0 of each of the 10 rows, with colours cycling 1 to
            // 5; for example, y = 7 gives 0_7_1_3.
            string[] tower = Enumerable.Range(0, 10).Select(y => "0_" + y + "_1_" + (y % 5 + 1)).ToArray();
            // EnterBoard must not wait for idle here; the test waits for the revive screen
            // instead.
            EnterBoard(Board("01", tower), 2, false);
            Assert.True(FramesUntil(() => GameSession.IsShown(UIDefine.Name.SharpPuzzleRevive), 6f));
            Assert.True(Data.GameOver);
            // Without a granted video, revive does nothing, and within 6 s the revive screen gives
            // way to the game-over screen.
            Click(Find<SharpPuzzleReviveUIView>().ReviveBtn);
            Assert.Equal(0, Data.ReviveCount);
            TestHost.Frames(6f);
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzleRevive));
            Assert.True(GameSession.IsShown(UIDefine.Name.GameOver));
            // Restart clears the game-over flag and the score, then deals a new game.
            Click(Find<GameOverUIView>().RestartBtn);
            Assert.False(GameSession.IsShown(UIDefine.Name.GameOver));
            Assert.False(Data.GameOver);
            Assert.Equal(0, Data.Score);
            Assert.True(Settle(12f));
            ToHall();

            EnterBoard(Board("01", tower), 2, false);
            Assert.True(FramesUntil(() => GameSession.IsShown(UIDefine.Name.SharpPuzzleRevive), 6f));
            // With a video granted, revive closes the screen, counts one revive and clears game
            // over. The board then keeps at least one row with no game over in the next 6 s.
            IdiomSDKManager.GrantVideoForTest();
            Click(Find<SharpPuzzleReviveUIView>().ReviveBtn);
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzleRevive));
            Assert.Equal(1, Data.ReviveCount);
            Assert.False(Data.GameOver);
            Assert.True(Settle());
            Assert.True(Find<SharpPuzzleMainUIView>().SharpPuzzleDropView.GetRowNumber() >= 1);
            TestHost.Frames(6f);
            Assert.False(GameSession.IsShown(UIDefine.Name.GameOver));

            // A board that has already used its one revive goes straight to game over without the
            // revive offer.
            var revived = Board("01", tower);
            revived.ReviveCount = 1;
            ToHall();
            EnterBoard(revived, 2, false);
            Assert.True(FramesUntil(() => GameSession.IsShown(UIDefine.Name.GameOver), 6f));
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzleRevive));
            ToHall();
        }

        [Fact]
        public void ItemsChangeTheBoardAndAnExhaustedItemOpensTheVideoOffer()
        {
            // Grinder: a block of 3 or more cells is split in place into smaller ones.
            var view = EnterBoard(Board("0022", "0_9_4_1", "4_9_2_2", "0_8_2_3", "0_7_1_4"));
            Assert.True(Settle());
            Click(view.GrinderBtn);
            Assert.True(Settle());
            // One use empties the grinder slot, index 2, of the fresh data.
            Assert.Equal(0, Data.items[2]);
            Assert.All(view.SharpPuzzleDropView.GetCellsByRow(9), c => Assert.True(c.BlockType < 3));
            // Index 3 of an id is the colour, so each cell of row 9 keeps its colour after the
            // split: four cells of colour 1 from the 4-block, two of colour 2, and x6 and x7 empty
            // (0).
            Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 0, 0 }, Data.CellArray[9].Select(c => c == "" ? 0 : int.Parse(c.Split('_')[3])).ToArray());
            ToHall();

            // Thunder: a block and its neighbours go.
            view = EnterBoard(Board("0022", "0_9_4_1", "4_9_3_2", "0_8_2_3", "2_8_1_4", "0_7_1_5"));
            Assert.True(Settle());
            // Copies each row before the item is used, because the data grid changes under it.
            string[][] grid = Data.CellArray.Select(r => r.ToArray()).ToArray();
            string[] removed = Removed(view, view.ThunderBtn);
            // Passes if some removed block, together with every non-empty block around it, is
            // exactly the removed set; which block the thunder strikes is left open. Both sides
            // are sorted the same way.
            Assert.Contains(removed, b => removed.SequenceEqual(Around(grid, b).Where(k => k != "").Append(b).Distinct().OrderBy(k => k)));
            Assert.True(removed.Length >= 2);
            Assert.True(Settle());
            // Thunder is slot 0, and one use empties it, so the next click on the button opens the
            // item screen.
            Assert.Equal(0, Data.items[0]);

            // Out of thunder: the item screen; its video gives one.
            Click(view.ThunderBtn);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleItem));
            var offer = Find<SharpPuzzleItemUIView>();
            // Without a granted video WatchBtn gives nothing; with one it adds a thunder, and
            // adItems[0] then reads 2.
            Click(offer.WatchBtn);
            Assert.Equal(0, Data.items[0]);
            IdiomSDKManager.GrantVideoForTest();
            Click(offer.WatchBtn);
            Assert.Equal(1, Data.items[0]);
            Assert.Equal(2, Data.adItems[0]);
            Click(offer.Quit);
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzleItem));
            ToHall();

            // Collector: every block of the colour that covers most cells goes.
            view = EnterBoard(Board("0022", "0_9_4_1", "4_9_2_2", "0_8_1_1", "6_9_1_3", "0_7_1_4"));
            Assert.True(Settle());
            // Colour 1 covers five cells (4 + 1), against two for colour 2 and one each for 3 and
            // 4, so both its blocks go and slot 1 is left empty.
            Assert.Equal(new[] { "0_8_1_1", "0_9_4_1" }, Removed(view, view.CollectorBtn));
            Assert.True(Settle());
            Assert.Equal(0, Data.items[1]);
            ToHall();
        }

        [Fact]
        public void GrinderCutsEveryLongBlockOfABoardWithThreeThenTheBoardTakesTouches()
        {
            // Three blocks here are 3 or more long (lengths 4, 3 and 3), and the grinder must cut
            // all of them, not just those in one row.
            var view = EnterBoard(Board("0022", "0_9_4_1", "4_9_3_2", "0_8_3_3", "0_7_1_4"));
            Click(view.GrinderBtn);
            Assert.True(Settle());
            Assert.All(view.SharpPuzzleDropView.UsingCells.Values, c => Assert.True(c.BlockType < 3));
            // Moves the 1-cell block at x0 of row 7 three columns right; since an id holds the
            // position, the old id disappearing shows the drag was taken.
            Drag(view, "0_7_1_4", 3);
            Assert.True(Settle());
            Assert.DoesNotContain("0_7_1_4", Data.CellArray.SelectMany(r => r));
            ToHall();
        }

        [Fact]
        public void PauseContinuesTogglesSoundAndRestartsThroughMessageBox3AndRestartPrompt()
        {
            var view = EnterBoard(Board("0022", "0_9_4_1", "4_9_3_2", "0_8_2_3", "0_7_1_4"));
            // A non-zero score shows whether continue keeps the game and whether restart clears
            // it.
            Data.Score = 50;
            Click(view.Pause);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzlePause));
            var pause = Find<SharpPuzzlePauseUIView>();
            bool music = ManagerMediator.GameRecord.System.IsMusicOn;
            Click(pause.AudioBtn);
            Assert.Equal(!music, ManagerMediator.GameRecord.System.IsMusicOn);
            Click(pause.AudioBtn);
            Assert.Equal(music, ManagerMediator.GameRecord.System.IsMusicOn);
            Click(pause.ContinueBtn);
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzlePause));
            Assert.Equal(50, Data.Score);

            Click(view.Pause);
            Click(Find<SharpPuzzlePauseUIView>().RestartBtn);
            // Restarting from pause first asks for confirmation in MessageBox3; confirming closes
            // pause and deals a new game at score 0.
            Assert.True(GameSession.IsShown(UIDefine.Name.MessageBox3));
            Click(Find<MessageBox3UIView>().Confirm);
            TestHost.Frames(1f);
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzlePause));
            Assert.Equal(0, Data.Score);
            Assert.True(Settle(12f));

            Data.Score = 70;
            Click(view.Pause);
            // Opens the restart prompt directly over the pause screen; its confirm closes both
            // screens and also resets the game.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.RestartPrompt });
            TestHost.Frames(0.2f);
            Click(Find<RestartPromptUIView>().ConfirmBtn);
            Assert.False(GameSession.IsShown(UIDefine.Name.RestartPrompt));
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzlePause));
            Assert.Equal(0, Data.Score);
            Assert.True(Settle(12f));
            ToHall();
        }

        [Fact]
        public void FirstGameTeachesOnlyTheGuidedDragThenTheTipsPageAndTheCraftGuide()
        {
            GameSession.Start();
            if (!GameSession.IsShown(UIDefine.Name.SharpPuzzleHall))
            {
                ToHall();
            }
            // A fresh save: no guide done, no game saved; the model makes the first game as at the start.
            var role = ManagerMediator.GameRecord.Role;
            role.GuideProgress = 0;
            role.CurrentSharpPuzzleData = null;
            Model.OnLoadData();
            Click(Find<SharpPuzzleHallUIView>().EnterGame);
            var view = Find<SharpPuzzleMainUIView>();
            // After 1.5 s the guide cell is on the board, the regular guide shows and pausing is
            // blocked; the start button is pressed 2.5 s later.
            TestHost.Frames(1.5f);
            Assert.True(view.SharpPuzzleDropView.UsingCells.ContainsKey(GuideManager.RegularCellIndex));
            Assert.True(view.RegularGuide.activeSelf);
            Assert.False(view.CanPause);
            TestHost.Frames(2.5f);
            Click(view.RegularGuideStartBtn);
            // A drag other than the guided one is ignored: 0_7_2_5 keeps its id, so it did not
            // move, and the progress stays 0.
            Drag(view, "0_7_2_5", 3);
            Assert.True(Settle());
            Assert.Equal("0_7_2_5", Data.CellArray[7][0]);
            Assert.Equal(0, role.GuideProgress);

            // The guided drag moves 4_8_2_1 two columns left. It raises the progress to 1, hides
            // the guide, allows pausing and opens the tips page.
            Drag(view, "4_8_2_1", -2);
            Assert.True(FramesUntil(() => GameSession.IsShown(UIDefine.Name.SharpPuzzleGuide), 8f));
            Assert.Equal(1, role.GuideProgress);
            Assert.False(view.RegularGuide.activeSelf);
            Assert.True(view.CanPause);
            Click(Find<SharpPuzzleGuideUIView>().Quit);
            Assert.False(GameSession.IsShown(UIDefine.Name.SharpPuzzleGuide));
            Assert.True(Settle());
            ToHall();

            // Entering a board with progress 1 shows the craft guide; a tap on its listener hides
            // the guide and sets the progress to 2.
            view = EnterBoard(Board("0022", "0_9_2_2", "4_9_4_3", "0_8_2_4"), 1);
            Assert.True(view.CraftGuide.activeSelf);
            Click(view.CraftTipListener);
            Assert.False(view.CraftGuide.activeSelf);
            Assert.Equal(2, role.GuideProgress);
            ToHall();
        }

        private static T Find<T>() where T : UnityEngine.Object
        {
            // Returns what FindObjectOfType gives: one active object of the type, or null when
            // none exists.
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        private static void Click(Component target)
        {
            // Runs 0.2 s of frames after the click so its handlers, and any screen they open, take
            // effect before the caller checks.
            EventSystem.SendPointerClick(target.gameObject);
            TestHost.Frames(0.2f);
        }

        // Runs game frames (not real time: nothing here waits on the network) until the condition holds.
        private static bool FramesUntil(Func<bool> condition, float maxSeconds)
        {
            // Steps in 0.1 s slices and checks once more after the loop, so a condition that turns
            // true in the last slice still counts.
            for (float t = 0f; t < maxSeconds && !condition(); t += 0.1f)
            {
                TestHost.Frames(0.1f);
            }
            return condition();
        }

        // Uses an item and returns the blocks it took, seen before the board falls and refills.
        private static string[] Removed(SharpPuzzleMainUIView view, Component itemButton)
        {
            var before = view.SharpPuzzleDropView.UsingCells.Keys.ToList();
            EventSystem.SendPointerClick(itemButton.gameObject);
            // Waits in 0.05 s steps, up to 200 of them (10 s), only until the block count drops
            // below the snapshot, so the blocks that come in afterwards are not yet counted.
            for (int i = 0; i < 200 && view.SharpPuzzleDropView.UsingCells.Count >= before.Count; i++)
            {
                TestHost.Frames(0.05f);
            }
            // Returns the keys that were in the snapshot but are no longer on the board, sorted so
            // callers can compare them with a fixed list.
            return before.Except(view.SharpPuzzleDropView.UsingCells.Keys).OrderBy(k => k).ToArray();
        }

        /// <summary>
        /// Yields the ids bordering a block on the 10-row, 8-column grid: above and below each
        /// covered cell, then left of the first and right of the last, with "" past an edge.
        /// Callers drop "" and apply Distinct. For 2_8_1_4 it yields grid[7][2], grid[9][2],
        /// grid[8][1] and grid[8][3].
        /// </summary>
        private static IEnumerable<string> Around(string[][] grid, string block)
        {
            int[] p = block.Split('_').Select(int.Parse).ToArray();
            for (int i = 0; i < p[2]; i++)
            {
                yield return p[1] > 0 ? grid[p[1] - 1][p[0] + i] : "";
                yield return p[1] < 9 ? grid[p[1] + 1][p[0] + i] : "";
            }
            yield return p[0] > 0 ? grid[p[1]][p[0] - 1] : "";
            yield return p[0] + p[2] < 8 ? grid[p[1]][p[0] + p[2]] : "";
        }

        private static void Drag(SharpPuzzleMainUIView view, string block, int columns)
        {
            // Drags from the block's screen position, 84 pixels per column, in 6 steps; negative
            // columns go left.
            Vector2 from = EventSystem.ScreenPositionOf(view.SharpPuzzleDropView.UsingCells[block].Transform.gameObject);
            EventSystem.SendDrag(view.gameObject, from, from + new Vector2(columns * 84f, 0f), 6);
            TestHost.Frames(0.3f);
        }

        // Runs the board until its chain of falls, clears and new rows has settled.
        private static bool Settle(float maxSeconds = 8f)
        {
            // The first second lets the chain start before idle is checked.
            TestHost.Frames(1f);
            for (float t = 0f; t < maxSeconds; t += 0.25f)
            {
                // Idle must hold with no pointer input queued and again half a second later, so a
                // short idle between two steps of the chain is not taken as the end.
                if (Data.GameState == GameState.Idle && !EventSystem.HasPendingPointerInput)
                {
                    TestHost.Frames(0.5f);
                    if (Data.GameState == GameState.Idle)
                    {
                        return true;
                    }
                }
                TestHost.Frames(0.25f);
            }
            // Still busy after maxSeconds (8 by default) plus the first second.
            return false;
        }

        // A saved game in progress: blocks "x_y_length_colour" and the next row (block lengths, 0 a gap).
        private static CurrentSharpPuzzleData Board(string nextRow, params string[] blocks)
        {
            GameSession.Start();
            var data = new CurrentSharpPuzzleData();
            data.Reset();
            data.Step = 1;
            foreach (string block in blocks)
            {
                int[] p = block.Split('_').Select(int.Parse).ToArray();
                for (int i = 0; i < p[2]; i++)
                {
                    // Writes the id into every cell the block covers; for example, 4_9_2_2 fills
                    // CellArray[9][4] and [9][5].
                    data.CellArray[p[1]][p[0] + i] = block;
                }
            }
            // Each digit is a block length, so "0011" becomes [0, 0, 1, 1]: two 1-cell blocks at
            // x2 and x3.
            data.ExpectBlockList = nextRow.Select(c => c - '0').ToList();
            return data;
        }

        private static SharpPuzzleMainUIView EnterBoard(CurrentSharpPuzzleData data, int guideProgress = 2, bool settle = true)
        {
            if (!GameSession.IsShown(UIDefine.Name.SharpPuzzleHall))
            {
                ToHall();
            }
            // Progress is set before entering; 2 shows neither guide.
            ManagerMediator.GameRecord.Role.GuideProgress = guideProgress;
            // Replaces the model's game, so from here on Data is this board.
            Model.CurrentSharpPuzzleData = data;
            Click(Find<SharpPuzzleHallUIView>().EnterGame);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleMain));
            // Short-circuits when settle is false, so no wait happens.
            Assert.True(!settle || Settle());
            return Find<SharpPuzzleMainUIView>();
        }

        // Back to the hall with the saved game cleared, as other tests expect to find it.
        private static void ToHall()
        {
            // Opens the hall by signal; resetting and saving afterwards leaves an empty saved game
            // for the next test.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.SharpPuzzleHall });
            TestHost.Frames(0.5f);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
            Data.Reset();
            Model.SaveData();
        }
    }
}
