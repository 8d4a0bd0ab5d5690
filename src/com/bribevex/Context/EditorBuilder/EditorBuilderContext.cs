/*
 * Sets up the editor-build context. The root component creates it in Awake, and MapBindings wires
 * the signal manager, the model, the start command, and one UI view with its mediator.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.EditorBuilder
{
    public class EditorBuilderStartCommand : EditorBuilderBaseCommand
    {
        public override void Execute()
        {
        }
    }

    /// <summary>
    /// 编辑期间构建场景的上下文
    /// </summary>
    public class EditorBuilderContext : SignalMVCSContext<EditorBuilderStartSignal>
    {
        public EditorBuilderContext(MonoBehaviour view) : base(view) { }

        protected override void MapBindings()
        {
            // Both instances come from Singleton, so this context uses those shared objects rather
            // than new ones.
            MapBindings<EditorBuilderSignalManager, EditorBuilderModel, EditorBuilderStartCommand>(Singleton<EditorBuilderSignalManager>.Instance, Singleton<EditorBuilderModel>.Instance);

            BindUIView<EditorBuilderUIView, EditorBuilderUIMediator>();
        }
    }

    public class EditorBuilderRoot : ContextRoot<EditorBuilderRoot, EditorBuilderContext>
    {
        void Awake()
        {
            Context = new EditorBuilderContext(this);
        }
    }
}
