/*
 * Holds static game-wide values, including the 720 by 1280 reference resolution that the
 * AutoAdaptor components compare against.
 */
namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public class GameConst
    {
        public static int MaxBlockType = 4;
        public static int resolutionWidth = 720;
        public static int resolutionHeight = 1280;
        public static int LightningBlockColorType = 6;
        public GameConst()
        {
        }
    }    
}
