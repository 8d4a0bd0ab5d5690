/*
 * Queues top notices and shows them one at a time. Each execution enqueues the injected text and
 * redisplays the head of the queue: the notice slides down, is held on a countdown keyed
 * "TopNoticeCommand", then slides back up. After 0.2 s the next notice is shown, or the panel is
 * hidden once the queue is empty. The queue lives in the shared model, so every execution feeds
 * the same sequence.
 */
using System;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.GuangBo
{
    public class TopNoticeObject
    {
        public String _content;
    }

    /// <summary>
    /// 广播信息
    /// </summary>
    public class TopNoticeCommand : GuangBoBaseCommand
    {
        [Inject]
        public String Content { get; set; }

        public Int32 time = 0;
        private Tween tween = null;

        public override void Execute()
        {
            TopNoticeObject obj = new TopNoticeObject();
            obj._content = Content;
            // The notice is queued before display, so the queue holds at least one item when
            // refTopNoticeInfo peeks.
            Model._topNoticeObject.Enqueue(obj);
            refTopNoticeInfo(Model._topNoticeObject.Count);
        }


        /// <summary>
        /// count is the queue length before the dequeue below. For example, 1 gives a 5-second
        /// hold, while 3 gives 2 seconds per notice while others are waiting.
        /// </summary>
        public void refTopNoticeInfo(Int32 count)
        {
            if (null != UIModel.TopNotice)
            {
                // Cancelling the running countdown first means a new notice cuts short the one
                // being held and restarts the cycle with the next queued entry.
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("TopNoticeCommand");

                tween = UIModel.TopNotice.GetComponentInChildren<Tween>(true);
                if (tween == null)
                {
                    LogManager.LogError("tween == null");
                    return;
                }
                // A shown notice is dequeued right after display, so the head here is the next
                // notice not yet shown.
                TopNoticeObject obj = (TopNoticeObject)Model._topNoticeObject.Peek();
                if (obj == null)
                {
                    return;
                }
                UIModel.TopNotice.InitUiInfo(obj._content);
                GameObjectHelper.SetActiveSilent(UIModel.TopNotice.gameObject, true);

                tween.KillActing();
                tween.TweenData.Time = 0.2f;
                // The notice slides in from y=150 to y=10 over 0.2 s; the exit tween reverses
                // these two points.
                tween.TweenData.From = new Vector4(0, 150, 0, 0);
                tween.TweenData.To = new Vector4(0, 10, 0, 0);
                tween.PerformActing();

                time = count == 1 ? 5 : 2;
                count--;
                Model._topNoticeObject.Dequeue();
                Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("TopNoticeCommand", time, (pTime) =>
                {
                    // Acts only on the callback where pTime has reached zero or below.
                    if (pTime <= 0)
                    {
                        tween.KillActing();
                        tween.TweenData.Time = 0.2f;
                        tween.TweenData.From = new Vector4(0, 10, 0, 0);
                        tween.TweenData.To = new Vector4(0, 150, 0, 0);
                        tween.PerformActing();

                        if (Model._topNoticeObject.Count <= 0)
                        {
                            // With the queue empty, the countdown is removed and the panel hidden,
                            // which ends the cycle until the next Execute.
                            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("TopNoticeCommand");
                            GameObjectHelper.SetActiveSilent(UIModel.TopNotice.gameObject, false);
                        }
                        else
                        {
                            // The 0.2 s delay matches the slide-out tween, so the next notice
                            // enters after the current one has left.
                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                refTopNoticeInfo(Model._topNoticeObject.Count);
                            }, 0.2f);
                        }
                    }
                });
            }
        }
    }
}
