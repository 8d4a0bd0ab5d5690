/*
 * Runs queued tasks one after another and reports a smoothed completion percentage. Start marks
 * the queue running and starts the head task. Each Tick advances ProcessedPercent, then ticks the
 * head task; when that task reports it has ended, its end callback runs, it is removed, and Start
 * runs again for the next task. Once the list is empty and the percentage reaches 1, End marks the
 * queue IsNeedDestroy and invokes EndSignal. Tick does nothing before Start, while paused, or
 * after the queue is marked for destruction.
 */
using System;
using System.Collections.Generic;
using IFix.Core;

namespace com.bribevex.Common
{
    /// <summary>
    /// 任务队列
    /// 顺序执行里面的任务
    /// 执行进度会经过平滑，使其不会跳跃
    /// </summary>
    public class TaskQueue : GuidObject
    {
        public class Task
        {
            private readonly Action _start;
            private readonly Action<float> _tick;
            private readonly Action _end;
            private readonly Func<bool> _isEnd;
            /// <summary>
            /// True for tasks that finish by elapsed time; false for tasks that finish when the
            /// isEnd predicate returns true.
            /// </summary>
            private readonly bool _isUseTime;

            /// <summary>
            /// Set by AddTaskQueue; once that queue is marked for destruction, the task's callbacks
            /// are skipped.
            /// </summary>
            public TaskQueue TaskQueue;

            private float _processedTimeInSeconds;
            private readonly float _totalTimeInSeconds;
            public float TotalTimeInSeconds
            {
                get => _totalTimeInSeconds;
            }

            private Task()
            {
            }

            public Task(Action start, Action<float> tick, Action end, Func<bool> isEnd)
            {
                _start = start;
                _tick = tick;
                _end = end;
                _isEnd = isEnd;
                _isUseTime = false;
                _processedTimeInSeconds = 0f;
                _totalTimeInSeconds = 0f;
            }

            // 使用时间（单位：秒）判断结束
            public Task(Action start, Action<float> tick, Action end, float totalTimeInSeconds)
            {
                _start = start;
                _tick = tick;
                _end = end;
                _isEnd = null;
                _isUseTime = true;
                _processedTimeInSeconds = 0f;
                _totalTimeInSeconds = totalTimeInSeconds;
            }

