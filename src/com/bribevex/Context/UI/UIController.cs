/*
 * Wires the UI layer together with StrangeIoC signals and commands. UISignalManager is a singleton
 * holding one readonly signal instance per UI action. UIContext binds each of those signals to a
 * command, so dispatching a signal runs its command. It also pairs the message box views with
 * their mediators. UIRoot builds the context in Awake and keeps it alive across scene loads.
 */
using strange.extensions.context.impl;
using UnityEngine;
using IFix;
using com.bribevex.SDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.UI;

namespace com.bribevex.Context.UI
{
/// <summary>
/// Start signal type given to SignalMVCSContext as its generic argument.
/// </summary>
public class UIStartSignal : strange.extensions.signal.impl.Signal { }

/// <summary>
/// The signal objects are created once per singleton instance. UIContext binds the fields of
/// Singleton&lt;UISignalManager&gt;.Instance, so dispatching only runs commands when it goes
/// through that same instance.
/// </summary>
public class UISignalManager : Singleton<UISignalManager>
{
    /// <summary>
    /// The payload type is the bound command's own CommandParam, so the caller builds the command's
    /// parameters when dispatching.
    /// </summary>
    public readonly strange.extensions.signal.impl.Signal<OpenUICommand.CommandParam> OpenUISignal = new strange.extensions.signal.impl.Signal<OpenUICommand.CommandParam>();
    public readonly strange.extensions.signal.impl.Signal<UIDefine.Name> BackOpenFormerUIsSignal = new strange.extensions.signal.impl.Signal<UIDefine.Name>();
    public readonly strange.extensions.signal.impl.Signal<UIDefine.Name> CloseUISignal = new strange.extensions.signal.impl.Signal<UIDefine.Name>();
    public readonly strange.extensions.signal.impl.Signal<UIDefine.Name> CloseUIAndPromptSignal = new strange.extensions.signal.impl.Signal<UIDefine.Name>();

    /// <summary>
    /// Carries no payload; the bound command runs without arguments.
    /// </summary>
    public readonly strange.extensions.signal.impl.Signal CloseAllUIBeforeChangeSceneSignal = new strange.extensions.signal.impl.Signal();
    public readonly strange.extensions.signal.impl.Signal<bool> ShowHideAllUISignal = new strange.extensions.signal.impl.Signal<bool>();

    public readonly strange.extensions.signal.impl.Signal<string> ShowPromptSignal = new strange.extensions.signal.impl.Signal<string>();
    public readonly strange.extensions.signal.impl.Signal<string, Transform> QiPaoSignal = new strange.extensions.signal.impl.Signal<string, Transform>();
    public readonly strange.extensions.signal.impl.Signal<OpenMessageBoxCommand.CommandParam> OpenMessageBoxSignal = new strange.extensions.signal.impl.Signal<OpenMessageBoxCommand.CommandParam>();
    public readonly strange.extensions.signal.impl.Signal ReturnToMainUISignal = new strange.extensions.signal.impl.Signal();

    public readonly strange.extensions.signal.impl.Signal<IUI3DActorController> ShowUI3DActorSignal = new strange.extensions.signal.impl.Signal<IUI3DActorController>();
    public readonly strange.extensions.signal.impl.Signal<IUI3DActorController> HideUI3DActorSignal = new strange.extensions.signal.impl.Signal<IUI3DActorController>();
    /// <summary>
    /// The bool and the SpriteId are both handed to ShowOrHideSceneBackgroundCommand.
    /// </summary>
    public readonly strange.extensions.signal.impl.Signal<bool, SpriteId> ShowOrHideSceneBackgroundSignal = new strange.extensions.signal.impl.Signal<bool, SpriteId>();

    public readonly strange.extensions.signal.impl.Signal<AddExpPromptCommand.CommandParam> AddExpPromptSignal = new strange.extensions.signal.impl.Signal<AddExpPromptCommand.CommandParam>();
    public readonly strange.extensions.signal.impl.Signal<ZhanLiChangePromptCommand.CommandParam> ZhanLiChangePromptSignal = new strange.extensions.signal.impl.Signal<ZhanLiChangePromptCommand.CommandParam>();
}
#region context

public class UIContext : SignalMVCSContext<UIStartSignal>
{
    public UIContext(MonoBehaviour view) : base(view) { }

    protected override void MapBindings()
    {
        // Passes the singleton signal manager and model, together with UIStartCommand, to the
        // generic base mapping. These are the same instances whose signal fields are bound below.
        this.MapBindings<UISignalManager, UIModel, UIStartCommand>(Singleton<UISignalManager>.Instance, Singleton<UIModel>.Instance);

        // Each line binds one signal field to one command. All fifteen signals in UISignalManager
        // are bound here, so a new signal field needs its own Bind line before dispatching it runs
        // any command in this context.
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.OpenUISignal).To<OpenUICommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.BackOpenFormerUIsSignal).To<BackOpenFormerUIsCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseUISignal).To<CloseUICommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseUIAndPromptSignal).To<CloseUIAndPromptCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseAllUIBeforeChangeSceneSignal).To<CloseAllUIBeforeChangeSceneCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowPromptSignal).To<ShowPromptCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowHideAllUISignal).To<ShowHideAllUICommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.QiPaoSignal).To<QiPaoCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.OpenMessageBoxSignal).To<OpenMessageBoxCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.ReturnToMainUISignal).To<ReturnToMainUICommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowUI3DActorSignal).To<ShowUI3DActorCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.HideUI3DActorSignal).To<HideUI3DActorCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.AddExpPromptSignal).To<AddExpPromptCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.ZhanLiChangePromptSignal).To<ZhanLiChangePromptCommand>();
        CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowOrHideSceneBackgroundSignal).To<ShowOrHideSceneBackgroundCommand>();

        // Only the message box views listed here get a mediator from this context.
        BindUIView<MessageBoxUIView, MessageBoxUIMediator>();
        BindUIView<MessageBox1UIView, MessageBox1UIMediator>();
        BindUIView<MessageBox2UIView, MessageBox2UIMediator>();
        BindUIView<MessageBox3UIView, MessageBox3UIMediator>();
        BindUIView<MessageBox4UIView, MessageBox4UIMediator>();
        BindUIView<MessageTextBoxUIView, MessageTextBoxUIMediator>();
        BindUIView<MessageBoxBuyUIView, MessageBoxBuyUIMediator>();
        BindUIView<MessageBoxConnectionUIView, MessageBoxConnectionUIMediator>();
    }
}
#endregion

public class UIRoot : ContextRoot<UIRoot, UIContext>
{
    private void Awake()
    {
        // The static instance is set first, and then the context is built with this component as
        // its view.
        s_Instance = this;
        Context = new UIContext(this);

        // Keeps the root, and with it the context and its bindings, alive across scene loads.
        DontDestroyOnLoad(this);
    }
}
}
