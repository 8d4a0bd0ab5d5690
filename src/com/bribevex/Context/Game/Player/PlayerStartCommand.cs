/*
 * Start command handed to the player context's bindings; its Execute does nothing.
 */
namespace com.bribevex.Context.Game.Player
{
	public class PlayerStartCommand : CommandBase
	{
		public override void Execute() 
		{
		}
	}
}
