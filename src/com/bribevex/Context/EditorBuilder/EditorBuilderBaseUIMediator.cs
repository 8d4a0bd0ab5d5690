/*
 * Base for editor-build UI mediators, injecting the same editor-builder model and signal manager
 * as the commands.
 */
namespace com.bribevex.Context.EditorBuilder
{
    /// <summary>
    /// Demo构建场景界面中介类基类
    /// </summary>
    public abstract class EditorBuilderBaseUIMediator : UIMediator
    {
        [Inject]
        public EditorBuilderModel Model { get; set; }

        [Inject]
        public EditorBuilderSignalManager SignalManager { get; set; }
    }
}
