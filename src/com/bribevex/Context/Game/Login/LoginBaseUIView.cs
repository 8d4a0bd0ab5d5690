/*
 * A base for login UI views that injects only the login signal manager.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseUIView : UIView
    {
        [Inject]
        public LoginSignalManager SignalManager { get; set; }
    }
}
