/*
 * Runs on LoginQuitGameSignal. It sets ReloginCommand.IsCanUse to true before dispatching
 * ReloginSignal, then logs out through AllSDKManager.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    public class LoginQuitGameCommand : LoginBaseCommand
    {
        public override void Execute()
        {
            ReloginCommand.IsCanUse = true;
            Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal.Dispatch();
            AllSDKManager.Logout();
        }
    }
}
