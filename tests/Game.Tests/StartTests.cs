using System;
using System.Diagnostics;
using System.IO;
using com.bribevex.Context;
using com.bribevex;
using strange.extensions.context.impl;
using com.bribevex.Context.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void RetryAfterTheServerWasDownResumesTheStartToTheHall()
        {
            GameSession.Start();
            Assert.Equal("无法链接热更服务器，是否重连?", GameSession.RetryBoxText);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
            foreach (var root in new[] { "UIRoot", "GuangBoRoot", "LoginRoot", "PlayerRoot", "SceneRoot", "SharpPuzzleRoot", "EliminateRoot" })
            {
                Assert.NotNull(ContextEntranceUtils.EntranceRoot.transform.Find(root).GetComponent<ContextView>().Context);
            }
            Assert.Equal(6, ContextUtils.AllModelSingletons.Count);
        }

        [Fact]
        public void ExampleStartLogsEveryStepToTheHall()
        {
            StubServer.Start();
            string log = RunExample(8);
            Assert.Contains("开始下载http://127.0.0.1:8765/block/config/android/appinfo.json", log);
            Assert.Contains("InjectFix: no patch", log);
            Assert.Contains("screen shown: SharpPuzzleHall(Clone)", log);
            Assert.Contains("shell: destroyed", log);
            Assert.DoesNotContain("读取表格文件失败", log);
            Assert.DoesNotContain("没有配置", log);
            Assert.DoesNotContain("screen shown: MessageBox3", log);
        }

        [Fact]
        public void NewerForcedVersionOpensMessageBox3AfterTheHall()
        {
            StubServer.Start();
            string appInfo = File.ReadAllText(Path.Combine(TestHost.RepoRoot, "stubs", "server", "cdn", "block", "config", "android", "appinfo.json"));
            StubServer.Post("__control/appinfo", appInfo.Replace("\"ForceUpdate\": \"0\"", "\"ForceUpdate\": \"1\"").Replace("\"Version\": \"1.0.0\"", "\"Version\": \"1.2.0\""));
            try
            {
                string log = RunExample(8);
                Assert.Contains("screen shown: SharpPuzzleHall(Clone)", log);
                Assert.Contains("screen shown: MessageBox3(Clone)", log);

                // an appinfo that does not list this package forces no update, and the start still ends
                StubServer.Post("__control/appinfo", appInfo.Replace("\"com.bribevex.shell\"", "\"com.bribevex.other\""));
                log = RunExample(8);
                Assert.Contains("shell: destroyed", log);
                Assert.DoesNotContain("screen shown: MessageBox3", log);
            }
            finally
            {
                StubServer.Post("__control/reset", "{}");
            }
        }

        private static string RunExample(int seconds)
        {
            string data = Path.Combine(TestHost.DataPath, "example-" + Guid.NewGuid().ToString("N"));
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + seconds)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["PERSISTENT_DATA_PATH"] = data;
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }
    }
}
