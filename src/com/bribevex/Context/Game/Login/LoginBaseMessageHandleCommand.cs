/*
 * A login command base that also carries an injected message content object.
 */
namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseMessageHandleCommand : LoginBaseCommand,IMessageHandleCommand
    {
        [Inject]
        public object MessageContent { get; set; }
    }
}
