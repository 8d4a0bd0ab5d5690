/*
 * Start command bound to the context's start signal; its Execute does nothing.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 请求展示广播
    /// </summary>
    public class GuangBoStartCommand : CommandBase
    {

        public override void Execute()
        {
        }


    }
}
