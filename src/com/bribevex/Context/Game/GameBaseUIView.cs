/*
 * Base class for game UI views. Subclasses get the GameSignalManager by injection, so views can
 * reach the game's signal groups without looking them up.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game
{
    //增加足够的命名空间，防止和UnityEngine名字冲突
    public abstract class GameBaseUIView : com.bribevex.Context.UI.UIView
    {
        [Inject]
        public GameSignalManager SignalManager
        {
            get;
            set;
        }
    }
}
