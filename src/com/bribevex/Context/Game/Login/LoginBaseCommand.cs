/*
 * An abstract base that gives login commands the injected shared login model, login signal manager
 * and game service.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseCommand : CommandBase
    {
        [Inject]
        public LoginModel Model { get; set; }
        [Inject]
        public LoginSignalManager SignalManager { get; set; }
        [Inject]
        public IGSService Service { get; set; }
    }
}
