/*
 * The command bound to ReloginSignal. Its Execute is empty.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    public class ReloginCommand : LoginBaseCommand
    {
        /// <summary>
        /// Static, so every instance shares it. LoginQuitGameCommand sets it to true before
        /// dispatching ReloginSignal.
        /// </summary>
        public static bool IsCanUse = true;

        public override void Execute()
        {
        }
    }
}
