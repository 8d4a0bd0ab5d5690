namespace com.bribevex.Context.Game.Login
{
    public class LoginStartCommand : Command.CommandBase
    {
        public override void Execute()
        {
            
        }
    }
}
