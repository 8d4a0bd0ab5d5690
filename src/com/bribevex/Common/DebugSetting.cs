/*
 * MonoBehaviour that forces LogManager's log output and its UI and scene stopwatch printing on
 * while it is enabled. OnEnable saves the three current flags before setting them true. OnDisable
 * writes the saved values back. Any change other code makes to these flags while the component is
 * enabled is overwritten on disable.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 调试设置：启用时打开日志输出与 UI/场景耗时统计，禁用时恢复原设置
    /// </summary>
    public class DebugSetting : MonoBehaviour
    {
        private bool _isShowLog;
        private bool _isPrintUIStopWatch;
        private bool _isPrintSceneStopWatch;

        private void OnEnable()
        {
            var logManager = LogManager.Instance;
            _isShowLog = logManager.IsShowLog;
            _isPrintUIStopWatch = logManager.IsPrintUIStopWatch;
            _isPrintSceneStopWatch = logManager.IsPrintScneStopWatch;
            logManager.IsShowLog = true;
            logManager.IsPrintUIStopWatch = true;
            logManager.IsPrintScneStopWatch = true;
        }

        private void OnDisable()
        {
            var logManager = LogManager.Instance;
            logManager.IsShowLog = _isShowLog;
            logManager.IsPrintUIStopWatch = _isPrintUIStopWatch;
            logManager.IsPrintScneStopWatch = _isPrintSceneStopWatch;
        }
    }
}
