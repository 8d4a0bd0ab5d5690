/*
 * Sets up the eliminate context. EliminateRoot creates it on Awake with itself as the view.
 * MapBindings binds the signal manager and model singletons with a start command that does
 * nothing, and pairs each eliminate UI view with its mediator.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateStartCommand : CommandBase
    {
        public override void Execute()
        {
        }
    }

    public class EliminateContext : SignalMVCSContext<EliminateStartSignal>
    {
        public EliminateContext(MonoBehaviour view) : base(view) { }

        protected override void MapBindings()
        {
            // Binds the existing singleton instances, so the injected signal manager and model are
            // the same objects that Singleton<T>.Instance returns elsewhere.
            MapBindings<EliminateSignalManager, EliminateModel, EliminateStartCommand>(Singleton<EliminateSignalManager>.Instance, Singleton<EliminateModel>.Instance);
             
            // Each call pairs a view type with the mediator that drives it.
            BindUIView<EliminateMainUIView, EliminateMainUIMediator>();
            BindUIView<EliminateMain2UIView,EliminateMain2UIMediator>();
            BindUIView<EliminateHallUIView, EliminateHallUIMediator>();
            BindUIView<EliminateSettlementUIView, EliminateSettlementUIMediator>();
            BindUIView<EliminateHintUIView, EliminateHintUIMediator>();
            BindUIView<EliminateThenPlayUIView, EliminateThenPlayUIMediator>();
            BindUIView<GetTiLiUIView, GetTiLiUIMediator>();
            BindUIView<GetSomethingSuccessUIView, GetSomethingSuccessUIMediator>();
            BindUIView<EliminatePauseUIView, EliminatePauseUIMediator>();
            BindUIView<EliminateTuJianUIView, EliminateTuJianUIMediator>();
            BindUIView<EliminateTuJianDetailsUIView, EliminateTuJianDetailsUIMediator>();
        }
    }

    public class EliminateRoot : ContextRoot<EliminateRoot, EliminateContext>
    {
        void Awake()
        {
            // Creates the context with this component as its view.
            Context = new EliminateContext(this);
        }
    }
}
