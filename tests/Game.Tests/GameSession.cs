using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game started once for the whole test run, the way the example starts it; the first start meets the
    /// server down (the shell's retry box), then the server comes up and the player confirms.
    /// </summary>
    public static class GameSession
    {
        /// <summary>
        /// Kept from the first start so other tests can check the retry box's text.
        /// </summary>
        public static string RetryBoxText;
        private static bool s_Started;

        public static void Start()
        {
            // Every test calls Start, but the server-down first start can only happen once per
            // run. Later calls return at once and share the same running game.
            if (s_Started)
            {
                return;
            }
            s_Started = true;
            TestHost.Frames(0);
            // The server is stopped before the first scene loads so that the shell shows its retry
            // box.
            StubServer.Stop();
            Example.FirstScene.Load();
            var box = Singleton<com.bribevex.shell.UIManager>.Instance.ShellMessageBoxUiView;
            Assert.True(TestHost.RunUntil(() => box.gameObject.activeSelf));
            RetryBoxText = box.Tip.text;
            // The server must be up before Confirm is clicked, or the retry would find it down
            // again.
            StubServer.Start();
            EventSystem.SendPointerClick(box.transform.Find("Confirm").gameObject);
            // Startup has finished only when the hall is shown and the shell object is gone.
            Assert.True(TestHost.RunUntil(() => IsShown(UIDefine.Name.SharpPuzzleHall) && null == Object.FindObjectOfType<com.bribevex.shell.Shell>()));
        }

        public static bool IsShown(UIDefine.Name name)
        {
            return Singleton<UIModel>.Instance.IsUIActive(name);
        }
    }
}
