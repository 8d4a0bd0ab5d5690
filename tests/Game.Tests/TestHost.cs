using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Sets the stand-in engine up as a fresh host would: its own save folder, frames as fast as they run.
    /// </summary>
    public static class TestHost
    {
        public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "bribevex-tests-" + Environment.ProcessId);

        static TestHost()
        {
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
            EngineLoop.Speed = 0f;
        }

        public static void Frames(float seconds)
        {
            EngineLoop.Speed = 0f;
            EngineLoop.Run(seconds);
        }

        public static string TempFile(string name)
        {
            return Path.Combine(DataPath, name);
        }
    }
}
