/*
 * Builds the puzzle game's context: it binds the shared signal manager, the model and the start
 * command, then pairs each of the eight puzzle UI views with its mediator.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleContext : SignalMVCSContext<SharpPuzzleStartSignal>
    {
        public SharpPuzzleContext(MonoBehaviour view) : base(view) { }

        protected override void MapBindings()
        {
            // Both instances come from Singleton, so this context uses those shared objects rather
            // than new ones.
            MapBindings<SharpPuzzleSignalManager, SharpPuzzleModel, SharpPuzzleStartCommand>(Singleton<SharpPuzzleSignalManager>.Instance, Singleton<SharpPuzzleModel>.Instance);

            BindUIView<SharpPuzzleHallUIView, SharpPuzzleHallUIMediator>();
            BindUIView<SharpPuzzleMainUIView, SharpPuzzleMainUIMediator>();
            BindUIView<GameOverUIView, GameOverUIMediator>();
            BindUIView<SharpPuzzlePauseUIView, SharpPuzzlePauseUIMediator>();
            BindUIView<SharpPuzzleItemUIView, SharpPuzzleItemUIMediator>();
            BindUIView<SharpPuzzleReviveUIView, SharpPuzzleReviveUIMediator>();
            BindUIView<SharpPuzzleGuideUIView, SharpPuzzleGuideUIMediator>();
            BindUIView<RestartPromptUIView, RestartPromptUIMediator>();
        }
    }
}
