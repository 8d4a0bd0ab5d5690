/*
 * The game-level model, a singleton with no members; GameContext passes its instance to
 * MapBindings.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game
{
    public class GameModel : Singleton<GameModel>
    {

    }
}
