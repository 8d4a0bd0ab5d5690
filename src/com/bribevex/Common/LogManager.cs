/*
 * Routes the game's log messages through Unity's logger and copies every Unity log message into a
 * separate file for each severity; those files roll over past 1 MiB and can later be merged and
 * compressed into an archive folder. Static wrappers add a severity prefix and a timestamp under
 * one shared lock, then pass the text to Debug and to an optional console delegate. The
 * logMessageReceived handler then appends the text to the category file. A second group of members
 * times named steps with stopwatches gated by two print flags and gathers UI timings and atlas use
 * into per-UI reports and a line list, which are written out on request. Other helpers scan UI
 * prefabs under Resources for sprite and atlas use, and record frame rates while combat status is
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using Debug = UnityEngine.Debug;
using LogType = UnityEngine.LogType;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    /// <summary>
    ///  日志管理
    /// </summary>
    public class LogManager : Singleton<LogManager>
    {
        public const long Recvtime = 150; // 接受网络包时间 ms
        /// <summary>
        /// When false, the private writers skip both Debug output and the console delegate, so
        /// messages sent through this class never reach the log files either; Unity messages raised
        /// elsewhere are still written by OutPutLog.
        /// </summary>
        public bool IsShowLog = true;
        /// <summary>
        /// Only Log and LogFormat read this flag: they drop the message when it is false and the
        /// build is not a development build. The other levels ignore it.
        /// </summary>
        public bool DebugLogInReleaseBuild = true;

        /// <summary>
        /// Receives each message that passes through the private writers; the field keeps whatever
        /// handler SetAddLogInConsoleDelegate last assigned.
        /// </summary>
        public delegate void AddLogInConsoleDelegate(ConsoleLogData logData);//定义委托;

        /// <summary>
        /// The value handed to the console delegate: the Unity severity plus the message object,
        /// already prefixed.
        /// </summary>
        public struct ConsoleLogData
        {
            public UnityEngine.LogType Type;//log类型
            public object ConsoleLog;//输出的文本
        }

        /// <summary>
        /// Event ids for LogDataInfo; each data record contains both the numeric value and the
        /// member name, so renaming or renumbering a member changes the logged output.
        /// </summary>
        public enum DaDianDefine : int
        {
            InitAfterHotUpdate_1 = 1,
            Login_2 = 2,
            LoginSDK_3 = 3,
            LoginResult_4 = 4,
            Enter_5 = 5,
            PlayBattle0_6 = 6,
            PlayStory2_7 = 7,
        }

        /// <summary>
        /// Shared by all static logging wrappers so that formatting and dispatch of one message
        /// never interleave with another. Monitor locks are reentrant, so LogDataInfo can call
        /// LogError while it holds this lock.
        /// </summary>
        private static readonly object s_LogLock = new object();
        /// <summary>
        /// Backing field for PlayCombatStatus; AddFPSData records samples only while it is true.
        /// </summary>
        private bool _PlayCombatStatus = false;

        /// <summary>
        /// Time.time at the moment PlayCombatStatus was last set to true. It is static, so every
        /// instance shares it.
        /// </summary>
        public static float _oldTime;

        /// <summary>
        /// Single console subscriber; while it is null, AddLogInConsole returns without doing
        /// anything.
        /// </summary>
        private AddLogInConsoleDelegate _addLogInConsoleDelegate;//委托实例

        #region LogRemake
        // 日志存放路径
        private readonly string _logStorePath;
        // 过期日志打包存储路径
        private readonly string _logZipStorePath;
        /// <summary>
        /// Name of the UI whose existing report was last marked complete by an InitAfterShow timing
        /// in PrintWatch.
        /// </summary>
        private string _lastUInameStr = string.Empty;
        // 分类日志文件路径
        private readonly string[] _logFilePath;
        // 当日有多少分类日志文件
        private readonly int[] _logFileCount = new int[(int)LogType.Exception + 1];
        // 分类日志文件锁
        private readonly Dictionary<string, object> _logFileLocker = new Dictionary<string, object> { { Path.ChangeExtension(LogType.Assert.ToString(), "log"), new object() }, { Path.ChangeExtension(LogType.Error.ToString(), "log"), new object() }, { Path.ChangeExtension(LogType.Warning.ToString(), "log"), new object() }, { Path.ChangeExtension(LogType.Log.ToString(), "log"), new object() }, { Path.ChangeExtension(LogType.Exception.ToString(), "log"), new object() } };
        #endregion
        //监控报告
        private readonly Dictionary<string, StopWatchPrefabPerReport> _reports = new Dictionary<string, StopWatchPrefabPerReport>();
        /// <summary>
        /// Enables the UI and Monitoring stopwatches. Either this flag or IsPrintScneStopWatch also
        /// enables the unkeyed frame stopwatch and atlas collection.
        /// </summary>
        public bool IsPrintUIStopWatch;
        /// <summary>
        /// Enables the PreloadScene and PreloadSceneSingleDetail stopwatches.
        /// </summary>
        public bool IsPrintScneStopWatch;

        ///WATCH
        private readonly string _watchLogPath;
        /// <summary>
        /// Lines gathered by PrintWatch and GetObjAtlas; outPutStopWatchLog writes them to
        /// watchLog.txt and OnDestroy clears them.
        /// </summary>
        private readonly List<string> _watchLogList = new List<string>();
        /// <summary>
        /// Filled by AddFPSData in step with _palyComboatFpsTime, so the same index in both lists
        /// refers to one sample.
        /// </summary>
        private readonly List<float> _playCombatFpsData = new List<float>();//战斗时每帧的fps集合
        private readonly List<float> _palyComboatFpsTime = new List<float>();//每帧的时间
        /// <summary>
        /// Base name for watchLog.txt and watchLog.csv in the log folder.
        /// </summary>
        private readonly string _watchLogName = "watchLog";
        //单帧监控
        private readonly Stopwatch _stopwatch = new Stopwatch();

        /// <summary>
        /// Maps a UI name to the prefab name seen first for it; AddatlasObjList checks it so that
        /// each UI is scanned for atlases only once.
        /// </summary>
        public Hashtable _atlasObjList = new Hashtable();

        ///DrawCallLog
        private readonly Hashtable DrawCallList = new Hashtable();

        //监控器
        public enum StopWatchType : int
        {
            /// <summary>
            /// UI, PreloadScene, PreloadSceneSingleDetail and Monitoring each have a stopwatch in
            /// _stopwatchDict. AssetBuildPipeLine has none, so keyed calls that look it up there
            /// return early, or return -1 from PrintWatch.
            /// </summary>
            UI = 0,
            PreloadScene,
            PreloadSceneSingleDetail,
            Monitoring,
            AssetBuildPipeLine,    // asset build pipeline monitor
        }

        //关键函数监控器
        private readonly Dictionary<StopWatchType, Stopwatch> _stopwatchDict = new Dictionary<StopWatchType, Stopwatch>
        {
            {StopWatchType.UI, new Stopwatch()},
            {StopWatchType.PreloadScene, new Stopwatch()},
            {StopWatchType.PreloadSceneSingleDetail, new Stopwatch()},
            {StopWatchType.Monitoring, new Stopwatch()}
        };

        //单步监控器
        private readonly Dictionary<string, Stopwatch> _singleStepStopWatches = new Dictionary<string, Stopwatch>();

        /// <summary>
        /// Replaces the previous handler rather than adding to it; passing null stops console
        /// forwarding.
        /// </summary>
        public void SetAddLogInConsoleDelegate(AddLogInConsoleDelegate dele)
        {
            _addLogInConsoleDelegate = dele;
        }

        /// <summary>
        /// Subscribes OutPutLog, so every Unity log message is appended to a file, whether or not
        /// it came through this class. The _logFilePath entries are ordered Error, Assert, Warning,
        /// Log, Exception to match the numeric values of UnityEngine.LogType, because OutPutLog
        /// indexes the array with (int)type; reordering them would send messages to the wrong file.
        /// </summary>
        public LogManager()
        {
            Application.logMessageReceived += OutPutLog;

            _PlayCombatStatus = false;
            // 设置日志存放路径
            _logStorePath = Application.persistentDataPath + "/log/";

            ///记录log的路径
            _watchLogPath = Application.persistentDataPath + "/log/";

            // 设置统一归档路径
            _logZipStorePath = Application.persistentDataPath + "/logzip/";

            // 设置分类日志路径
            _logFilePath = new [] 
            { 
                Path.ChangeExtension(Path.Combine(_logStorePath, LogType.Error.ToString()), "log"),
                Path.ChangeExtension(Path.Combine(_logStorePath, LogType.Assert.ToString()), "log"),
                Path.ChangeExtension(Path.Combine(_logStorePath, LogType.Warning.ToString()), "log"),
                Path.ChangeExtension(Path.Combine(_logStorePath, LogType.Log.ToString()), "log"),
                Path.ChangeExtension(Path.Combine(_logStorePath, LogType.Exception.ToString()), "log") 
            };
        }

        /// <summary>
        /// 当View被销毁时被调用。
        /// </summary>
        public void OnDestroy()
        {
            // After unsubscribing, this instance writes no further log files. Once the dictionary
            // is cleared, every keyed stopwatch call finds no entry and returns early, because
            // nothing in this class refills it.
            UnityEngine.Application.logMessageReceived -= OutPutLog;
            _stopwatchDict.Clear();
            _watchLogList.Clear();
        }

        public static void Log(params object[] contents)
        {
            lock (s_LogLock)
            {
                // The message is skipped only when the release flag is off and Debug.isDebugBuild
                // is also false; for example, a release player with DebugLogInReleaseBuild true
                // still logs.
                if (!Instance.DebugLogInReleaseBuild && !UnityEngine.Debug.isDebugBuild) return;
                ///GC优化答应日志
                string info = StringUtils.LinkText("D/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));
                // The text combines a 'D/' prefix, a day-hour-minute-second-millisecond stamp and
                // the contents joined by StringUtils.LinkText. _Log emits it as a Unity Log
                // message, which OutPutLog appends to Log.log.
                Instance._Log(info);
            }
        }

        public static void LogFormat(string format, params object[] contents)
        {
            // With no arguments the format string is logged verbatim, so literal braces in it
            // cannot make string.Format throw. Every *Format method here follows the same rule.
            Log(0 == contents.Length ? format : string.Format(format, contents));
        }

        /// <summary>
        /// 目前为了不削弱release版本中的一些必要日志等级，因此增加此接口
        /// 其他模块没有更新时，不要使用此接口作为模块中的开关
        /// </summary>
        /// <param name="contents"></param>
        public static void LogInfo(params object[] contents)
        {
            // Unlike Log, this method makes no build check, so its 'I/' messages are emitted in
            // every build whenever IsShowLog is true.
            lock (s_LogLock)
            {
                //拼接字符串优化
                string info = StringUtils.LinkText("I/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));
                Instance._Log(info);
            }
        }

        public static void LogInfoFormat(string format, params object[] contents)
        {
            LogInfo(0 == contents.Length ? format : string.Format(format, contents));
        }

        /// <summary>
        /// 打点打印日志
        /// </summary>
        /// <param name="daDianDefine"></param>
        public static void LogDataInfo(DaDianDefine daDianDefine)
        {
            lock (s_LogLock)
            {
                // Rejects values not declared in DaDianDefine, such as an integer cast like
                // (DaDianDefine)99, before any table lookup.
                if (!TypeUtils.IsEnumDefined(daDianDefine))
                {
                    LogError("not found DaDianDefineName");
                    return;
                }

                // The channel row is looked up by the configured channel id; without it the record
                // cannot name the channel, so the method logs an error and stops.
                TableTemplateChannel channelTableData = ManagerMediator.DataManager.GetTableData<TableTemplateChannel>(ManagerMediator.ConfigManager.ChannelConfig.ChannelID);
                if (channelTableData == null)
                {
                    LogError("未找到目标渠道数据  渠道Id:" + ManagerMediator.ConfigManager.ChannelConfig.ChannelID);
                    return;
                }

                // Builds a pipe-separated record of start time, numeric id, member name, device
                // id, last account, operating system, device model and channel English name; for
                // example, event Login_2 contributes '2|Login_2'. It is emitted at Log level, so
                // it also lands in Log.log.
                string info = StringUtils.LinkText("[DataLog]", ManagerMediator.SystemTimeManager.StartTime, "|", (int)daDianDefine, "|", daDianDefine.ToString(), "|", PlatformDevice.Instance.Udid, "|", ManagerMediator.GameRecord.System.LastAccount, "|", PlatformDevice.Instance.OperatingSystem, "|", PlatformDevice.Instance.DeviceModel, "|", channelTableData.ChannelEnglishName);
                Instance._Log(info);
            }
        }

        public static void LogWarning(params object[] contents)
        {
            lock (s_LogLock)
            {
                //拼接字符串优化
                string info = StringUtils.LinkText("W/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));
                // Emitted as a Unity Warning, so OutPutLog appends it to Warning.log.
                Instance._LogWarning(info);
            }
        }

        public static void LogWarningFormat(string format, params object[] contents)
        {
            LogWarning(0 == contents.Length ? format : string.Format(format, contents));
        }

        public static void LogError(params object[] contents)
        {
            lock (s_LogLock)
            {
                //拼接字符串优化
                string info = StringUtils.LinkText("E/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));
                // Emitted as a Unity Error, so it ends up in Error.log.
                Instance._LogError(info);
            }
        }

        public static void LogErrorFormat(string format, params object[] contents)
        {
            LogError(0 == contents.Length ? format : string.Format(format, contents));
        }

        public static void LogException(params object[] contents)
        {
            lock (s_LogLock)
            {
                //拼接字符串优化
                string info = StringUtils.LinkText("FAULT_[ClientLog]:", DateTime.Now.ToString(CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));
                // The stamp here is the full invariant DateTime text rather than the compact
                // format of the other levels. The text then goes to _LogException, which wraps it
                // in a new Exception.
                Instance._LogException(info);
            }
        }

        public static void LogExceptionFormat(string format, params object[] contents)
        {
            LogException(0 == contents.Length ? format : string.Format(format, contents));
        }

        #region watchLog

        //开启一次单帧的监控
        public void StartWatch()
        {
            // The unkeyed frame stopwatch works when either print flag is set; with both flags
            // off, StartWatch, StopWatch, ResetWatch and PrintWatch(string) all do nothing.
            if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
            {
                return;
            }
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        //开启一次关键性能的的监控
        public void StartWatch(StopWatchType stopWatchType)
        {
            // Gating shared by the keyed methods: UI and Monitoring need IsPrintUIStopWatch, and
            // the two preload types need IsPrintScneStopWatch.
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            Stopwatch curStopwatch;
            if (!_stopwatchDict.TryGetValue(stopWatchType, out curStopwatch))
            {
                return;
            }
            // Monitoring is started without a reset, so its elapsed time accumulates over several
            // start/stop pairs until ResetWatch; the other types restart from zero on each call.
            if (stopWatchType == StopWatchType.Monitoring)
            {
                curStopwatch.Start();
                return;
            }
            curStopwatch.Reset();
            curStopwatch.Start();
        }

        public void StartSingleStepWatch(StopWatchType stopWatchType, string subType)
        {
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            // The key is built from the type name and subType by StringUtils.LinkText, so the same
            // subType under different types gets separate stopwatches.
            var key = StringUtils.LinkText(stopWatchType.ToString(), subType);
            Stopwatch curStopwatch;
            // Created on first use. PrintSingleStepWatch removes the entry, so the next start for
            // that key begins with a fresh stopwatch.
            if (!_singleStepStopWatches.TryGetValue(key, out curStopwatch))
            {
                curStopwatch = new Stopwatch();
                _singleStepStopWatches.Add(key, curStopwatch);
            }
            // An existing Monitoring single-step stopwatch resumes without being cleared, so its
            // time keeps adding up.
            if (stopWatchType == StopWatchType.Monitoring)
            {
                curStopwatch.Start();
                return;
            }
            curStopwatch.Reset();
            curStopwatch.Start();
        }

        public void StopWatch(StopWatchType stopWatchType)
        {
            // Monitoring is not gated here; stopping a stopwatch that is not running has no
            // effect.
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            Stopwatch curStopwatch;
            if (!_stopwatchDict.TryGetValue(stopWatchType, out curStopwatch))
            {
                return;
            }
            // Stop keeps the elapsed value, so PrintWatch can still read it afterwards.
            curStopwatch.Stop();
        }

        public void StopAllWatch()
        {
            // Stops every keyed stopwatch and then empties the dictionary. After that, StartWatch,
            // StopWatch and ResetWatch return at once for every type, and PrintWatch returns -1.
            foreach (var stopwatch in _stopwatchDict)
            {
                if (stopwatch.Value != null)
                {
                    stopwatch.Value.Stop();
                }
            }

            _stopwatchDict.Clear();
        }

        //结束监控
        public void StopWatch()
        {
            if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
            {
                return;
            }
            _stopwatch.Stop();
        }

        //重置计时器
        public void ResetWatch()
        {
            if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
            {
                return;
            }
            _stopwatch.Reset();
        }

        //打印某步监控信息
        public void PrintWatch(string watchName)
        {
            if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
            {
                return;
            }
            // Reports the time since the last start or print, then restarts, so consecutive calls
            // measure consecutive intervals: started at 0 ms, a print of 'A' at 30 ms logs 30, and
            // a print of 'B' at 50 ms logs 20.
            LogWarning(watchName, "运行时间：", _stopwatch.ElapsedMilliseconds, "毫秒");
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        //打印某步监控信息_
        public long PrintWatch(StopWatchType stopWatchType, string watchName)
        {
            // Returns -1 when the type is disabled by its flag or has no stopwatch; otherwise it
            // returns the elapsed milliseconds, read before any restart.
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return -1;
            }

            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return -1;
                }
            }

            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return -1;
            }

            Stopwatch curStopwatch;
            if (!_stopwatchDict.TryGetValue(stopWatchType, out curStopwatch))
            {
                return -1;
            }

            string info = string.Empty;

            // Captured before the switch restarts the UI and preload watches, so the return value
            // and the report both use the interval that just ended.
            long time = curStopwatch.ElapsedMilliseconds;
            // info is still empty at this point, so strLog holds only the 'D/[StopWatchLog]:'
            // prefix and the stamp; the message is appended when the line is stored below.
            string strLog = StringUtils.LinkText("D/[StopWatchLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(info));

            switch (stopWatchType)
            {
                // Monitoring is logged without a reset, which gives a running total.
                case StopWatchType.Monitoring:
                    info = string.Format("{0}_类型,{1}运行时间：{2}毫秒", stopWatchType, watchName, curStopwatch.ElapsedMilliseconds);
                    LogWarning(info);
                    break;
                // These types restart after logging, so each print covers the span since the
                // previous print or start.
                case StopWatchType.UI:
                case StopWatchType.PreloadScene:
                case StopWatchType.PreloadSceneSingleDetail:
                    info = string.Format("{0}_类型,{1}运行时间：{2}毫秒", stopWatchType, watchName, curStopwatch.ElapsedMilliseconds);
                    LogWarning(info);
                    curStopwatch.Reset();
                    curStopwatch.Start();
                    break;
            }

            if (!string.IsNullOrEmpty(info))
            {
                _watchLogList.Add((strLog + info));
            }

            //处理UI
            if (!watchName.Contains("CreateUIView:") && !watchName.Contains("GetUIInject:") && !watchName.Contains("instantiate:") && !watchName.Contains("InitAfterShow:"))
            {
                // Only names carrying one of the four UI phase markers feed the per-UI report; any
                // other name just returns the time.
                return time;
            }

            int type = 0;
            string uiNameStr = string.Empty;
            // All four checks run, so when a name holds several markers the last match wins.
            // Removing the marker leaves the UI name: 'instantiate:LoginView' gives type 3 and
            // 'LoginView'.
            if (watchName.Contains("CreateUIView:"))
            {
                type = 1;
                uiNameStr = watchName.Replace("CreateUIView:", "");
            }

            if (watchName.Contains("GetUIInject:"))
            {
                type = 2;
                uiNameStr = watchName.Replace("GetUIInject:", "");
            }
            if (watchName.Contains("instantiate:"))
            {
                type = 3;
                uiNameStr = watchName.Replace("instantiate:", "");
            }
            if (watchName.Contains("InitAfterShow:"))
            {
                type = 4;
                uiNameStr = watchName.Replace("InitAfterShow:", "");
            }

            if (type == 0)
            {
                return time;
            }
            // A name that does not parse falls back to the TypeUtils invalid value. Whatever the
            // parsed value, it must be present in NameDefineDict, or no report is touched.
            UIDefine.Name uiName = StringUtils.ToEnum(uiNameStr, TypeUtils.GetEnumInvalid<UIDefine.Name>());
            KeyValuePair<Type, GameObject> uidefine;
            if (!UIDefine.NameDefineDict.TryGetValue(uiName, out uidefine))
            {
                LogError(uiName, "没有定义类型");
                return time;
            }
            StopWatchPrefabPerReport report = null;
            // Reports are keyed by the UI name text and hold one timing per phase; a later print
            // for the same phase overwrites the earlier value.
            if (_reports.TryGetValue(uiName.ToString(), out report))
            {
                bool isfull = report.IsFull;
                switch (type)
                {
                    case 1:
                        report.CreateUIviewTime = time;
                        break;
                    case 2:
                        report.UiInjectTime = time;
                        break;
                    case 3:
                        report.InstiateTime = time;
                        break;
                    // InitAfterShow marks an existing report complete and records this UI as the
                    // one completed last.
                    case 4:
                        report.InitAfterShowTime = time;
                        report.IsFull = true;
                        _lastUInameStr = uiName.ToString();
                        break;
                }
            }
            else
            {
                // A new report starts not full; even when InitAfterShow creates it, this branch
                // leaves IsFull false and _lastUInameStr unchanged.
                report = new StopWatchPrefabPerReport { IsFull = false };
                switch (type)
                {
                    case 1:
                        report.CreateUIviewTime = time;
                        break;
                    case 2:
                        report.UiInjectTime = time;
                        break;
                    case 3:
                        report.InstiateTime = time;
                        break;
                    case 4:
                        report.InitAfterShowTime = time;
                        break;
                }
                _reports.Add(uiName.ToString(), report);
            }
            return time;
        }

        public void PrintSingleStepWatch(StopWatchType stopWatchType, string subType)
        {
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            var key = StringUtils.LinkText(stopWatchType.ToString(), subType);
            Stopwatch curStopwatch;
            if (!_singleStepStopWatches.TryGetValue(key, out curStopwatch))
            {
                return;
            }
            // Reads the elapsed time while the stopwatch is still running, then drops the entry,
            // so each start/print pair is reported once.
            LogWarning(subType, "运行时间：", curStopwatch.ElapsedMilliseconds, "毫秒");
            _singleStepStopWatches.Remove(key);
        }

        //重置计时器
        public void ResetWatch(StopWatchType stopWatchType)
        {
            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }

            if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }

            Stopwatch curStopwatch;
            if (!_stopwatchDict.TryGetValue(stopWatchType, out curStopwatch))
            {
                return;
            }
            // Reset already stops the stopwatch, so the watch ends stopped at zero and needs
            // another StartWatch before it counts again.
            curStopwatch.Reset();
            curStopwatch.Stop();
        }

        #endregion

        #region

        public string[] GetLogZipFiles()
        {
            try
            {
                // Returns the full paths of the archived files, or null when the archive folder
                // does not exist or listing it throws an IOException.
                if (!Directory.Exists(_logZipStorePath))
                {
                    return null;
                }
                return Directory.GetFiles(_logZipStorePath);
            }
            catch (IOException e)
            {
                LogException(e);
            }
            return null;
        }

        public void DeleteLogZipFiles()
        {
            try
            {
                // DirectoryDelete removes only the files directly inside the folder before
                // deleting it. A non-recursive Directory.Delete throws IOException if subfolders
                // remain; that exception is caught and logged here.
                DirectoryDelete(_logZipStorePath);
            }
            catch (IOException e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// 压缩并归档日志
        /// </summary>
        public IEnumerator CompressAllLogFiles()
        {
            // Copies the live log folder into a new GUID-named folder under temporaryCachePath and
            // deletes the original, so later messages start new category files; OutPutLog
            // recreates the folder on its next write.
            string oldPath = MoveLogDirectory();
            // Merges the moved files into one temp file named by timestamp. If there was no log
            // folder, the merge returns an empty string and the File.Exists check below ends the
            // coroutine.
            string oldMergedFile = MergeAllLogFileIntoOne(oldPath);

            if (!File.Exists(oldMergedFile))
            {
                yield break;
            }

            // 'name.log' becomes 'name.log.lzma', placed next to the merged file.
            string zipFile = Path.ChangeExtension(oldMergedFile, "log.lzma");

            if (string.IsNullOrEmpty(zipFile))
            {
                yield break;
            }

            // Waits for LZMAFile's asynchronous compression to finish before touching any of the
            // files.
            yield return LZMAFile.CompressAsync(oldMergedFile, zipFile, null);

            try
            {
                // Deletes the merged source, moves the archive into _logZipStorePath, then removes
                // the moved log folder. FileMove creates the target folder if needed and replaces
                // any file of the same name.
                FileDelete(oldMergedFile);
                FileMove(zipFile, Path.Combine(_logZipStorePath, Path.GetFileName(zipFile)));
                DirectoryDelete(oldPath);

                // The rotation counters restart, so the next rotated file of each category is
                // numbered _0 again; this runs only if none of the steps above threw.
                for (int i = 0; i < _logFileCount.Length; i++)
                {
                    _logFileCount[i] = 0;
                }
            }
            catch (IOException e)
            {
                LogException(e);
            }
        }
        #endregion

        #region Private Methods

        private void _Log(object message)
        {
            if (!IsShowLog) return;
            // Debug.Log raises logMessageReceived, which is how this message reaches Log.log
            // through OutPutLog.
            Debug.Log(message);
            AddLogInConsole(UnityEngine.LogType.Log, message);//send to log in Console
        }

        private void _LogWarning(object message)
        {
            if (!IsShowLog) return;
            Debug.LogWarning(message);
            AddLogInConsole(UnityEngine.LogType.Warning, message);//send to log in Console
        }

        private void _LogError(object message)
        {
            if (!IsShowLog) return;
            Debug.LogError(message);
            AddLogInConsole(UnityEngine.LogType.Error, message);//send to log in Console
        }

        private void _LogException(string message)
        {
            if (!IsShowLog) return;
            // Wrapping the text in a new Exception makes Unity report it as LogType.Exception, so
            // OutPutLog routes it to Exception.log.
            Debug.LogException(new Exception(message));
            AddLogInConsole(UnityEngine.LogType.Exception, message);//send to log in Console
        }

        /// <summary>
        /// Handler for Application.logMessageReceived. Each entry holds the invariant timestamp,
        /// the type in brackets and the message, followed on new lines by the stack trace.
        /// </summary>
        private void OutPutLog(string condition, string stackTrace, LogType type)
        {
            try
            {
                string timestr = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);                                 // 时间
                string message = string.Format("{0} [{1}] {2}\n{3}\n", timestr, type.ToString(), condition, stackTrace);       // 打印日志信息
                // LogType values run from Error (0) to Exception (4), so this check keeps the
                // index inside _logFilePath and _logFileCount.
                if (type <= LogType.Exception)
                {
                    // 是否创建日志记录目录
                    DirectoryCreate(_logStorePath);

                    // 记录分类日志信息
                    FileAppendText(_logFilePath[(int)type], message);
                    FileInfo fi = new FileInfo(_logFilePath[(int)type]);
                    // Rollover above 1 MiB: once an append leaves Error.log larger than 1048576
                    // bytes, it is renamed Error_0.log and the counter becomes 1. The next
                    // rollover then produces Error_1.log, and the next append creates a fresh
                    // Error.log.
                    if (fi.Length > 1048576)
                    {
                        FileMove(
                            _logFilePath[(int)type],
                            Path.ChangeExtension(string.Format("{0}_{1}", Path.ChangeExtension(_logFilePath[(int)type], null), _logFileCount[(int)type]++), "log"));
                    }
                }
            }
            catch (IOException e)
            {
                // Logging the failure goes through Debug.LogException, which would raise this
                // handler again and might fail the same way. Detaching first prevents that
                // re-entry, and the finally block reattaches the handler even if logging throws.
                Application.logMessageReceived -= OutPutLog;
                try
                {
                    LogException(e);
                }
                finally
                {
                    Application.logMessageReceived += OutPutLog;
                }
            }
        }

        /// <summary>
        /// 输出日志到Console控制台
        /// </summary>
        /// <param name="type"></param>
        /// <param name="linkedContent"></param>
        private void AddLogInConsole(UnityEngine.LogType type, object linkedContent)
        {
            // With no registered handler, the message goes only to Unity's log.
            if (_addLogInConsoleDelegate == null) return;

            ConsoleLogData data;
            data.Type = type;
            data.ConsoleLog = linkedContent;

            // Invoked synchronously; when reached from the static wrappers, it runs while
            // s_LogLock is held.
            _addLogInConsoleDelegate(data);
        }

        private string MoveLogDirectory()
        {
            try
            {
                // A new GUID folder gives each archive run its own destination, so the copy never
                // meets existing files.
                string oldPath = Path.Combine(Application.temporaryCachePath, Guid.NewGuid().ToString());
                DirectoryMove(_logStorePath, oldPath);
                return oldPath;
            }
            catch (IOException ex)
            {
                throw (ex);
            }
        }

        private string MergeAllLogFileIntoOne(string filePath)
        {
            // The empty string means there was nothing to merge; the caller's File.Exists check
            // treats it as no file.
            if (!Directory.Exists(filePath))
            {
                return "";
            }
            using (FileStream merged = GetTempFile())
            {
                string[] files = Directory.GetFiles(filePath);
                // Ordinal order sorts by file name within the folder, for example Assert.log,
                // Error.log, Error_0.log, Error_1.log, Error_10.log, Error_2.log, Exception.log,
                // because '.' sorts before '_' and numbers compare as text.
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    // Files are appended byte for byte with no separator, so the current category
                    // file comes before its older rotated parts.
                    byte[] bytes = File.ReadAllBytes(file);
                    merged.Write(bytes, 0, bytes.Length);
                }
                // The name is taken before disposal closes the stream, so the caller receives a
                // closed and complete file.
                return merged.Name;
            }
        }

        private void DirectoryCreate(string dirName)
        {
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }
        }

        /// <summary>
        /// A copy followed by a delete; only files directly inside the source folder are handled.
        /// </summary>
        private void DirectoryMove(string sourceDirName, string destDirName)
        {
            if (!Directory.Exists(sourceDirName))
            {
                return;
            }
            DirectoryCopy(sourceDirName, destDirName);
            DirectoryDelete(sourceDirName);
        }

        private void DirectoryCopy(string sourceDirName, string destDirName)
        {
            // 判断源路径是否存在
            if (!Directory.Exists(sourceDirName))
            {
                return;
            }
            DirectoryInfo sourcedir = new DirectoryInfo(sourceDirName);

            // 判断目标路径是否存在，如果不存在则创建
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // 复制文件到目标目录
            FileInfo[] files = sourcedir.GetFiles();
            foreach (FileInfo temp in files)
            {
                string destFileName = Path.Combine(destDirName, temp.Name);
                // Overwrite is off, so a file with the same name already in the destination throws
                // IOException.
                temp.CopyTo(destFileName, false);
            }
        }

        private void DirectoryDelete(string dirName)
        {
            // 待删除的目标路径是否存在
            if (!Directory.Exists(dirName))
            {
                return;
            }

            // 删除目标路径中的文件
            DirectoryInfo destdir = new DirectoryInfo(dirName);
            // Only top-level files are deleted; Directory.Delete afterwards throws IOException if
            // any subfolder remains.
            FileInfo[] files = destdir.GetFiles();
            foreach (FileInfo file in files)
            {
                file.Delete();
            }

            // 删除目标路径
            Directory.Delete(dirName);
            return;
        }

        private void FileMove(string sourceFileName, string destFileName)
        {
            // A missing source is ignored. An existing destination is deleted first, because
            // File.Move does not overwrite.
            if (!File.Exists(sourceFileName))
            {
                return;
            }

            // 如果目标文件存在，则直接删除
            if (File.Exists(destFileName))
            {
                FileDelete(destFileName);
            }

            // 判断目标路径是否存在
            string destPath = Path.GetDirectoryName(destFileName);
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }

            // 分类日志加锁
            object lock_obj = GetLogLocker(sourceFileName);

            // The lock is chosen by the source name, so renaming a live category file such as
            // Error.log during rollover waits for any append to that file to finish.
            if (lock_obj != null)
            {
                lock (lock_obj)
                {
                    File.Move(sourceFileName, destFileName);
                }
            }
            else
            {
                File.Move(sourceFileName, destFileName);
            }
        }

        private void FileDelete(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            // 分类日志加锁
            object lock_obj = GetLogLocker(fileName);

            if (lock_obj != null)
            {
                lock (lock_obj)
                {
                    File.Delete(fileName);
                }
            }
            else
            {
                File.Delete(fileName);
            }
        }

        private void FileAppendText(string fileName, string content)
        {
            // 分类日志加锁
            object lock_obj = GetLogLocker(fileName);

            // File.AppendAllText creates the file if it is absent. Appends to one category file
            // are serialized by its lock object; other files are written without a lock.
            if (lock_obj != null)
            {
                lock (lock_obj)
                {
                    File.AppendAllText(fileName, content);
                }
            }
            else
            {
                File.AppendAllText(fileName, content);
            }
        }

        private object GetLogLocker(string fileName)
        {
            object lockerValue = null;

            // 是否为分类日志文件
            if (!string.Equals(Path.GetDirectoryName(fileName), Path.GetDirectoryName(_logStorePath)))
            {
                return null;
            }

            // 获取日志锁
            string key = Path.GetFileName(fileName);
            // Only the five base names, such as Error.log, have lock objects; rotated names like
            // Error_0.log return null and are handled without a lock.
            if (_logFileLocker.TryGetValue(key, out lockerValue))
            {
                return lockerValue;
            }
            return null;
        }

        private FileStream GetTempFile()
        {
            // 获取一个临时文件
            string fileName = Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), ".log");
            fileName = Path.Combine(Application.temporaryCachePath, fileName);
            // The name is the current time to the second plus .log, placed in temporaryCachePath;
            // FileInfo.Create replaces any existing file of that name.
            return new FileInfo(fileName).Create();
        }
        #endregion

        public void AddatlasObjList(GameObject item, UIDefine.Name name)
        {
            // Runs when either print flag is set; each UI name is scanned only the first time it
            // is seen, and later calls for it are ignored.
            if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
            {
                return;
            }
            if (!_atlasObjList.ContainsKey(name.ToString()))
            {
                _atlasObjList.Add(name.ToString(), item.name);
                GetObjAtlas(item, name);
            }
        }

        public void GetObjAtlas(GameObject t, UIDefine.Name name)
        {
            GameObject gameObject = t;
            // Without the include-inactive flag, inactive children are skipped, so only active
            // Images count.
            Image[] imgArr = gameObject.GetComponentsInChildren<Image>();
            List<string> atlasList = new List<string>();

            foreach (Image item in imgArr)
            {
                if (item.sprite == null)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.sprite.name))
                {
                    continue;
                }

                // Sprites whose names are not SpriteId members are skipped.
                SpriteId spriteId = StringUtils.ToEnum(item.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());

                if (spriteId == TypeUtils.GetEnumInvalid<SpriteId>())
                {
                    continue;
                }
                TableTemplateSprite tableData = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId);
                if (tableData == null)
                {
                    LogError("找不到图集", spriteId);
                    continue;
                }
                // The atlas name is the third '/' segment of AtlasResourcePath: 'a/b/c/d' gives
                // 'c'. A path with fewer than three segments throws IndexOutOfRangeException.
                string atlasName = tableData.AtlasResourcePath.Split('/')[2];

                if (!atlasList.Contains(atlasName))
                {
                    atlasList.Add(atlasName);
                }
            }

            string atlasNamestring = string.Empty;
            foreach (var item in atlasList)
            {
                // Each atlas name gets a '+++' prefix, so atlases X and Y give '+++X+++Y'.
                atlasNamestring += ("+++" + item);
            }

            string Info = "预设体名字:" + gameObject + "图集数量:" + atlasList.Count + "图集的名字:" + atlasNamestring;
            _watchLogList.Add(Info);

            //填充UI信息
            KeyValuePair<Type, GameObject> uidefine;
            // A missing definition is only logged; the report below is still created or updated.
            if (!UIDefine.NameDefineDict.TryGetValue(name, out uidefine))
            {
                LogError(name, "没有定义类型");
            }

            StopWatchPrefabPerReport report = null;
            // Shares the per-UI report with PrintWatch, adding the atlas count, atlas names and
            // prefab name to whatever timings are already stored.
            if (_reports.TryGetValue(name.ToString(), out report))
            {
                report.AtliasNameList = atlasList;
                report.AtlasCount = atlasList.Count;
                report.GameObjectName = t.name;
            }
            else
            {
                report = new StopWatchPrefabPerReport { GameObjectName = t.name, AtliasNameList = atlasList, AtlasCount = atlasList.Count };
                _reports.Add(name.ToString(), report);
            }
            LogWarning(Info);
        }

        public void outPutStopWatchLog()
        {
            //写文件
            try
            {
                // Each stage has its own try block, so a failure writing the text list still lets
                // the report table be written; the output folder is then printed at error level.
                FileUtils.WriteAllLines(PathUtils.CombinePath(_watchLogPath, _watchLogName + ".txt"), _watchLogList.ToArray());
                LogError("watchLogPath == ", _watchLogPath);
            }
            catch (IOException e)
            {
                LogException(e);
            }

            //写表格
            try
            {
                StringBuilder csv = new StringBuilder();
                // Writes the header from StopWatchPrefabPerReport, then one line per UI report in
                // dictionary order.
                csv.AppendLine(StopWatchPrefabPerReport.GetFileHead());
                foreach (var data in _reports)
                {
                    csv.AppendLine(data.Value.GetFileContent());
                }

                FileUtils.WriteAllText(_watchLogPath + _watchLogName + ".csv", csv.ToString());
            }
            catch (IOException e)
            {
                LogException(e);
            }
            // Called outside both try blocks, so an IOException from writing the FPS file reaches
            // the caller.
            SaveFpsData();
        }

        public void outPutDrawCallLog()
        {
            try
            {
                StringBuilder csv = new StringBuilder();
                // The output is tab-separated despite the .csv name, and each DrawCallList value
                // is cast to string as a finished line.
                string heard = "预设体名字" + "\t" + "setPassCalls" + "\t" + "Total DrawCall" + "\t" + "Batch" + "\t" + "Static Batch DC" + "\t" + "Static Batch" + "\t" + "DynamicBatch DC" + "\t" + "DynamicBatch" + "\t" + "Tri" + "\t" + "Ver" + "\t" + "AnimationsCout";
                csv.AppendLine(heard);
                foreach (DictionaryEntry item in DrawCallList)
                {
                    csv.AppendLine((string)item.Value);
                }
                FileUtils.WriteAllText(_watchLogPath + "DrawCallList.csv", csv.ToString());
            }
            catch (Exception e)
            {
                // Catches every exception type, including an InvalidCastException from an entry
                // that is not a string.
                LogException(e);
            }
        }

        public void SpriteCollectionAllData()
        {
            List<SpriteId> allSpriteList = new List<SpriteId>();
            // Starts with every table sprite whose name parses to a SpriteId; entries are removed
            // as they are found in prefabs, leaving only the unused ones.
            int tableRowCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateSprite>();
            for (int i = 0; i < tableRowCount; i++)
            {
                SpriteId spriteId = StringUtils.ToEnum(ManagerMediator.DataManager.GetTableDataByLine<TableTemplateSprite>(i).SpriteName, TypeUtils.GetEnumInvalid<SpriteId>());
                if (spriteId != TypeUtils.GetEnumInvalid<SpriteId>())
                {
                    allSpriteList.Add(spriteId);
                }
            }
            Dictionary<string, List<string>> spriteNameDic = new Dictionary<string, List<string>>();

            // Recursively lists the .prefab files under Prefabs/UIs; each one is loaded through
            // Resources.Load after its path is turned back into a resource path without extension.
            List<string> filesUrl = PathUtils.GetFilesInDirectory(PathUtils.GetFullPathFromResourcePath("Prefabs/UIs"), "*.prefab", true);

            if (filesUrl == null || filesUrl.Count <= 0)
            {
                LogError("一个预设都没找到");
                return;
            }
            foreach (string data in filesUrl)
            {
                GameObject gameobj = Resources.Load(PathUtils.GetPathWithoutExtension(PathUtils.GetResourcePathFromFullPath(data))) as GameObject;
                if (gameobj == null)
                {
                    continue;
                }
                // Passing true includes inactive children, unlike GetObjAtlas and
                // AtlasCollectionAllData.
                Image[] imgArr = gameobj.GetComponentsInChildren<Image>(true);
                foreach (Image item in imgArr)
                {
                    if (item.sprite == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(item.sprite.name))
                    {
                        continue;
                    }
                    SpriteId spriteId = StringUtils.ToEnum(item.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                    if (spriteId == TypeUtils.GetEnumInvalid<SpriteId>())
                    {
                        continue;
                    }
                    else
                    {
                        List<string> gameobjList = null;
                        // Maps each sprite id name to the distinct prefab names that use it.
                        if (spriteNameDic.TryGetValue(spriteId.ToString(), out gameobjList))
                        {
                            ///如果在spriteNameDic中找到了图集
                            if (!gameobjList.Contains(gameobj.name))
                            {
                                gameobjList.Add(gameobj.name);
                            }
                        }
                        else
                        {
                            gameobjList = new List<string> { gameobj.name };
                            spriteNameDic.Add(spriteId.ToString(), gameobjList);
                        }
                        // Remove drops the first matching entry, so a sprite seen in any prefab is
                        // no longer listed as unused.
                        if (allSpriteList.Contains(spriteId))
                        {
                            allSpriteList.Remove(spriteId);
                        }
                    }
                }
            }

            StringBuilder csv = new StringBuilder();
            csv.AppendLine("所属图集" + "\t" + "图片名字" + "\t" + "预设体总数" + "\t" + "预设体名字" + "\t");

            foreach (KeyValuePair<string, List<string>> item in spriteNameDic)
            {
                SpriteId spriteId = StringUtils.ToEnum(item.Key, TypeUtils.GetEnumInvalid<SpriteId>());
                TableTemplateSprite tableData = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId);
                if (tableData == null)
                {
                    LogError("找不到图集", spriteId);
                    continue;
                }
                string atlasName = tableData.AtlasResourcePath.Split('/')[2];

                ///开始写入csv文件
                string info = atlasName + "\t" + item.Key + "\t" + item.Value.Count;
                // Each row holds the atlas, the sprite name, the prefab count and then one column
                // per prefab, separated by tabs; a sprite used by P1 and P2 yields count 2
                // followed by P1 and P2.
                foreach (string data in item.Value)
                {
                    info += ("\t" + data);
                }
                csv.AppendLine(info);
            }
            // AtlasCollectionAllData writes the same SpriteName.csv path, so whichever of the two
            // runs last leaves its table there.
            FileUtils.WriteAllText(_watchLogPath + "SpriteName.csv", csv.ToString());

            csv = new StringBuilder();
            if (allSpriteList.Count > 0)
            {
                string info = (allSpriteList.Count + "个尚未使用的图片" + "\t");
                foreach (SpriteId data in allSpriteList)
                {
                    info += "\n" + data.ToString();
                }
                csv.AppendLine(info);
            }
            // Written even when every sprite is used, in which case the file is empty; otherwise
            // it holds a count line followed by one sprite id per line.
            FileUtils.WriteAllText(_watchLogPath + "SpriteNotUse.csv", csv.ToString());
        }

        public void AddFPSData(float fps)
        {
            // Samples taken outside combat are dropped. The time column is seconds since
            // PlayCombatStatus was last set true: set at Time.time 12.0 and sampled at 12.5, it
            // stores 0.5.
            if (PlayCombatStatus)
            {
                _playCombatFpsData.Add(fps);
                _palyComboatFpsTime.Add(Time.time - _oldTime);
            }
        }

        public bool PlayCombatStatus
        {
            get { return _PlayCombatStatus; }
            set
            {
                _PlayCombatStatus = value;
                // Setting true restarts the FPS time base, even if the status was already true;
                // setting false leaves _oldTime unchanged.
                if (_PlayCombatStatus)
                {
                    _oldTime = Time.time;
                }
            }
        }

        public void SaveFpsData()
        {
            // Nothing is written when there are no samples, so any earlier file stays in place.
            if (_playCombatFpsData.Count <= 0)
            {
                return;
            }
            StringBuilder csv = new StringBuilder();
            csv.Append("本帧时间" + "\t" + "帧率" + "\n");
            // Walks backwards, so the newest sample is the first data row; the time and fps lists
            // can share one index because AddFPSData appends to both together.
            for (int i = (_playCombatFpsData.Count - 1); i > -1; i--)
            {
                csv.Append(_palyComboatFpsTime[i] + "\t" + _playCombatFpsData[i] + "\n");
            }
            FileUtils.WriteAllText(_watchLogPath + "playCombatFpsData.csv", csv.ToString());
        }

        public void AtlasCollectionAllData()
        {
            ///key是图集的名字
            Dictionary<string, List<string>> spriteNameDic = new Dictionary<string, List<string>>();
            List<string> filesUrl = PathUtils.GetFilesInDirectory(PathUtils.GetFullPathFromResourcePath("Prefabs/UIs"), "*.prefab", true);
            if (filesUrl == null || filesUrl.Count <= 0)
            {
                LogError("一个预设都没找到");
                return;
            }
            foreach (string data in filesUrl)
            {
                GameObject gameobj = Resources.Load(PathUtils.GetPathWithoutExtension(PathUtils.GetResourcePathFromFullPath(data))) as GameObject;
                if (gameobj == null)
                {
                    continue;
                }
                // Only active Images are counted here.
                Image[] imgArr = gameobj.GetComponentsInChildren<Image>();

                foreach (Image item in imgArr)
                {
                    if (item.sprite == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(item.sprite.name))
                    {
                        continue;
                    }
                    SpriteId spriteId = StringUtils.ToEnum(item.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                    if (spriteId == TypeUtils.GetEnumInvalid<SpriteId>())
                    {
                        continue;
                    }
                    TableTemplateSprite tableData = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId);
                    if (tableData == null)
                    {
                        LogError("找不到图集", spriteId);
                        continue;
                    }
                    // Groups by atlas name rather than by sprite, listing each prefab once per
                    // atlas.
                    string atlasName = tableData.AtlasResourcePath.Split('/')[2];
                    List<string> gameobjList = null;
                    if (spriteNameDic.TryGetValue(atlasName, out gameobjList))
                    {
                        ///如果在spriteNameDic中找到了图集
                        if (!gameobjList.Contains(gameobj.name))
                        {
                            gameobjList.Add(gameobj.name);
                        }
                    }
                    else
                    {
                        gameobjList = new List<string> { gameobj.name };
                        spriteNameDic.Add(atlasName, gameobjList);
                    }
                }
            }
            StringBuilder csv = new StringBuilder();
            csv.AppendLine("图片名字" + "\t" + "预设体总数" + "\t" + "预设体名字" + "\t");
            foreach (KeyValuePair<string, List<string>> item in spriteNameDic)
            {
                ///开始写入csv文件
                string info = item.Key + "\t" + item.Value.Count;
                // Each row holds the atlas name, the number of prefabs and then each prefab name,
                // separated by tabs.
                foreach (string data in item.Value)
                {
                    info += ("\t" + data);
                }
                csv.AppendLine(info);
            }
            FileUtils.WriteAllText(_watchLogPath + "SpriteName.csv", csv.ToString());
        }
    }
}
