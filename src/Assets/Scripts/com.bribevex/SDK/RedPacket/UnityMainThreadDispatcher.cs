using System;
using System.Collections.Generic;
using com.bribevex.Common;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 把任意线程的操作排到主线程的 Update 里执行
    /// </summary>
    public class UnityMainThreadDispatcher : SingletonMonoBehaviour<UnityMainThreadDispatcher>
    {
        private static readonly Queue<Action> s_ExecutionQueue = new Queue<Action>();

        public void Enqueue(Action action)
        {
            lock (s_ExecutionQueue)
            {
                s_ExecutionQueue.Enqueue(action);
            }
        }

        private void Update()
        {
            Action[] actions;
            lock (s_ExecutionQueue)
            {
                if (s_ExecutionQueue.Count == 0)
                {
                    return;
                }
                actions = s_ExecutionQueue.ToArray();
                s_ExecutionQueue.Clear();
            }

            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }
        }
    }
}
