/*
 * Keeps broadcast messages in world, single-channel and default lists and shows them one at a time
 * in a column UI. PlayGuangBo checks the scene and the channel of the top UI, then schedules
 * QueuePlayGuangBo after a delay. QueuePlayGuangBo picks the next message by priority, sends its
 * text through GuangBoColumnSignal and starts a countdown sized to the text width. When the
 * countdown ends it clears the current message and calls itself again. The current message and the
 * timer key ToString() are shared by all these paths, and StopGuangBo resets both.
 */
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoModel : Singleton<GuangBoModel>, IModelSingleton
    {
        /// <summary>
        /// Seconds per unit of move length, used by GuangBoCDTime.
        /// </summary>
        private const float _speed = 0.01f;
        private const int MaxInfosCount = 100;
        private const float FirstGuangBoDelayTime = 5f;
        /// <summary>
        /// Gap in seconds added after each message's scroll time.
        /// </summary>
        private const float GuangBoIntervalTime = 3f;

        /// <summary>
        /// Cycled in order by _defaultGuangBoInfoIndex; entries are never removed while they play.
        /// </summary>
        public readonly List<GuangBoInfo> DefaultChannelGuangBoInfos = new List<GuangBoInfo>();
        private List<GuangBoInfo> SingleChannelGuangBoInfos = new List<GuangBoInfo>();
        private List<GuangBoInfo> WorldChannelGuangBoInfos = new List<GuangBoInfo>();
        /// <summary>
        /// Created only in Init, so Init must run before Clear, which clears it.
        /// </summary>
        public Queue<com.bribevex.Context.Game.GuangBo.TopNoticeObject> _topNoticeObject;
        
        /// <summary>
        /// 当前默认信息播放索引
        /// </summary>
        private int _defaultGuangBoInfoIndex = 0;

        /// <summary>
        /// 当前播放的内容
        /// </summary>
        private GuangBoInfo _currentPlayingGuangBoInfo = null;

        public int GuangBoCDTime(int length)
        {
              // With a text width of 100: 100 + 738 = 838, 838 * 0.01 = 8.38, rounded up to 9
              // seconds.
              return	UnityEngine.Mathf.CeilToInt(GetMoveLength(length) * _speed);
        }

        public int GetMoveLength(int length)
        {
              return	length + 688 + 50;
        }

        public void Init()
        {
            _topNoticeObject = new Queue<TopNoticeObject>();
        }

        /// <summary>
        /// Also clears the table data that OnHumanLoginBefore initializes.
        /// </summary>
        public void Clear()
        {
            DefaultChannelGuangBoInfos.Clear();
            SingleChannelGuangBoInfos.Clear();
            WorldChannelGuangBoInfos.Clear();
            _topNoticeObject.Clear();
            com.bribevex.Common.TableTemplateClientGuangbo.ClearData();
        }

        #region 刷新数据
        public void OnLoadData()
        {
        }

        public void OnHumanLoginBefore()
        {
            com.bribevex.Common.TableTemplateClientGuangbo.InitData();
        }

        public void OnHumanLogin()
        {
        }

        public void OnHumanLoginAfter()
        {
        }
        #endregion

        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {

        }

        /// <summary>
        /// 判断当前场景是否是可以显示广播信息的
        /// </summary>
        private bool IsCanGuangBoScene()
        {
            // Every scene except Login may show broadcasts.
            return Singleton<SceneModel>.Instance.CurrentSceneType != SceneType.Login;
        }

        public void RefreshChannelGuangBoInfos(GuangBoInfo info)
        {
        }

        private void InsterGuangBoInfo(ref List<GuangBoInfo> infos, GuangBoInfo newInfo)
        {

        }

        /// <summary>
        /// A message counts as playing while a current message is held.
        /// </summary>
        private bool _isPlayingGuangBo => _currentPlayingGuangBoInfo != null;
        /// <summary>
        /// 获取当前的广播类型
        /// </summary>
        private GuangBoDefine.GuangBoChannelType CurrentGuangBoType()
        {
            // Returns the key of the first channel whose UI name set contains the top UI's name,
            // or All when there is no top UI or no match.
            var topUI = Singleton<UIModel>.Instance.GetTopActiveUI();

            if (topUI == null)
            {
                return GuangBoDefine.GuangBoChannelType.All;
            }

            foreach (var item in GuangBoDefine.sGuangBoUIDic)
            {
                if (item.Value.Contains(topUI.UIName))
                {
                    return item.Key;
                }
            }

            return GuangBoDefine.GuangBoChannelType.All;
        }

        /// <summary>
        /// 开始播放广播
        /// </summary>
        private void QueuePlayGuangBo()
        {
            // Only one message plays at a time; the countdown callback clears the current message
            // before calling again.
            if (_isPlayingGuangBo)
            {
                return;
            }

            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);

            GuangBoDefine.GuangBoChannelType currentPlayGuangBoType = CurrentGuangBoType();
            string info = string.Empty;

            // World messages take priority whatever UI is on top.
            if (WorldChannelGuangBoInfos.Count > 0)
            {
                _currentPlayingGuangBoInfo = WorldChannelGuangBoInfos.First();

                info = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(info);
                WorldChannelGuangBoInfos.RemoveAt(0);
            }
            else if (currentPlayGuangBoType != GuangBoDefine.GuangBoChannelType.All && SingleChannelGuangBoInfos.Count > 0)
            {
                _currentPlayingGuangBoInfo = SingleChannelGuangBoInfos.First();

                info = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(info);
                SingleChannelGuangBoInfos.RemoveAt(0);
            }
            else if (currentPlayGuangBoType == GuangBoDefine.GuangBoChannelType.Main &&
                SingleChannelGuangBoInfos.Count == 0 && DefaultChannelGuangBoInfos.Count != 0)
            {
                // Wraps the cycle index back to the first default message.
                if (DefaultChannelGuangBoInfos.Count == _defaultGuangBoInfoIndex)
                {
                    _defaultGuangBoInfoIndex = 0;
                }

                _currentPlayingGuangBoInfo = DefaultChannelGuangBoInfos[_defaultGuangBoInfoIndex];

                int skippedCount = 0;
                // Skips client messages marked controllable while the login model's show flag is
                // off. skippedCount limits this to one full lap: with three defaults that are all
                // skippable it reaches 3 and stops.
                while (skippedCount < DefaultChannelGuangBoInfos.Count && !Singleton<Login.LoginModel>.Instance.IsGuangBoShow && _currentPlayingGuangBoInfo.IsClientGuangBo && _currentPlayingGuangBoInfo.IsCanControl)
                {
                    skippedCount++;
                    _defaultGuangBoInfoIndex++;
                    if (DefaultChannelGuangBoInfos.Count == _defaultGuangBoInfoIndex)
                    {
                        _defaultGuangBoInfoIndex = 0;
                    }
                    _currentPlayingGuangBoInfo = DefaultChannelGuangBoInfos[_defaultGuangBoInfoIndex];
                }

                // Every default was skipped, so nothing plays and the timer is removed.
                if (skippedCount >= DefaultChannelGuangBoInfos.Count)
                {
                    _currentPlayingGuangBoInfo = null;
                    Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(ToString());
                    return;
                }

                info = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(info);
                // Advances so the next call starts from the following default message.
                _defaultGuangBoInfoIndex++;
            }
            else if (WorldChannelGuangBoInfos.Count == 0 &&
                SingleChannelGuangBoInfos.Count == 0 && currentPlayGuangBoType != GuangBoDefine.GuangBoChannelType.Main)
            {
                _currentPlayingGuangBoInfo = null;
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(ToString());
                return;
            }

            // 这里重新计算CD时间
            StringUtils.GetStrWight(info, "UI/Fonts/SimHei/SimHei", 20, new System.Action<int>(length =>
            {
                Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(ToString(),
               GuangBoCDTime(length) + GuangBoIntervalTime, pTime =>
               {
                   // At zero, clears the current message so the guard above lets the next one
                   // play.
                   if (pTime <= 0.0f)
                   {
                       _currentPlayingGuangBoInfo = null;
                       QueuePlayGuangBo();
                   }

                   // When about GuangBoIntervalTime seconds remain, the scroll time is over and
                   // the column is hidden for the gap, here around 3 of the 12 seconds.
                   if (UnityEngine.Mathf.Abs(pTime - GuangBoIntervalTime) < 0.1f)
                   {
                       GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
                   }
               });
            }));
        }

        /// <summary>
        /// 开始播放广播
        /// </summary>
        public void PlayGuangBo()
        {
            if (!IsCanGuangBoScene())
            {
                StopGuangBo();
                return;
            }
            //如果当前播放的是系统公告，不停止
            if (_isPlayingGuangBo && _currentPlayingGuangBoInfo.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.All)
            {
                return;
            }

            GuangBoDefine.GuangBoChannelType type = CurrentGuangBoType();
            // When the top UI's channel differs from the playing message's channel, playback stops
            // instead of switching.
            if (_isPlayingGuangBo && _currentPlayingGuangBoInfo.GuangBoChannelType != type)
            {
                StopGuangBo();
                return;
            }

            // Cancels any pending start under the same key, so repeated calls leave one start,
            // five seconds later.
            ManagerMediator.TaskQueueManager.StopGroup(ToString());
            ManagerMediator.TaskQueueManager.DelayAction(QueuePlayGuangBo, FirstGuangBoDelayTime, ToString());
        }

        public void StopGuangBo()
        {
            // Drops the single-channel queue and restarts the default cycle, but keeps world and
            // default messages.
            _defaultGuangBoInfoIndex = 0;
            _currentPlayingGuangBoInfo = null;
            SingleChannelGuangBoInfos.Clear();

            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(ToString());
            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
        }
    }
}
