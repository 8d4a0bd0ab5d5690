/*
 * Base for editor-build commands, adding the injected editor-builder model and signal manager to
 * CommandBase.
 */
namespace com.bribevex.Context.EditorBuilder
{
    /// <summary>
    /// 编辑期间demo管线基类
    /// </summary>
    public abstract class EditorBuilderBaseCommand : CommandBase
    {
        [Inject]
        public EditorBuilderModel Model { get; set; }

        [Inject]
        public EditorBuilderSignalManager SignalManager { get; set; }
    }
}