            public void Start()
            {
                try
                {
                    if (TaskQueue != null && TaskQueue.IsNeedDestroy)
                        return;
                    if (_start == null)
                        return;
                    _start();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            public void Tick(float deltaTimeInSecond)
            {
                try
                {
                    if (TaskQueue != null && TaskQueue.IsNeedDestroy)
                        return;
                    // Time is counted before the tick callback runs, so IsEnd sees the elapsed
                    // total including this frame.
                    if (_isUseTime)
                        _processedTimeInSeconds += deltaTimeInSecond;
                    if (_tick != null)
                        _tick(deltaTimeInSecond);
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            public void End()
            {
                try
                {
                    if (TaskQueue != null && TaskQueue.IsNeedDestroy)
                        return;
                    if (_end == null)
                        return;
                    _end();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            public bool IsEnd()
            {
                try
                {
                    if (_isUseTime)
                    {
                        // Uses strictly greater, so a duration of 0 ends after the first tick with
                        // a positive delta. A predicate-based task whose predicate is null never
                        // ends.
                        return _processedTimeInSeconds > _totalTimeInSeconds;
                    }

                    return _isEnd != null && _isEnd();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                    // A failing check counts as ended, so the queue moves on instead of stalling.
                    return true;
                }
            }
        }

        public string GroupName { get; private set; }
        public float TotalTimeInSeconds { get; private set; }

        public float ProcessedPercent { get; private set; }

        private readonly List<Task> _actions = new List<Task>();
        private const int ProcessingActionIndex = 0;
        private Task _processingTask => _actions.Count > 0 ? _actions[ProcessingActionIndex] : null;

        private const float MinProcessTimeInSeconds = 0.5f;

        private const float MaxProcessSpeedInSeconds = 4f;
        private const float MinProcessSpeedInSeconds = 0.8f;
        private const float ProcessSpeedGrowthInSeconds = 0.4f;

        public System.Action EndSignal = null;
        private bool _isStarting = false;
        private bool _pause = false;
        /// <summary>
        /// Number of tasks ever added; the percent properties compare it with the number of tasks
        /// still waiting.
        /// </summary>
        private int _queueTotalSize = 0;

        /// <summary>
        /// Fraction of tasks already finished; for example, 1 of 4 done gives 1 - 3/4 = 0.25. An
        /// empty queue counts as complete.
        /// </summary>
        private float QueueProcessPercent
        {
            get
            {
                if (_queueTotalSize <= 0)
                    return 1f;
                return 1 - MathUtils.SafeDivideFloat(_actions.Count, _queueTotalSize);
            }
        }

        /// <summary>
        /// Fraction done once the current task finishes; for example, 4 added with 3 left gives 1 -
        /// 2/4 = 0.5. This is the cap the smoothed percent may reach while that task runs.
        /// </summary>
        private float QueueProcessPercentEnd
        {
            get
            {
                if (_queueTotalSize <= 0 || _actions.Count <= 0)
                    return 1f;
                return 1 - MathUtils.SafeDivideFloat(_actions.Count - 1, _queueTotalSize);
            }
        }

        public TaskQueue(ulong guid, string groupName = null) : base(guid)
        {
            GroupName = groupName;
        }

        [IDTag(0)]
        public TaskQueue AddTaskQueue(Task task)
        {
            // A null task is ignored and null is returned, which ends a call chain.
            if (task == null)
                return null;
            _actions.Add(task);
            ++_queueTotalSize;
            // Only time-based tasks add a duration; predicate-based tasks add 0.
            TotalTimeInSeconds += task.TotalTimeInSeconds;
            task.TaskQueue = this;
            return this;
        }

        [IDTag(1)]
        public TaskQueue AddTaskQueue(Action start, Action<float> tick = null, Action end = null, Func<bool> isEnd = null, float totalTimeInSeconds = 0)
        {
            // A predicate takes priority over a duration. Without one, the task is time-based, and
            // with the default duration of 0 it ends on its first tick.
            return AddTaskQueue(isEnd != null
                ? new Task(start, tick, end, isEnd)
                : new Task(start, tick, end, totalTimeInSeconds));
        }

        [IDTag(2)]
        public TaskQueue AddTaskQueue(Action start, float totalTimeInSeconds)
        {
            return AddTaskQueue(new Task(start, null, null, totalTimeInSeconds));
        }

        public void PauseOrRestart(bool isPause = false)
        {
            _pause = isPause;
        }

        public void Start(Action endAction = null)
        {
            if (IsNeedDestroy)
                return;
            _isStarting = true;
            // Raised to at least MinProcessTimeInSeconds on every Start.
            TotalTimeInSeconds = Math.Max(TotalTimeInSeconds, MinProcessTimeInSeconds);
            // Snaps the percent to the fraction of tasks already finished, which after a task ends
            // can be higher than the smoothed value reached so far.
            ProcessedPercent = QueueProcessPercent;

            // A null endAction keeps the existing EndSignal, so the restarts triggered from
            // TickProcess leave it unchanged.
            if (endAction != null)
                EndSignal = endAction;

            _processingTask?.Start();
        }

        public override void Tick(float deltaTimeInSecond)
        {
            try
            {
                if (!_isStarting)
                    return;
                if (IsNeedDestroy)
                    return;
                if (_pause)
                    return;
                TickPercent(deltaTimeInSecond);
                TickProcess(deltaTimeInSecond);
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }

        private void TickPercent(float deltaTimeInSecond)
        {
            // Uses a fixed step per Tick regardless of deltaTimeInSecond, so climbing from 0.25 to
            // 0.5 takes about 8 ticks. The cap keeps the bar from passing the end of the current
            // task.
            ProcessedPercent += 0.034f;
            if (ProcessedPercent > QueueProcessPercentEnd)
                ProcessedPercent = QueueProcessPercentEnd;
        }

        private void TickProcess(float deltaTimeInSecond)
        {
            // Checked before the head task is ticked, so the queue ends on a later tick, once the
            // last task is gone and the percent has reached 1. With no tasks at all, it ends on
            // the first Tick.
            if (IsEnd())
                End();

            if (_processingTask == null)
                return;
            _processingTask.Tick(deltaTimeInSecond);
            if (_processingTask.IsEnd())
            {
                _processingTask.End();
                // Removing the head makes the next task current, and calling Start again resets
                // the percent and runs that task's start callback.
                if (_actions.Count > 0)
                    _actions.RemoveAt(ProcessingActionIndex);
                if (_processingTask != null)
                    Start();
            }
        }

        public bool IsEnd()
        {
            if (_actions.Count <= 0 && ProcessedPercent >= 1f)
                return true;
            return false;
        }

        private void End()
        {
            if (IsNeedDestroy)
                return;
            ProcessedPercent = 1f;
            // Set before EndSignal runs, so End cannot fire twice and the remaining task callbacks
            // are skipped.
            IsNeedDestroy = true;
            EndSignal?.Invoke();
        }
    }
}
