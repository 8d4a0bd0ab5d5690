/*
 * The command bound to LoginEnterSignal. Its bool payload arrives as isDefault, and Execute does
 * nothing.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    public class LoginEnterCommand : LoginBaseCommand
    {
        [Inject]
        public bool isDefault { get; set; }
        public override void Execute()
        {
        }

    }
}
