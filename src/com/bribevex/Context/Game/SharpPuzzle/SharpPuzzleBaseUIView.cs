/*
 * Base for puzzle views, giving each one an injected puzzle model to read while showing.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public abstract class SharpPuzzleBaseUIView : UIView
    {
        // --------------------------Model--------------------------

        [Inject]
        public SharpPuzzleModel Model { get; set; }
    }
}
