/*
 * Adds the log, settings and frame-rate debug components to its game object on wake and switches
 * all three on or off together. They start enabled only in a debug build, and only while the
 * client config allows debugging. At runtime a quick series of two-finger taps flips the state.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 客户端可视化的debug,可监听一些输出的参数和日志信息
    /// </summary>
    public class ClientDebug : MonoBehaviour
    {
        // 临时显示开关
        private bool _debugDisplayState = false;
        //按钮个数
        int _clickCount = 0;
        //开始时间
        float _startTime;

        public void SetDebugActive(bool bActive)
        {
            // The config flag overrides the request, so even a true bActive leaves the components
            // disabled when debugging is off in the client config.
            bool bEnableDebug = ManagerMediator.ConfigManager.ClientConfig.IsEnableDebug && bActive;

            //正式打包的时候不删除脚本，依然调用脚本更新的相关接口，只禁用脚本
            DebugSetting debugSetting = gameObject.GetComponent<DebugSetting>();
            ShowLog showLog = gameObject.GetComponent<ShowLog>();
            WFPS wfps = gameObject.GetComponent<WFPS>();
            
            // The null checks let this run on an object that lacks any of the three components.
            if (debugSetting != null)
                debugSetting.enabled = bEnableDebug;
            if (showLog != null)
                showLog.enabled = bEnableDebug;
            if (wfps != null)
                wfps.enabled = bEnableDebug;
        }

        private void Awake()
        {
            // The starting state follows the build type, so release builds begin with the tools
            // hidden.
            _debugDisplayState = Debug.isDebugBuild;

            gameObject.AddComponent<ShowLog>();
            gameObject.AddComponent<DebugSetting>();
            gameObject.AddComponent<WFPS>();

            SetDebugActive(_debugDisplayState);
        }

        void Update()
        {
            // With debugging disabled in config the gesture is ignored, so the tools can never be
            // switched on from here.
            if (ManagerMediator.ConfigManager.ClientConfig.IsEnableDebug == false)
                return;
						
			// 设置开启/关闭
            ContinueClick();
        }

        private void ContinueClick()
        {
            // A tap counts only when two touches are down in the same frame that mouse button 0 is
            // released.
            if (2 != Input.touchCount)
                return;

            if (false == Input.GetMouseButtonUp(0))
                return;

            // The first tap of a series opens a 4-second window measured in real time, unaffected
            // by time scale.
            if (0 == _clickCount)
                _startTime = Time.realtimeSinceStartup;

            // Taps 1 to 10 only raise the count, so the eleventh tap within the window sees 10
            // here and flips the state.
            if (_clickCount >= 10)
            {
                _startTime = 0;
                _clickCount = 0;

                _debugDisplayState = !_debugDisplayState;
                SetDebugActive(_debugDisplayState);
            }


            // After a toggle _startTime is 0, so the count stays 0. A tap after the window closes
            // resets the count, and the following tap starts a new window.
            if (_startTime > 0 && Time.realtimeSinceStartup <= _startTime + 4.0F)
            {
                _clickCount++;
            }
            else
            {
                _clickCount = 0;
            }
        } 
    }
}
