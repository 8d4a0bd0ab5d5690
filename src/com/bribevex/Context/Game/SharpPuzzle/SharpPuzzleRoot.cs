/*
 * Unity root that creates its SharpPuzzleContext in Awake, passing itself to it.
 */
namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleRoot : ContextRoot<SharpPuzzleRoot, SharpPuzzleContext>
    {
        private void Awake()
        {
            Context = new SharpPuzzleContext(this);
        }
    }
}
