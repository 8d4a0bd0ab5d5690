using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Sets the stand-in engine up as a fresh host would: its own save folder, the repo's resources.
    /// </summary>
    public static class TestHost
    {
        public static readonly string RepoRoot = FindRoot();
        public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "bribevex-tests-" + Environment.ProcessId);

        // The tests use the fixed port of stubs/server: one test run at a time on a machine.
        private static readonly FileStream s_RunLock = TakeRunLock();

        static TestHost()
        {
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
            Environment.SetEnvironmentVariable("RESOURCES_PATH", Path.Combine(RepoRoot, "src", "Resources"));
            EngineLoop.Speed = 0f;
        }

        private static FileStream TakeRunLock()
        {
            while (true)
            {
                try
                {
                    return new FileStream(Path.Combine(Path.GetTempPath(), "bribevex-tests.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        private static string FindRoot([CallerFilePath] string path = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", ".."));
        }

        public static void Frames(float seconds)
        {
            EngineLoop.Speed = 0f;
            EngineLoop.Run(seconds);
        }

        /// <summary>Runs frames in real time (the game waits on real HTTP) until the condition holds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 20f)
        {
            EngineLoop.Speed = 1f;
            return EngineLoop.RunUntil(condition, maxSeconds);
        }

        public static string TempFile(string name)
        {
            return Path.Combine(DataPath, name);
        }
    }

    /// <summary>
    /// The loopback server of stubs/server, started and stopped by the tests that need it.
    /// </summary>
    public static class StubServer
    {
        public const string BaseUrl = "http://127.0.0.1:8765/";
        private static Process s_Process;
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public static void Start()
        {
            TestHost.Frames(0);
            if (s_Process != null && !s_Process.HasExited)
            {
                return;
            }
            s_Process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(TestHost.RepoRoot, "stubs", "server", "server.py") + "\" 8765 --exit-with-stdin")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            s_Process.ErrorDataReceived += (sender, e) => { };
            s_Process.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Stop();
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    if (s_Client.GetAsync(BaseUrl + "__control/ping").Result.IsSuccessStatusCode)
                    {
                        return;
                    }
                }
                catch (AggregateException)
                {
                }
                System.Threading.Thread.Sleep(100);
            }
            throw new InvalidOperationException("stubs/server did not start");
        }

        public static void Stop()
        {
            if (s_Process != null && !s_Process.HasExited)
            {
                s_Process.Kill();
                s_Process.WaitForExit();
            }
            s_Process = null;
        }

        public static string Post(string path, string json)
        {
            var answer = s_Client.PostAsync(BaseUrl + path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            Assert.True(answer.IsSuccessStatusCode, path);
            return answer.Content.ReadAsStringAsync().Result;
        }
    }
}
