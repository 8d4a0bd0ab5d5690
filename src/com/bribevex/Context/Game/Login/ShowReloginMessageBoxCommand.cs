/*
 * The command bound to ShowReloginMessageBoxSignal. Its Execute does nothing.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    public class ShowReloginMessageBoxCommand : LoginBaseCommand
    {
        public override void Execute()
        {
        }
    }
}
