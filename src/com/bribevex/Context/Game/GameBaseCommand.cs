/*
 * Base class for game commands. Every subclass gets the GameModel and the shared IGSService by
 * injection.
 */
namespace com.bribevex.Context.Game
{
    
    public abstract class GameBaseCommand : CommandBase
    {
        [Inject]
        public GameModel Model
        {
            get;
            set;
        }
        
        [Inject]
        public IGSService Service
        {
            get;
            set;
        }
    }

}
