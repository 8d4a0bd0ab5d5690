/*
 * Player command base for message handling, which receives its message payload by injection as an
 * untyped object.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Player
{
	public abstract class PlayerBaseMessageHandleCommand : PlayerBaseCommand, IMessageHandleCommand
	{
		#region Inject
		[Inject] public object MessageContent { get; set; }
		#endregion Inject
	}
}
