/*
 * Schedules delayed, repeating and per-update callbacks by creating TaskQueue objects, each with a
 * GUID from ManagerMediator.GuidGenerator and held by the ObjectManager base. A queue created with
 * a non-empty group name is also recorded in _groupDictionary, so StopGroup can destroy all
 * pending queues of that group at once. Loops work by creating a fresh queue per cycle from the
 * previous queue's end callback, so the group is the handle for stopping them. DestroyObjectReally
 * keeps the group index in step when single queues go away.
 */
using System;
using System.Linq;
using com.bribevex.Core;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    public class TaskQueueManager : ObjectManager<TaskQueue>
    {
        /// <summary>
        /// true lets one group name hold many queue GUIDs.
        /// </summary>
        private readonly MultiDictionary<string, ulong> _groupDictionary = new MultiDictionary<string, ulong>(true);

        /// <summary>
        /// A fixed 0.02-second delay, not a frame count.
        /// </summary>
        public void DelayActionAfterFrames(Action end, string groupName = null)
        {
            this.DelayAction(end, 0.02f, groupName);
        }

        public void DelayAction(Action end, float delayTimeInSeconds, string groupName = null)
        {
            // Zero or negative delays run end at once, synchronously, and create no queue.
            if (delayTimeInSeconds <= 0)
            {
                end?.Invoke();
                return;
            }

            Create(groupName).AddTaskQueue(new TaskQueue.Task(null, null, end, delayTimeInSeconds))
                             .Start();
        }

        public void DelayAction(Action end, Func<bool> isEnd, string groupName = null)
        {
            // The condition is tested once up front, and isEnd must not be null here; if it
            // already holds, end runs now with no queue.
            if (isEnd())
            {
                end?.Invoke();
                return;
            }

            Create(groupName).AddTaskQueue(new TaskQueue.Task(null, null, end, isEnd)).Start();
        }

        public void DelayAction(Action start, Action end, float delayTimeInSeconds, string groupName = null)
        {
            if (delayTimeInSeconds <= 0)
            {
                start?.Invoke();
                end?.Invoke();
                return;
            }

            Create(groupName).AddTaskQueue(new TaskQueue.Task(start, null, end, delayTimeInSeconds)).Start();
        }

        /// <summary>
        /// Returns null when the condition already held and both callbacks ran at once, so callers
        /// must check before using the queue.
        /// </summary>
        public TaskQueue DelayAction(Action start, Action end, Func<bool> isEnd, string groupName = null)
        {
            if (isEnd())
            {
                start?.Invoke();
                end?.Invoke();
                return null;
            }

            var taskQueue = Create(groupName).AddTaskQueue(new TaskQueue.Task(start, null, end, isEnd));
            taskQueue.Start();
            return taskQueue;
        }

        public void LoopAction(Action action, float totalTimeInSeconds, bool doActionFirst = true, string groupName = null)
        {
            if (totalTimeInSeconds <= 0)
            {
                LogManager.LogError($"循环时间不能小于等于0");
                return;
            }

            if (doActionFirst)
            {
                action();
            }

            // The end callback runs action and schedules the next cycle as a new queue in the same
            // group; StopGroup on that group ends the loop.
            Create(groupName)
               .AddTaskQueue(null, null, () =>
                {
                    action();
                    LoopAction(action, totalTimeInSeconds, false, groupName);
                }, null, totalTimeInSeconds)
               .Start();
        }

        /// <summary>
        /// times -1 repeats forever; a positive count is how many runs remain, and the delay is
        /// reread each cycle. Example: times 3 with doActionFirst false runs action three times,
        /// the third reaching 0 and calling StopGroup.
        /// </summary>
        public void LoopAction(Action action, Func<float> getTotalTimeInSeconds, bool doActionFirst = true, string groupName = null,
                               int times = -1)
        {
            if (times == 0)
            {
                return;
            }

            if (doActionFirst)
            {
                action?.Invoke();
                if (times != -1)
                {
                    if (--times <= 0)
                    {
                        // StopGroup does nothing for a null or empty group name.
                        StopGroup(groupName);
                        return;
                    }
                }
            }

            Create(groupName)
               .AddTaskQueue(null, null, () =>
                {
                    action?.Invoke();
                    if (times != -1)
                    {
                        if (--times <= 0)
                        {
                            StopGroup(groupName);
                            return;
                        }
                    }

                    LoopAction(action, getTotalTimeInSeconds, false, groupName, times);
                }, null, getTotalTimeInSeconds())
               .Start();
        }

        public void TickAction(Action<float> tick, Action end, float totalTimeInSeconds, string groupName = null)
        {
            Create(groupName)
               .AddTaskQueue(null, tick, end, null, totalTimeInSeconds)
               .Start();
        }

        /// <summary>
        /// Passes a zero duration, so only isEnd decides when it stops.
        /// </summary>
        public void TickAction(Action<float> tick, Action end, Func<bool> isEnd, string groupName = null)
        {
            Create(groupName)
               .AddTaskQueue(null, tick, end, isEnd, 0f)
               .Start();
        }

        public TaskQueue Create(string groupName = null)
        {
            var guid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.TaskQueue);
            return Create(guid, groupName);
        }

        private TaskQueue Create(ulong guid, string groupName)
        {
            var taskQueue = new TaskQueue(guid, groupName);
            Add(taskQueue);
            // Queues without a group name are not indexed and cannot be reached by StopGroup.
            if (!string.IsNullOrEmpty(groupName))
            {
                _groupDictionary.Add(groupName, taskQueue.Guid);
            }

            return taskQueue;
        }

        public void StopGroup(string groupName)
        {
            if (string.IsNullOrEmpty(groupName) || !_groupDictionary.ContainsKey(groupName))
            {
                return;
            }

            // Copied with ToArray so destroying queues, which removes their entries through
            // DestroyObjectReally, does not alter what is being walked.
            var guids = _groupDictionary[groupName].ToArray();
            if (guids == null)
            {
                return;
            }

            for (var i = guids.Length - 1; i >= 0; i--)
            {
                DestroyObject(guids[i]);
            }

            _groupDictionary.Remove(groupName);
        }

        protected override void DestroyObjectReally(TaskQueue obj)
        {
            // Removes only this queue's GUID and keeps the other members of its group.
            if (!string.IsNullOrEmpty(obj.GroupName) && _groupDictionary.Contains(obj.GroupName, obj.Guid))
            {
                _groupDictionary.Remove(obj.GroupName, obj.Guid);
            }

            base.DestroyObjectReally(obj);
        }

        public override void Destroy()
        {
            _groupDictionary.Clear();
            base.Destroy();
        }
    }
}
