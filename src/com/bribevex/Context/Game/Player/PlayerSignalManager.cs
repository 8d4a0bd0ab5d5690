/*
 * Holds the player signals, grouped into command, view and service managers that are created once
 * with the singleton. All three groups are empty classes.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerSignalManager : Singleton<PlayerSignalManager>
	{
		public readonly CommandManager CommandSignalManager = new CommandManager();
		public readonly ViewManager ViewSignalManager = new ViewManager();
		public readonly ServiceManager ServiceSignalManager = new ServiceManager();

		public class CommandManager
		{
		}

		public class ViewManager
		{
		}
		
		public class ServiceManager
		{
		}
	}
}
