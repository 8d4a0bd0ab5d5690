/*
 * Connects the editor-build view's click signal to the inherited OnClick handler. It subscribes
 * before base registration and unsubscribes only after base removal.
 */
namespace com.bribevex.Context.EditorBuilder
{
    /// <summary>
    /// 编辑期间构建场景界面中介
    /// </summary>
    public class EditorBuilderUIMediator : EditorBuilderBaseUIMediator
    {
        [Inject]
        public EditorBuilderUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
        }
    }
}
