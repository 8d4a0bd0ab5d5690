/*
 * A command with an empty Execute, passed by LoginContext as the start command type to
 * MapBindings.
 */
namespace com.bribevex.Context.Game.Login
{
    public class LoginStartCommand : CommandBase
    {
        public override void Execute()
        {
            
        }
    }
}
