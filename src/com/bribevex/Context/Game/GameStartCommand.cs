/*
 * This is the command GameContext names in its MapBindings call, and it drives the rest of
 * start-up as coroutines. InitContextAsync registers the shared managers across contexts, starts
 * each feature context under the context view, and initialises and loads every model singleton. It
 * then hooks model ticks and broadcast play/stop to GameRoot's events. InitLoginAsync follows: it
 * may upload logs, waits for channel data, applies the music and sound settings, and hands over to
 * the login model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.Player;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.SharpPuzzle;
using com.bribevex.Context.Game.Eliminate;
using com.bribevex.Context.Game.ZhenYing;

namespace com.bribevex.Context.Game
{
    public class GameStartCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public override void Execute()
        {
            // Execute returns at once; the coroutine started through ContextEntranceUtils does the
            // work across frames.
            ContextEntranceUtils.StaticStartCoroutine(InitContextAsync());
        }

        IEnumerator InitContextAsync()
        {
            // The setup begins one frame after Execute.
            yield return null;


            //注册CrossContext
            InjectionBinder.Bind<CommonManager>().ToValue(Singleton<CommonManager>.Instance).ToSingleton().CrossContext();
            
            // Both managers are bound to the instances GameRoot has already initialised, so every
            // context that injects them shares the same objects.
            InjectionBinder.Bind<SDK.UnitySDKManager>().ToValue(UnitySingletonPersistent<SDK.UnitySDKManager>.Instance).ToSingleton().CrossContext();
            
            //通用UI上下文
            ContextUtils.StartContext<UIRoot>(ContextView.transform, null);
            // Each feature context starts under the context view with its model singleton. UIRoot
            // and EditorBuilderRoot receive null instead of a model.
            ContextUtils.StartContext<GuangBoRoot>(ContextView.transform , Singleton<GuangBoModel>.Instance);
            ContextUtils.StartContext<LoginRoot>(ContextView.transform , Singleton<LoginModel>.Instance);
            ContextUtils.StartContext<PlayerRoot>(ContextView.transform, Singleton<PlayerModel>.Instance);
            ContextUtils.StartContext<SceneRoot>(ContextView.transform , Singleton<SceneModel>.Instance);
            ContextUtils.StartContext<SharpPuzzleRoot>(ContextView.transform , Singleton<SharpPuzzleModel>.Instance);
            ContextUtils.StartContext<EliminateRoot>(ContextView.transform , Singleton<EliminateModel>.Instance);
            ContextUtils.StartContext<EditorBuilder.EditorBuilderRoot>(ContextView.transform, null);

            //等待一帧，防止Root类未UnityAwake,这样会导致启动上下文与Root类失去引用
            yield return null;

            // Each model runs Init and then OnLoadData. An exception is logged and the loop moves
            // to the next model, and a model whose Init throws skips its OnLoadData.
            foreach (var perModel in ContextUtils.AllModelSingletons)
            {
                try
                {
                    perModel.Init();
                    perModel.OnLoadData();
                }
                catch(Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            // These ticks are subscribed only after the model loop finishes, so UIModel and
            // TickModel never tick before models are loaded.
            ContextRoot<GameRoot , GameContext>.Instance.UpdateEvent += Singleton<UIModel>.Instance.Tick;
            ContextRoot<GameRoot , GameContext>.Instance.UpdateEvent += ContextUtils.TickModel;
            // Broadcast stops on GameRoot's WhenAppInactive and resumes on WhenAppActive;
            // GameRoot's pause and focus handlers decide when each of these fires.
            ContextRoot<GameRoot, GameContext>.Instance.WhenAppInactive += Singleton<GuangBoModel>.Instance.StopGuangBo;
            ContextRoot<GameRoot, GameContext>.Instance.WhenAppActive += Singleton<GuangBoModel>.Instance.PlayGuangBo;

            // This upload is unconditional. InitLoginAsync requests another when the system
            // record's IsUploadLogFiles is set.
            Singleton<CommonManager>.Instance.HttpManager.UploadLogFiles();

            // Login setup starts only after all the context and model setup above has completed.
            yield return InitLoginAsync();


        }

        IEnumerator InitLoginAsync()
        {
            LogManager.Log("InitLoginAsync");
            //日志
            if (ManagerMediator.GameRecord.System.IsUploadLogFiles)
            {
                // The data log entry is recorded before the upload is requested.
                LogManager.LogDataInfo(LogManager.DaDianDefine.InitAfterHotUpdate_1);

                Singleton<CommonManager>.Instance.HttpManager.UploadLogFiles();
            }
            LogManager.Log("InitLoginAsync::UploadLogFiles end");

            // Waits for the channel SDK data before audio setup and login.
            yield return ChannelSDKInterfaceGlobal.FeiDouGetData();

            // The background track is the NormalBgmAudioId of scene table entry 1. It plays only
            // if music is on and that id is a defined enum value.
            if (ManagerMediator.GameRecord.System.IsMusicOn && TypeUtils.IsEnumDefined(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId))
            {
                ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
            }
            // When sound effects are off, the Short audio set is stopped.
            if(!ManagerMediator.GameRecord.System.IsSoundEffectOn)
            {
                ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Short);
            }
            // One more frame passes before GotoLogin.
            yield return null;
            Singleton<LoginModel>.Instance.GotoLogin();
        }

    }
}
