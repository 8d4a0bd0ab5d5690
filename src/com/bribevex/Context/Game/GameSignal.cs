/*
 * Declares the parameterless start signal for the game context, and ClickSignal, which carries an
 * EventTriggerListener.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game
{
    public class GameStartSignal : Signal
    {

    }
    public class ClickSignal : Signal<SDK.UI.EventTriggerListener>
    {

    }
}
