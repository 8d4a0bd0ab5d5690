/*
 * Static holder for the current entrance, its root MonoBehaviour and a shell-destroy flag. It lets
 * static code start and stop coroutines by running them on that root. EntranceRoot must be set
 * before StaticStartCoroutine is called; otherwise the call logs an error and returns null.
 */
using System.Collections;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex
{
    /// <summary>
    /// 入口帮助类：记录当前入口与根物体，协程都挂在根物体上运行
    /// </summary>
    public static class ContextEntranceUtils
    {
        public static Entrance Entrance { get; set; }

        public static MonoBehaviour EntranceRoot { get; set; }

        public static bool CanShellDestory { get; set; }

        public static bool IsApplicationQuited
        {
            // True as soon as either the shell or the game root reports that the application has
            // quit.
            get { return shell.Shell.IsApplicationQuited || Context.Game.GameRoot.IsApplicationQuited; }
        }

        public static Coroutine StaticStartCoroutine(IEnumerator routine)
        {
            if (null == routine)
            {
                return null;
            }
            if (null == EntranceRoot)
            {
                LogManager.LogError("ContextEntranceUtils: no EntranceRoot to run coroutine");
                return null;
            }
            return EntranceRoot.StartCoroutine(routine);
        }

        public static void StaticStopCoroutine(IEnumerator routine)
        {
            // Null input is ignored. Unity's IEnumerator overload stops a routine only if it was
            // started with this same enumerator object.
            if (null == routine || null == EntranceRoot)
            {
                return;
            }
            EntranceRoot.StopCoroutine(routine);
        }
    }
}
