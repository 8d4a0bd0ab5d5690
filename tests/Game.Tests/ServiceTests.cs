/*
 * Exercises the game's services: task queue, delay, loop and tick actions driven by explicit
 * TaskQueueManager.Tick calls; saved GameRecord and PlayerPrefsSystem data, checked by running
 * Example.dll as a separate dotnet process on a copy of the save file; LZMA and SevenZip
 * compression; LogManager level files, rotation and archiving; daily refresh observers and time
 * formatting at pinned server times; and CountDownTimeManager on the frame loop. Tests that change
 * shared state, such as the record, the server times or task groups, restore it in finally blocks
 * or stop their groups so that later tests start from the expected state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.bribevex;
using com.bribevex.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void TaskQueueRunsItsTasksInOrderWithProgress()
        {
            TestHost.Frames(0);
            var order = new List<string>();
            // Both actions are queued before Start, and the ended callback passed to Start marks
            // completion; the loop is capped at 60 ticks of 1/30 s (2 s).
            var queue = ManagerMediator.TaskQueueManager.Create("order")
                .AddTaskQueue(() => order.Add("a"), 0.2f)
                .AddTaskQueue(() => order.Add("b"), 0.2f);
            bool ended = false;
            queue.Start(() => ended = true);
            var percents = new List<float>();
            for (int i = 0; i < 60 && !ended; i++)
            {
                ManagerMediator.TaskQueueManager.Tick(1f / 30f);
                percents.Add(queue.ProcessedPercent);
            }
            Assert.True(ended);
            Assert.Equal(new[] { "a", "b" }, order);
            // ProcessedPercent, sampled after each tick, must be below 1 after the first tick and
            // exactly 1 at the end.
            Assert.True(percents[0] < 1f);
            Assert.Equal(1f, percents[percents.Count - 1]);
        }

        [Fact]
        public void DelayedActionFiresAfterItsTimeAndStoppedGroupNever()
        {
            bool fired = false, stopped = false;
            // Both delays are 0.5 s; the "drop" group is stopped before any tick, so its action
            // must never run.
            ManagerMediator.TaskQueueManager.DelayAction(() => fired = true, 0.5f, "keep");
            ManagerMediator.TaskQueueManager.DelayAction(() => stopped = true, 0.5f, "drop");
            ManagerMediator.TaskQueueManager.StopGroup("drop");
            for (int i = 0; i < 10; i++)
            {
                ManagerMediator.TaskQueueManager.Tick(1f / 30f);
            }
            // After 10 ticks (about 0.33 s) neither delay is due; after 30 more (about 1.33 s in
            // total) only "keep" has fired.
            Assert.False(fired);
            for (int i = 0; i < 30; i++)
            {
                ManagerMediator.TaskQueueManager.Tick(1f / 30f);
            }
            Assert.True(fired);
            Assert.False(stopped);
        }

        [Fact]
        public void GameRecordSettingsSurviveARestartOfTheProgram()
        {
            GameSession.Start();
            GameRecord record = ManagerMediator.GameRecord;
            string oldAccount = record.System.LastAccount;
            int oldBest = record.Role.BestScore;
            try
            {
                record.SaveAccoundInfo("svc-account", "svc-password", "1", null);
                record.Role.BestScore = 4321;
                record.Save();
                Singleton<PlayerPrefsSystem>.Instance.SetValueList("test.list", new[] { 3, 1, 2 });
                // PlayerPrefsSystem must read the list back in its stored order.
                Assert.Equal(new[] { 3, 1, 2 }, Singleton<PlayerPrefsSystem>.Instance.GetValueList("test.list", 3, -1));

                // The saved file as the next start finds it: a new process reads the System setting into its first data log.
                string data = Path.Combine(TestHost.DataPath, "restart-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(data);
                File.Copy(Path.Combine(TestHost.DataPath, "PlayerPrefs.json"), Path.Combine(data, "PlayerPrefs.json"));
                StubServer.Start();
                // The child's output must show the stored account in its log and show that the
                // hall screen was reached within the 5 s it is given.
                string log = RunExample(data, 5);
                Assert.Contains("|InitAfterHotUpdate_1|", log);
                Assert.Contains("|svc-account|", log);
                Assert.Contains("screen shown: SharpPuzzleHall(Clone)", log);
                var saved = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
                // After the child has run, the role setting must still be stored as a JSON string
                // under the role id, and the account setting under the account name.
                Assert.Equal(4321, ((RoleSetting)JsonUtil.ImportFromJsonContent((string)saved[record.RoleId.ToString()], typeof(RoleSetting))).BestScore);
                Assert.Equal("svc-password", ((AccountSetting)JsonUtil.ImportFromJsonContent((string)saved["svc-account"], typeof(AccountSetting))).LastPassword);
            }
            finally
            {
                // Restores the previous account and best score, and saves them so the shared
                // record is back in its earlier state.
                record.System.LastAccount = oldAccount;
                record.LoadAccount(oldAccount);
                record.Role.BestScore = oldBest;
                record.Save();
                // the account switch gave the record a new role object: the models take it up again as the start does
                foreach (var model in com.bribevex.Context.ContextUtils.AllModelSingletons)
                {
                    model.OnLoadData();
                }
                // EliminateModel.OnLoadData is empty: it takes the role up in LoadData, as EliminateTests.Begin does
                Singleton<com.bribevex.Context.Game.Eliminate.EliminateModel>.Instance.LoadData();
            }
        }

        [Fact]
        public void LzmaFileRoundTripsByteForByte()
        {
            // The first 100000 of the 200000 bytes are zeroed; random bytes hardly compress, so
            // the zeroed half is what lets the packed file come out smaller than the input.
            var data = new byte[200000];
            new System.Random(7).NextBytes(data);
            Array.Clear(data, 0, 100000);
            string input = TestHost.TempFile("lzma.in"), packed = TestHost.TempFile("lzma.pack"), output = TestHost.TempFile("lzma.out");
            File.WriteAllBytes(input, data);
            long lastProcessed = 0;
            // Keeps the largest first argument reported by the progress callback, which must end
            // up above zero.
            LZMAFile.Compress(input, packed, (a, b) => lastProcessed = Math.Max(lastProcessed, a));
            Assert.True(new FileInfo(packed).Length < data.Length);
            LZMAFile.DeCompress(packed, output, null);
            Assert.Equal(data, File.ReadAllBytes(output));
            Assert.True(lastProcessed > 0);
        }

        [Fact]
        public void LzmaFileThreadedDecompressReportsProgressOnFrames()
        {
            // 300000 random bytes; this test only requires a byte-exact round trip and progress
            // reported while frames run.
            var data = new byte[300000];
            new System.Random(3).NextBytes(data);
            string input = TestHost.TempFile("lzma2.in"), packed = TestHost.TempFile("lzma2.pack"), output = TestHost.TempFile("lzma2.out");
            File.WriteAllBytes(input, data);
            LZMAFile.Compress(input, packed, null);
            var go = new GameObject("host");
            var host = go.AddComponent<HostBehaviour>();
            bool done = false;
            long reported = 0;
            // DeCompressAsync is yielded inside a coroutine on a host MonoBehaviour, so it
            // advances only as EngineLoop runs frames; done flips once it finishes, within the
            // RunUntil limit of 60.
            host.StartCoroutine(Run());
            System.Collections.IEnumerator Run()
            {
                yield return LZMAFile.DeCompressAsync(packed, output, (a, b) => reported = Math.Max(reported, Math.Max(a, b)));
                done = true;
            }
            EngineLoop.Speed = 1f;
            Assert.True(EngineLoop.RunUntil(() => done, 60));
            Assert.Equal(data, File.ReadAllBytes(output));
            Assert.True(reported > 0);
        }

        [Fact]
        public void SevenZipCompressorRoundTripsAndRefusesACorruptStream()
        {
            var data = new byte[150000];
            new System.Random(11).NextBytes(data);
            // Bytes 50000 to 99999 are zeroed so the input holds both compressible and random
            // data.
            Array.Clear(data, 50000, 50000);
            string input = TestHost.TempFile("7z.in"), packed = TestHost.TempFile("7z.pack"), output = TestHost.TempFile("7z.out");
            File.WriteAllBytes(input, data);
            SevenZipCompressor.CompressFileLZMA(input, packed, "tank-2018");
            SevenZipCompressor.DecompressFileLZMA(packed, output, 9);
            Assert.Equal(data, File.ReadAllBytes(output));

            byte[] corrupt = File.ReadAllBytes(packed);
            // Every byte from offset 30 onward is overwritten with random data while the first 30
            // stay as they are.
            new System.Random(5).NextBytes(new Span<byte>(corrupt, 30, corrupt.Length - 30));
            File.WriteAllBytes(packed, corrupt);
            // The output is deleted first, so the File.Exists check shows that the failed
            // decompression left no file behind.
            File.Delete(output);
            Exception refused = Assert.ThrowsAny<Exception>(() => SevenZipCompressor.DecompressFileLZMA(packed, output, 9));
            Assert.Equal("DataErrorException", refused.GetType().Name);
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void LogManagerWritesLevelsToTheirFilesRotatesAtItsSizeAndCompressesToLzma()
        {
            GameSession.Start();
            LogManager logs = LogManager.Instance;
            string dir = Path.Combine(Application.persistentDataPath, "log");
            TestHost.Frames(0.1f);
            // The files are read right after these calls with no frame in between, so each write
            // must already be on disk. Warning and Error must each go only to their own file; with
            // DebugLogInReleaseBuild off, Log is dropped while LogInfo is still written to
            // Log.log.
            LogManager.LogWarning("svc-warning-marker");
            LogManager.LogError("svc-error-marker");
            logs.DebugLogInReleaseBuild = false;
            LogManager.Log("svc-hidden-marker");
            LogManager.LogInfo("svc-info-marker");
            logs.DebugLogInReleaseBuild = true;
            Assert.Contains("svc-warning-marker", File.ReadAllText(Path.Combine(dir, "Warning.log")));
            Assert.Contains("svc-error-marker", File.ReadAllText(Path.Combine(dir, "Error.log")));
            Assert.DoesNotContain("svc-error-marker", File.ReadAllText(Path.Combine(dir, "Warning.log")));
            Assert.Contains("svc-info-marker", File.ReadAllText(Path.Combine(dir, "Log.log")));
            Assert.DoesNotContain("svc-hidden-marker", File.ReadAllText(Path.Combine(dir, "Log.log")));

            // Before the UI watch is enabled and started, PrintWatch returns -1; after a 20 ms
            // sleep it must report at least 15, leaving room for timer granularity.
            Assert.Equal(-1, logs.PrintWatch(LogManager.StopWatchType.UI, "svc"));
            logs.IsPrintUIStopWatch = true;
            logs.StartWatch(LogManager.StopWatchType.UI);
            System.Threading.Thread.Sleep(20);
            Assert.True(logs.PrintWatch(LogManager.StopWatchType.UI, "svc") >= 15);
            logs.IsPrintUIStopWatch = false;

            // Each write is 400000 characters; three of them make 1.2 million, past 1048576, so a
            // rotated Log_*.log must appear by the third write. It must be larger than 1 MiB, and
            // Log.log, if present, must be smaller.
            string big = new string('x', 400000);
            for (int i = 0; i < 3 && Directory.GetFiles(dir, "Log_*.log").Length == 0; i++)
            {
                LogManager.Log(big);
            }
            string[] rotated = Directory.GetFiles(dir, "Log_*.log");
            Assert.Single(rotated);
            Assert.True(new FileInfo(rotated[0]).Length > 1048576);
            Assert.True(!File.Exists(Path.Combine(dir, "Log.log")) || new FileInfo(Path.Combine(dir, "Log.log")).Length < 1048576);

            // Clearing old archives first makes Assert.Single count only this run's archive, a
            // single .log.lzma holding the merged text of the log files, including the warning
            // marker and the rotated content.
            logs.DeleteLogZipFiles();
            bool done = false;
            new GameObject("LogHost").AddComponent<HostBehaviour>().StartCoroutine(Compress());
            System.Collections.IEnumerator Compress()
            {
                yield return logs.CompressAllLogFiles();
                done = true;
            }
            Assert.True(TestHost.RunUntil(() => done, 30));
            string[] zips = logs.GetLogZipFiles();
            Assert.Single(zips);
            Assert.EndsWith(".log.lzma", zips[0]);
            string merged = TestHost.TempFile("logs.merged");
            LZMAFile.DeCompress(zips[0], merged, null);
            string text = File.ReadAllText(merged);
            Assert.Contains("svc-warning-marker", text);
            Assert.Contains(big, text);
            logs.DeleteLogZipFiles();
        }

        [Fact]
        public void DailyObserversFireOnceAcrossMidnightAndTimesFormat()
        {
            GameSession.Start();
            SystemTimeManager time = ManagerMediator.SystemTimeManager;
            SystemTimeManager centre = ManagerMediator.CentreServerSystemTimeManager;
            // Both server clocks are pinned to two seconds before midnight; one Tick there must
            // not fire the observer.
            long evening = SystemTimeManager.ConvertDateTimeToUTC(new DateTime(2020, 1, 1, 23, 59, 58));
            int daily = 0, centreDaily = 0;
            try
            {
                time.ServerTime = evening;
                centre.ServerTime = evening;
                ManagerMediator.DailyRefreshTimeManager.AddZeroObserver(() => daily++);
                ManagerMediator.CentreServerDailyRefreshTimeManager.AddZeroObserver(() => centreDaily++);
                ManagerMediator.DailyRefreshTimeManager.Tick();
                Assert.Equal(0, daily);
                // After moving 4000 forward, two ticks must fire the main observer exactly once;
                // the centre observer must not fire until its clock is at 6000, and then only once
                // over two ticks.
                time.ServerTime = evening + 4000;
                centre.ServerTime = evening + 4000;
                ManagerMediator.DailyRefreshTimeManager.Tick();
                ManagerMediator.DailyRefreshTimeManager.Tick();
                ManagerMediator.CentreServerDailyRefreshTimeManager.Tick();
                Assert.Equal(1, daily);
                Assert.Equal(0, centreDaily);
                centre.ServerTime = evening + 6000;
                ManagerMediator.CentreServerDailyRefreshTimeManager.Tick();
                ManagerMediator.CentreServerDailyRefreshTimeManager.Tick();
                Assert.Equal(1, centreDaily);

                long thursday = evening + 4000;
                // NeedReset is false while the server time is the given moment itself, and true
                // once the server time is set to one second past midnight on a later day, whose
                // midnight GetStartTimeOfToday must then return.
                Assert.False(time.NeedReset(1, TimeSpan.Zero, thursday));
                time.ServerTime = SystemTimeManager.ConvertDateTimeToUTC(new DateTime(2020, 1, 6, 0, 0, 1));
                Assert.True(time.NeedReset(1, TimeSpan.Zero, thursday));
                Assert.Equal(SystemTimeManager.ConvertDateTimeToUTC(new DateTime(2020, 1, 6)), time.GetStartTimeOfToday());
            }
            finally
            {
                // Puts both clocks back to the current time so later tests do not run at the
                // pinned moment.
                time.ServerTime = SystemTimeManager.ConvertDateTimeToUTC(DateTime.Now);
                centre.ServerTime = SystemTimeManager.ConvertDateTimeToUTC(DateTime.Now);
            }
            // 3725 = 3600 + 120 + 5 gives 01:02:05; 90061 = 86400 + 3600 + 60 + 1 gives 01 in each
            // of the four two-digit fields; the pinned moment formats as month 01 and day 01.
            Assert.Equal("01:02:05", SystemTimeManager.GetTimeHourMinuteSecondFormat(3725));
            Assert.Equal("01天01时01分01秒", SystemTimeManager.GetTimeDayMinuteSecondFormat(90061));
            Assert.Equal("01月01日", SystemTimeManager.GetTimeMonthDayFormat(evening));
        }

        [Fact]
        public void CountDownTicksDownOnTheFrameLoop()
        {
            GameSession.Start();
            var ticks = new List<int>();
            // A 5 s countdown with a callback per tick; after 3.5 s the first value must be 5,
            // there must be at least three values, the last must be between 1 and 3, and the
            // values must never rise.
            CountDownTimeManager.Instance.AddEveryDelegateToTimeCalc("svc-countdown", 5f, left => ticks.Add(left));
            TestHost.Frames(3.5f);
            CountDownTimeManager.Instance.RemoveFromTimeCalc("svc-countdown");
            Assert.Equal(5, ticks[0]);
            Assert.True(ticks.Count >= 3);
            Assert.InRange(ticks[ticks.Count - 1], 1, 3);
            for (int i = 1; i < ticks.Count; i++)
            {
                Assert.True(ticks[i] <= ticks[i - 1]);
            }
        }

        [Fact]
        public void LoopAndTickActionsRunUntilTheirGroupStops()
        {
            TaskQueueManager tasks = ManagerMediator.TaskQueueManager;
            int loops = 0, ticks = 0;
            bool ended = false;
            // The assertion below requires the true flag to run the loop action once at once; over
            // 30 ticks (1 s) at 0.25 s it then runs 3 or 4 more times, depending on float
            // rounding.
            tasks.LoopAction(() => loops++, 0.25f, true, "svc-loop");
            // The tick action runs on each tick for 0.5 s, about 15 ticks at 1/30 s (hence the
            // range 14 to 17), and then calls its end action.
            tasks.TickAction(delta => ticks++, () => ended = true, 0.5f, "svc-tick");
            Assert.Equal(1, loops);
            for (int i = 0; i < 30; i++)
            {
                tasks.Tick(1f / 30f);
            }
            Assert.InRange(loops, 4, 5);
            Assert.True(ended);
            Assert.InRange(ticks, 14, 17);
            // Once its group is stopped, the loop count must not change over another second of
            // ticks.
            tasks.StopGroup("svc-loop");
            for (int i = 0; i < 30; i++)
            {
                tasks.Tick(1f / 30f);
            }
            Assert.InRange(loops, 4, 5);
        }

        private static string RunExample(string dataPath, int seconds)
        {
            // Starts Example.dll under dotnet with the run length in seconds as its argument;
            // PERSISTENT_DATA_PATH points the child at the copied data folder.
            var info = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + seconds)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["PERSISTENT_DATA_PATH"] = dataPath;
            using (var process = System.Diagnostics.Process.Start(info))
            {
                // Stderr is read asynchronously while stdout is read to its end, so neither
                // redirected pipe can fill and block the child; the result is stdout followed by
                // stderr.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }

        /// <summary>
        /// An empty MonoBehaviour that gives the tests a component to start coroutines on.
        /// </summary>
        private class HostBehaviour : MonoBehaviour
        {
        }
    }
}
