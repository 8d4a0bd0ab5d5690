/*
 * Scene start command whose Execute has an empty body, so running it does nothing.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneStartCommand : CommandBase
    {
        public override void Execute()
        {

        }
    }
}
