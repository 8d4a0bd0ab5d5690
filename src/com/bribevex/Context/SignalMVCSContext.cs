/*
 * Context base for modules whose startup is driven by a signal. It swaps in a signal command
 * binder so signals can trigger commands. Subclasses use it to bind their signal manager and model
 * as cross-context values and to tie the start signal to a start command. The context dispatches
 * that signal once it has started.
 */
using com.bribevex.Common;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context
{
    /// <summary>
    /// 每个子模块的上下文基类
    /// </summary>
    /// <typeparam name="TStartSignal">启动模块的信号</typeparam>
    public abstract class SignalMVCSContext<TStartSignal> : MVCSContext where TStartSignal:Signal
    {
        protected SignalMVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public override strange.extensions.context.api.IContext Start()
        {
            base.Start();
            // Dispatching after base.Start means bindings made during startup are in place when
            // the signal fires.
            InjectionBinder.GetInstance<TStartSignal>().Dispatch();
            return this;
        }

        protected override void AddCoreComponents()
        {
            base.AddCoreComponents();
            // The default binder is unbound first, so the signal-aware binder replaces it instead
            // of colliding with an existing binding.
            InjectionBinder.Unbind<ICommandBinder>();
            InjectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
        }


        protected void MapBindings<TSignalManager, TModel, TStartCommand>(TSignalManager signalManager, TModel model)
            where TSignalManager : Singleton<TSignalManager>
            where TModel : Singleton<TModel>
            where TStartCommand : Command
        {
            // 绑定静态对象
            InjectionBinder.Bind<TSignalManager>().ToValue(signalManager).CrossContext();
            InjectionBinder.Bind<TModel>().ToValue(model).CrossContext();

            // 绑定启动命令
            CommandBinder.Bind<TStartSignal>().To<TStartCommand>().Once();
        }

        protected void BindUIView<TUIView, TUIMediator>() where TUIMediator : UIMediator

        {
            MediationBinder.Bind<TUIView>().To<TUIMediator>();
            // The mediation binding above stays even when this lookup fails; only the name
            // registration is skipped.
            if (!UI.UIDefine.TypeNameDict.TryGetValue(typeof(TUIView), out var uiName))
            {
                LogManager.LogError("没有找到对应", typeof(TUIView), "的UI名");
                return;
            }

            // Stores the view type and this context's root object under the UI name, overwriting
            // any earlier entry for that name.
            UI.UIDefine.NameDefineDict[uiName] =
                new System.Collections.Generic.KeyValuePair<System.Type, GameObject>(typeof(TUIView), this.ContextView as GameObject);
        }
    }
}
