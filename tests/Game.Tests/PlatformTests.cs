/*
 * Drives the running game through its platform glue (SDK callback JSON, the login and real-name
 * screens, the FeiDou web calls, device queries and the escape key) and checks the model and UI
 * state each step leaves behind. Every test first calls GameSession.Start, which starts the game
 * only once, so all tests share one live session and its singletons. Each test changes state
 * through model fields, signals or SDK callbacks, advances the game with TestHost.Frames or
 * RunUntil, and then reads LoginModel, UIModel and the game record. The private helpers at the end
 * open and close screens by name, click buttons, and run coroutines to completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.bribevex;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.Player;
using com.bribevex.Context.UI;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Because every test works on the same running game, each test saves the fields it touches
    /// before changing them and restores them in finally. Each test then checks that
    /// SharpPuzzleHall is still shown, so later tests start from the same screen.
    /// </summary>
    public class PlatformTests
    {
        [Fact]
        public void SdkJsonSetsPlatformLogsInAndRelogsAndMalformedJsonIsRefused()
        {
            // Listeners are added before the callback object exists and are removed in finally, so
            // a failing assertion cannot leave them attached to the shared signals.
            GameSession.Start();
            var model = Singleton<LoginModel>.Instance;
            var signals = Singleton<LoginSignalManager>.Instance.CommandSignalManager;
            string account = model.AccountId, password = model.Password;
            var sdkData = model.SDKData;
            var platform = AllSDKManager.PlatformId;
            bool haveLogin = AllSDKManager.haveLogin;
            var entered = new List<bool>();
            int relogins = 0;
            Action<bool> onEnter = isDefault => entered.Add(isDefault);
            Action onRelogin = () => relogins++;
            signals.LoginEnterSignal.AddListener(onEnter);
            signals.ReloginSignal.AddListener(onRelogin);
            // Each callback is passed to OnSDKCallBack as a JSON string, the same shape the native
            // SDK side sends.
            var sdk = new GameObject("SDKCallBack").AddComponent<AllSDKCallBack>();
            try
            {
                // An initsdk action takes its platform from the "platform" key, so "yyb" maps to
                // Platform.YYB.
                sdk.OnSDKCallBack("{\"result\":true,\"action\":\"initsdk\",\"platform\":\"yyb\"}");
                Assert.Equal(Platform.YYB, AllSDKManager.PlatformId);

                // A successful login copies userId into AccountId, clears Password and switches
                // the platform to the one named in the JSON. It raises LoginEnterSignal once with
                // false, which is recorded in entered.
                sdk.OnSDKCallBack("{\"result\":true,\"action\":\"login\",\"platform\":\"huawei\",\"userId\":\"sdk-user-7\"}");
                Assert.Equal("sdk-user-7", model.AccountId);
                Assert.Equal(string.Empty, model.Password);
                Assert.Equal(Platform.HuaWei, AllSDKManager.PlatformId);
                Assert.Equal(new[] { false }, entered);

                // The platform is set back to YYB before logout, so the logout below runs with the
                // same platform as the first initsdk.
                sdk.OnSDKCallBack("{\"result\":true,\"action\":\"initsdk\",\"platform\":\"yyb\"}");
                // The wait flag is raised first so that the assertion after logout shows that
                // logout clears it, in addition to raising ReloginSignal once.
                Singleton<UIModel>.Instance.IsShowWaitServerResponse = true;
                sdk.OnSDKCallBack("{\"result\":true,\"action\":\"logout\"}");
                Assert.Equal(1, relogins);
                Assert.False(Singleton<UIModel>.Instance.IsShowWaitServerResponse);

                // The reward adds the "gold" value to the role. With a starting gold of 100, the
                // expected value is 135. The success popup needs a few frames to open, which is
                // why the test waits half a second.
                int gold = ManagerMediator.GameRecord.Role.Gold;
                sdk.OnSDKCallBack("{\"result\":true,\"action\":\"tuiaReward\",\"gold\":35}");
                TestHost.Frames(0.5f);
                Assert.True(GameSession.IsShown(UIDefine.Name.GetSomethingSuccess));
                Assert.Equal(gold + 35, ManagerMediator.GameRecord.Role.Gold);

                // When result is false, the callback leaves the account unchanged and does not
                // raise another enter signal, even though a userId is present.
                sdk.OnSDKCallBack("{\"result\":false,\"action\":\"login\",\"userId\":\"other\"}");
                Assert.Equal("sdk-user-7", model.AccountId);
                Assert.Single(entered);

                var before = model.SDKData;
                // The JSON is cut off before its closing brace, so parsing throws. Assert.Same
                // checks that SDKData is still the same object, which means the failed parse did
                // not replace it.
                Assert.ThrowsAny<Exception>(() => sdk.OnSDKCallBack("{\"result\":true,\"action\":\"login\""));
                Assert.Same(before, model.SDKData);
                Assert.Single(entered);
            }
            finally
            {
                signals.LoginEnterSignal.RemoveListener(onEnter);
                signals.ReloginSignal.RemoveListener(onRelogin);
                UnityEngine.Object.Destroy(sdk.gameObject);
                model.AccountId = account;
                model.Password = password;
                model.SDKData = sdkData;
                AllSDKManager.PlatformId = platform;
                AllSDKManager.haveLogin = haveLogin;
                Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
                // The reward popup is closed by name, and the frames that follow let the close
                // finish before the hall check below.
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.GetSomethingSuccess);
                TestHost.Frames(0.1f);
            }
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
        }

        [Fact]
        public void LoginScreenOpensByNameAndItsButtonsRunTheirCode()
        {
            GameSession.Start();
            var model = Singleton<LoginModel>.Instance;
            string account = model.AccountId, password = model.Password;
            var platform = AllSDKManager.PlatformId;
            var entered = new List<bool>();
            var prompts = new List<string>();
            var log = new List<string>();
            Action<bool> onEnter = isDefault => entered.Add(isDefault);
            Action<string> onPrompt = text => prompts.Add(text);
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal.AddListener(onEnter);
            Singleton<UISignalManager>.Instance.ShowPromptSignal.AddListener(onPrompt);
            Application.logMessageReceived += onLog;
            var sdk = new GameObject("SDKCallBack").AddComponent<AllSDKCallBack>();
            try
            {
                // Open waits half a second and asserts the screen is active, so GetActiveUI can
                // then cast the result to LoginUIView.
                Open(UIDefine.Name.Login);
                var view = (LoginUIView)Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Login);
                // The initsdk callback arrives after the screen is already open, and the screen
                // switches to its YYB subview in response.
                sdk.OnSDKCallBack("{\"result\":true,\"action\":\"initsdk\",\"platform\":\"yyb\"}");
                Assert.True(view.YYBLoginView.RectTransform.gameObject.activeSelf);
                Assert.False(view.NormalLoginView.RectTransform.gameObject.activeSelf);
                Click(view.YYBLoginView.QQLogin.gameObject);
                // The QQ button's SDK request is only visible through the log. The check looks for
                // the "Call SDK" line carrying yybtype "1".
                Assert.Contains(log, line => line.Contains("Call SDK") && line.Contains("\"yybtype\":\"1\""));

                // The debug subview is switched on by hand so that its Login button can be
                // clicked.
                view.DebugLoginView.RectTransform.gameObject.SetActive(true);
                view.DebugLoginView.AccountId.text = string.Empty;
                // With an empty account, the click only raises one prompt and no enter signal.
                // That prompt is the only item in prompts.
                Click(view.DebugLoginView.Login.gameObject);
                Assert.Equal(new[] { "请输入用户名" }, prompts);
                Assert.Empty(entered);
                view.DebugLoginView.AccountId.text = "debug-user";
                view.DebugLoginView.Password.text = "pw";
                // With both fields filled, the click raises the enter signal with true and copies
                // both fields into LoginModel.
                Click(view.DebugLoginView.Login.gameObject);
                Assert.Equal(new[] { true }, entered);
                Assert.Equal("debug-user", model.AccountId);
                Assert.Equal("pw", model.Password);
            }
            finally
            {
                Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal.RemoveListener(onEnter);
                Singleton<UISignalManager>.Instance.ShowPromptSignal.RemoveListener(onPrompt);
                Application.logMessageReceived -= onLog;
                UnityEngine.Object.Destroy(sdk.gameObject);
                Close(UIDefine.Name.Login);
                model.AccountId = account;
                model.Password = password;
                AllSDKManager.PlatformId = platform;
            }
            Assert.False(GameSession.IsShown(UIDefine.Name.Login));
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
        }

        [Fact]
        public void FeiDouCallsPostTheirFormsAndTakeTheErrorBranchWhenRefused()
        {
            GameSession.Start();
            var model = Singleton<LoginModel>.Instance;
            string ip = model.ip;
            string baseUrl = ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL;
            var log = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += onLog;
            try
            {
                // The ip is reset to a marker value, so the assertion after getdata shows that the
                // address came from the server's reply.
                model.ip = "unset";
                Run(ChannelSDKInterfaceGlobal.FeiDouGetData());
                Assert.Equal("127.0.0.1", model.ip);
                string user = null, password = null;
                bool failed = false;
                // Registration reports either success, through the user and password callback, or
                // failure. On success the generated user name starts with "fd", and that user is
                // then used for the login report.
                Run(ChannelSDKInterfaceGlobal.RegisterFeiDouBeforeLogin("plat-test", (u, p) => { user = u; password = p; }, () => failed = true));
                Assert.False(failed);
                Assert.StartsWith("fd", user);
                Run(ChannelSDKInterfaceGlobal.FeiDouLoginReport(user, password));
                Run(ChannelSDKInterfaceGlobal.FeiDouStartClientReport());
                // Success is checked only through the log lines, because the reports return
                // nothing else.
                Assert.Contains(log, line => line.Contains(":login report") && line.Contains("OK:"));
                Assert.Contains(log, line => line.EndsWith(":启动汇报"));
                Assert.DoesNotContain(log, line => line.Contains("飞豆平台"));

                // The stub server's control endpoint is told to refuse all four pages, so each
                // call takes its error branch. The finally block posts an empty list to undo this.
                StubServer.Post("__control/feidou", "{\"refuse\":[\"client.getdata.php\",\"client.thirdreg.php\",\"client.starts.php\",\"local.login.php\"]}");
                model.ip = "unset";
                user = null;
                Run(ChannelSDKInterfaceGlobal.FeiDouGetData());
                Run(ChannelSDKInterfaceGlobal.RegisterFeiDouBeforeLogin("plat-test", (u, p) => user = u, () => failed = true));
                Run(ChannelSDKInterfaceGlobal.FeiDouLoginReport("fd1", "x"));
                Run(ChannelSDKInterfaceGlobal.FeiDouStartClientReport());
                // After the refusals, ip keeps its marker value and registration calls only the
                // failure callback. Each call logs its own failure line, and the foreach below
                // checks all four.
                Assert.Equal("unset", model.ip);
                Assert.True(failed);
                Assert.Null(user);
                foreach (var call in new[] { "获取数据", "注册", "登录汇报", "启动汇报" })
                {
                    Assert.Contains(log, line => line.Contains("飞豆平台" + call + "失败，返回值不OK"));
                }

                // an empty answer ends each call (the start waits on getdata) and registration takes its fail branch
                string emptyServer = TestHost.TempFile("feidou-empty");
                Directory.CreateDirectory(emptyServer);
                foreach (var name in new[] { "client.getdata.php", "client.thirdreg.php", "client.starts.php", "local.login.php" })
                {
                    File.WriteAllText(Path.Combine(emptyServer, name), "");
                }
                // The base URL keeps its trailing slash because page names are added after it.
                ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL = "file://" + emptyServer + "/";
                failed = false;
                Run(ChannelSDKInterfaceGlobal.FeiDouGetData());
                Run(ChannelSDKInterfaceGlobal.RegisterFeiDouBeforeLogin("plat-test", (u, p) => user = u, () => failed = true));
                Run(ChannelSDKInterfaceGlobal.FeiDouLoginReport("fd1", "x"));
                Run(ChannelSDKInterfaceGlobal.FeiDouStartClientReport());
                Assert.Equal("unset", model.ip);
                Assert.True(failed);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                StubServer.Post("__control/feidou", "{\"refuse\":[]}");
                model.ip = ip;
                ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL = baseUrl;
            }
        }

        [Fact]
        public void RealNameCheckRefusesBadInputFailsOnTheStandInAndSortsMinorsFromAdultsWhenAccepted()
        {
            GameSession.Start();
            var system = ManagerMediator.GameRecord.System;
            string name = system.Name, idCard = system.IdCard;
            int onlineTime = system.TodayOnlineTime;
            long stopTime = system.StopTime, endTime = system.EndTime;
            var manager = Singleton<AntiAddictionManager>.Instance;
            var prompts = new List<string>();
            Action<string> onPrompt = text => prompts.Add(text);
            Singleton<UISignalManager>.Instance.ShowPromptSignal.AddListener(onPrompt);
            // Ages are counted from the server's year. With a server year of 2030, IdNumber(year -
            // 30) gives a birth year of 2000, which is asserted later as age 30.
            int year = SystemTimeManager.ConvertUTCDateTime(ManagerMediator.SystemTimeManager.ServerTime).Year;
            try
            {
                Open(UIDefine.Name.RealNameAuthentication);
                var view = (RealNameAuthenticationUIView)Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.RealNameAuthentication);
                view.NameInputField.text = string.Empty;
                view.IDNumberInputField.text = IdNumber(year - 30);
                // The first click has an empty name and the second has a 17-character ID number.
                // Each is refused with its own prompt, in that order.
                Click(view.Sure.gameObject);
                view.NameInputField.text = "张三";
                view.IDNumberInputField.text = IdNumber(year - 30).Substring(1);
                Click(view.Sure.gameObject);
                Assert.Equal(new[] { "请输入姓名！", "请输入有效的身份证号！" }, prompts);

                view.IDNumberInputField.text = IdNumber(year - 30);
                // Until a getCertificationInfo answer is set, a valid number is not accepted: the
                // screen stays open and IdCard keeps its old value.
                Click(view.Sure.gameObject);
                Assert.True(GameSession.IsShown(UIDefine.Name.RealNameAuthentication));
                Assert.Equal(idCard, system.IdCard);

                // AnswerForTest fixes what the Java class call returns. The finally block sets it
                // back to null.
                AndroidJavaClass.AnswerForTest("cn.kx.sdk.UnitySdk", "getCertificationInfo", "{\"result\":true}");
                view.IDNumberInputField.text = IdNumber(year - 10);
                Click(view.Sure.gameObject);
                // A birth year ten years back gives an age of 10, which opens the AntiAddiction
                // screen. That screen is closed with its Sure button before the adult case.
                Assert.Equal(10, manager.Age);
                Assert.True(GameSession.IsShown(UIDefine.Name.AntiAddiction));
                var antiAddiction = (AntiAddictionUIView)Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.AntiAddiction);
                Click(antiAddiction.Sure.gameObject);
                Assert.False(GameSession.IsShown(UIDefine.Name.AntiAddiction));

                view.IDNumberInputField.text = IdNumber(year - 30);
                Click(view.Sure.gameObject);
                // An accepted adult closes the screen, stores the name, and clears both the
                // anti-addiction state and EndTime.
                Assert.Equal(30, manager.Age);
                Assert.Equal("张三", system.Name);
                Assert.False(GameSession.IsShown(UIDefine.Name.RealNameAuthentication));
                Assert.False(manager.IsAntiAddictionState);
                Assert.Equal(0, manager.EndTime);

                // a guest's clock stops once the day's play time is used up
                system.TodayOnlineTime = AntiAddictionManager.GuestSecondsPerDay - 1;
                // The guest clock starts one second below the daily limit. After four seconds of
                // frames it reads exactly the limit, not the limit plus three, which shows that
                // counting stops there.
                system.StopTime = ManagerMediator.SystemTimeManager.ServerTime;
                manager.Start(false);
                TestHost.Frames(4f);
                Assert.Equal(AntiAddictionManager.GuestSecondsPerDay, system.TodayOnlineTime);
                Assert.True(manager.IsAntiAddictionState);
                Assert.True(GameSession.IsShown(UIDefine.Name.AntiAddiction));
            }
            finally
            {
                AndroidJavaClass.AnswerForTest("cn.kx.sdk.UnitySdk", "getCertificationInfo", null);
                Singleton<UISignalManager>.Instance.ShowPromptSignal.RemoveListener(onPrompt);
                Close(UIDefine.Name.AntiAddiction);
                Close(UIDefine.Name.RealNameAuthentication);
                system.Name = name;
                system.IdCard = idCard;
                system.TodayOnlineTime = onlineTime;
                system.StopTime = stopTime;
                system.EndTime = endTime;
                // The restored fields are saved as well, so the saved system record matches what
                // it was before the test.
                ManagerMediator.GameRecord.SaveSystem();
            }
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
        }

        [Fact]
        public void DeviceGlueAnswersOnTheStandInAndEscapeDoesNotQuit()
        {
            GameSession.Start();
            var device = UnitySingletonPersistent<PlatformDevice>.Instance;
            Assert.Equal(SystemInfo.deviceModel, device.DeviceModel);
            Assert.Equal(SystemInfo.operatingSystem, device.OperatingSystem);
            Assert.Equal(Application.identifier, NativeCodeGlobalInterface.GetPackageName());
            Assert.False(AllSDKManager.IsDefault);
            // Without native code behind them, the device name comes back null and the notch check
            // returns false.
            Assert.Null(NativeCodeGlobalInterface.GetDeviceName());
            Assert.False(NativeCodeGlobalInterface.IsNotchInScreen());
            var screen = ManagerMediator.ScreenDevice;
            // The design resolution is fixed at 720 by 1280 in portrait, while the current
            // resolution follows the Screen size.
            Assert.Equal(new Vector2(720, 1280), screen.DatumResolution);
            Assert.Equal(new Vector2(Screen.width, Screen.height), screen.CurrentResolution);
            Assert.False(screen.IsLandscape);

            int escapes = 0;
            Action onEscape = () => escapes++;
            UnitySingletonPersistent<InputDevice>.Instance.OnEscapeSignal.AddListener(onEscape);
            try
            {
                // Escape is held down across several frames and then released, yet only one escape
                // is counted. The hall is still shown afterward, so the escape did not quit.
                Input.SetKey(KeyCode.Escape, true);
                TestHost.Frames(0.1f);
                Input.SetKey(KeyCode.Escape, false);
                TestHost.Frames(0.1f);
            }
            finally
            {
                UnitySingletonPersistent<InputDevice>.Instance.OnEscapeSignal.RemoveListener(onEscape);
            }
            Assert.Equal(1, escapes);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
        }

        // A well-formed number with any last digit: the channel SDK verifies the rest.
        private static string IdNumber(int birthYear)
        {
            return "110101" + birthYear + "0101" + "1234";
        }

        private static void Run(IEnumerator routine)
        {
            bool done = false;
            // Then calls end only after the routine has finished. RunUntil fails the test if that
            // takes longer than 10 seconds.
            ContextEntranceUtils.StaticStartCoroutine(Then(routine, () => done = true));
            Assert.True(TestHost.RunUntil(() => done, 10f));
        }

        private static IEnumerator Then(IEnumerator routine, Action end)
        {
            // Yielding the routine waits for it to run to its end before the next line runs.
            yield return routine;
            end();
        }

        private static void Open(UIDefine.Name name)
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = name });
            // Half a second gives the screen time to build before the assertion checks that it is
            // shown.
            TestHost.Frames(0.5f);
            Assert.True(GameSession.IsShown(name));
        }

        private static void Close(UIDefine.Name name)
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(name);
            // Close does not assert anything, so finally blocks can call it even for a screen that
            // never opened.
            TestHost.Frames(0.5f);
        }

        private static void Click(GameObject target)
        {
            EventSystem.SendPointerClick(target);
            // The short wait lets the click's handlers and any prompts or signals they raise
            // finish before the caller asserts.
            TestHost.Frames(0.2f);
        }
    }
}
