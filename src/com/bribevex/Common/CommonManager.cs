/*
 * Builds and owns the game's shared managers as a singleton and drives them from one place. The
 * constructor creates each manager. InitAsync brings up resources, GUID generation and data
 * registration in that order. Tick advances the time managers and the task queue every frame.
 * OnHumanLogout passes logout to both daily-refresh managers. A failure during construction is
 * logged and swallowed, so every manager assigned after the one that threw stays null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    //管理游戏中的ManagerMediator类
    public class CommonManager : Singleton<CommonManager>
    {
        /// <summary>
        /// 数据管理器
        /// </summary>
        public DataManager DataManager { get; private set; }
        /// <summary>
        /// GUID生成器
        /// </summary>
        public GuidGenerator GuidGenerator { get; private set; }
        /// <summary>
        /// 系统时间管理器
        /// </summary>
        public SystemTimeManager SystemTimeManager { get; private set; }
        /// <summary>
        /// 服务器时间管理器
        /// </summary>
        public CentreServerSystemTimeManager CentreServerSystemTimeManager { get; private set; }
        /// <summary>
        /// HTTP 管理器
        /// </summary>
        public HttpManager HttpManager { get; private set; }
        /// <summary>
        /// 任务队列管理器
        ///<para>任务可分为异步和同步两种</para>
        /// <para>任务全部为异步，但可以选择添加到那个列表中</para>
        /// <para>如果是同步任务那么队列执行时会等待该任务执行完毕才会执行下一个任务</para>
        /// <para>如果是异步任务队列不会等待执行完成 会直接执行下一个任务</para>
        /// </summary>
        public TaskQueueManager TaskQueueManager { get; private set; }
        /// <summary>
        /// 每日刷新的时间管理器
        /// </summary>
        public DailyRefreshTimeManager DailyRefreshTimeManager { get; private set; }
        /// <summary>
        /// 每日刷新的时间管理器
        /// </summary>
        public CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager { get; private set; }
        /// <summary>
        /// 倒计时时间管理器
        /// </summary>
        public CountDownTimeManager CountDownTimeManager { get; private set; }

        public CommonManager()
        {
            try
            {
                DataManager = new DataManager();
                GuidGenerator = new GuidGenerator();
                SystemTimeManager = new SystemTimeManager();
                CentreServerDailyRefreshTimeManager = new CentreServerDailyRefreshTimeManager();
                CentreServerSystemTimeManager = new CentreServerSystemTimeManager();
                HttpManager = new HttpManager();
                TaskQueueManager = new TaskQueueManager();
                DailyRefreshTimeManager = new DailyRefreshTimeManager();
                // The countdown manager is not constructed here but taken from its own shared
                // instance, so this property and CountDownTimeManager.Instance refer to the same
                // object.
                CountDownTimeManager = CountDownTimeManager.Instance;
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }

        /// <summary>
        /// A coroutine the caller must run to completion before using data. Resources load first,
        /// then the GUID generator is initialised, then data registration runs as a nested
        /// coroutine. Each yielded step finishes before the next starts.
        /// </summary>
        public IEnumerator InitAsync()
        {
            yield return ResourceManager.Instance.InitAsync();
            GuidGenerator.Init();
            yield return DataManager.RegisterAsync();
        }

        public void OnHumanLogout()
        {
            DailyRefreshTimeManager.OnHumanLogout();
            CentreServerDailyRefreshTimeManager.OnHumanLogout();
        }

        /// <summary>
        /// 业务逻辑帧循环。
        /// <para>以秒为单位，注意这个deltaTimeInSecond的是个浮点数值。</para>
        /// <para>请勿用于 无限TICK或无限循环 。</para>
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            // The delta-based managers advance first, in this fixed order; the two daily-refresh
            // managers take no delta and run last.
            SystemTimeManager.Tick(deltaTimeInSecond);
            CentreServerSystemTimeManager.Tick(deltaTimeInSecond);
            CountDownTimeManager.Tick(deltaTimeInSecond);
            TaskQueueManager.Tick(deltaTimeInSecond);
            DailyRefreshTimeManager.Tick();
            CentreServerDailyRefreshTimeManager.Tick();
        }
    }
}
