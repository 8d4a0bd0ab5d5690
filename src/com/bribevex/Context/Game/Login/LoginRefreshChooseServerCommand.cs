/*
 * A login command with an empty Execute that inherits the injected model, signal manager and
 * service.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    public class LoginRefreshChooseServerCommand : LoginBaseCommand
    {
        public override void Execute()
        {
            
        }
    }
}
