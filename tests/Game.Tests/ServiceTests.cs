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
            Assert.True(percents[0] < 1f);
            Assert.Equal(1f, percents[percents.Count - 1]);
        }

        [Fact]
        public void DelayedActionFiresAfterItsTimeAndStoppedGroupNever()
        {
            bool fired = false, stopped = false;
            ManagerMediator.TaskQueueManager.DelayAction(() => fired = true, 0.5f, "keep");
            ManagerMediator.TaskQueueManager.DelayAction(() => stopped = true, 0.5f, "drop");
            ManagerMediator.TaskQueueManager.StopGroup("drop");
            for (int i = 0; i < 10; i++)
            {
                ManagerMediator.TaskQueueManager.Tick(1f / 30f);
            }
            Assert.False(fired);
            for (int i = 0; i < 30; i++)
            {
                ManagerMediator.TaskQueueManager.Tick(1f / 30f);
            }
            Assert.True(fired);
            Assert.False(stopped);
        }

        [Fact]
        public void PlayerPrefsSystemValuesSurviveAnEngineRestart()
        {
            var prefs = Singleton<PlayerPrefsSystem>.Instance;
            prefs.SetInt("test.int", 42);
            prefs.SetValueList("test.list", new[] { 3, 1, 2 });
            EngineLoop.Reset();
            Assert.Equal(42, prefs.GetInt("test.int"));
            Assert.Equal(new[] { 3, 1, 2 }, prefs.GetValueList("test.list", 3, -1));
            Assert.Equal(-1, prefs.GetInt("test.missing"));
        }

        [Fact]
        public void LzmaFileRoundTripsByteForByte()
        {
            var data = new byte[200000];
            new System.Random(7).NextBytes(data);
            Array.Clear(data, 0, 100000);
            string input = TestHost.TempFile("lzma.in"), packed = TestHost.TempFile("lzma.pack"), output = TestHost.TempFile("lzma.out");
            File.WriteAllBytes(input, data);
            long lastProcessed = 0;
            LZMAFile.Compress(input, packed, (a, b) => lastProcessed = Math.Max(lastProcessed, a));
            Assert.True(new FileInfo(packed).Length < data.Length);
            LZMAFile.DeCompress(packed, output, null);
            Assert.Equal(data, File.ReadAllBytes(output));
            Assert.True(lastProcessed > 0);
        }

        [Fact]
        public void LzmaFileThreadedDecompressReportsProgressOnFrames()
        {
            var data = new byte[300000];
            new System.Random(3).NextBytes(data);
            string input = TestHost.TempFile("lzma2.in"), packed = TestHost.TempFile("lzma2.pack"), output = TestHost.TempFile("lzma2.out");
            File.WriteAllBytes(input, data);
            LZMAFile.Compress(input, packed, null);
            var go = new GameObject("host");
            var host = go.AddComponent<HostBehaviour>();
            bool done = false;
            long reported = 0;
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

        private class HostBehaviour : MonoBehaviour
        {
        }
    }
}
