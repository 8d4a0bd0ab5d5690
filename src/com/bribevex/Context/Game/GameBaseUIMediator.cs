/*
 * Base class for game UI mediators. Subclasses receive the GameModel by injection and need not
 * declare it.
 */
using UnityEngine;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game
{
    public abstract class GameBaseUIMediator : UIMediator
    {
        [Inject]
        public GameModel Model
        {
            get;
            set;
        }
    }
}
