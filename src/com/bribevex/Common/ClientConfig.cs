/*
 * Plain serializable holder for client-wide settings read from JSON. These cover crash reporting,
 * app IDs, debug logging, server base URLs, wait-UI timing, screen-edge and blur parameters, and
 * input thresholds. No code here reads or checks the values.
 */
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class ClientConfig : JsonData
    {
        ///用于反馈问题时所属渠道
        public string Channel;
        ///调试模式 为true时,会在控制台输出堆栈信息 
        public bool BuglyDebugMode;
        ///设置上报日志等级 info,warn,error,exception 都上报
        public string AutoReportLogLevel;
        ///BuglyAppID for Android
        public string BuglyAppIDForAndroid;
        ///BuglyAppID for IOS
        public string BuglyAppIDForIOS;
        public string Wechatappid;
        public string WechatappSecretst;
        ///是否启用debug
        public bool IsEnableDebug;
        ///release包是否打开打印
        public bool DebugLogInReleaseBuild;
        /// <summary>
        /// AppInfoConfig declares the same CDN and download base URL field names; each class holds
        /// its own copy, and neither class refers to the other's.
        /// </summary>
        public string CDNServerBaseURL;
        public string DownloadServerBaseURL;        
        public string UploadServerBaseURL; 
        ///显示等待服务器的UI时间，用于避免服务器响应快导致闪屏
        public float ShowWaitServerUITime;
        ///刘海屏适配 屏幕边缘的距离
        public float LiuHaiScreenEdgeDistance;
        ///登陆CG播放完成以后，ui中的CG隐藏时间
        public float ShowWaitServerUITimeAfterCGLogin;
        ///等待服务器超时时间
        public float WaitServerResponseTimeout;
        ///是否启用屏幕高斯模糊效果
        public bool ShowScreenBlur;
        ///高斯模糊效果参数
        public int ScreenBlurDownSampleNum;
        ///高斯模糊效果参数
        public float ScreenBlurSpreadSize;
        ///高斯模糊效果参数
        public int ScreenBlurIterations;
        ///发送消息的最小时间间隔
        public float MinSendMessageInterval;
        ///最小两次点击时间间距
        public float MinClickInterval;
        ///有效滑动时间 单位秒
        public float ClickSwipeTimeSensitivity;
        ///有效滑动距离 单位像素
        public float ClickSwipeDistanceSensitivity;
    }
}
