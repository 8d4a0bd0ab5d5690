/*
 * Prepares a scene by running two coroutines side by side: one loads the scene itself through the
 * dynamic scene manager, the other preloads extra assets chosen by the scene template's type. Each
 * coroutine times its work with a log stopwatch and sets its own completion flag on the model when
 * it finishes. Before either starts, every prefab pool the scene preload manager already holds is
 * recorded in the model as not yet used. After combat preloading, pools still marked unused are
 * deleted, and the record is then cleared. Helper coroutines load model prefabs, animations,
 * effects and audio.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
    public class PreloadSceneCommand : SceneBaseCommand
    {
        public override void Execute()
        {
            // Both flags are cleared before either coroutine starts, because each coroutine sets
            // only its own flag at its end.
            Model.IsPreloadSceneComplete = false;
            Model.IsPreloadOtherComplete = false;
            Model.PreloadedPrefabPools.Clear();

            // Seeds the usage record: each existing pool starts as false, keyed by the pool's
            // Name. Dictionary.Add throws if two pools share a Name.
            foreach (KeyValuePair<string, PrefabPool> kvPair in ManagerMediator.ScenePreloadedPrefabPoolManager.Prefabs)
            {
                Model.PreloadedPrefabPools.Add(kvPair.Value.Name, false);
            }

            // The two coroutines run concurrently, and neither waits for the other.
            ContextEntranceUtils.StaticStartCoroutine(PreloadSceneAsync());
            ContextEntranceUtils.StaticStartCoroutine(PreloadOtherAsync());
        }

        //预加载场景
        IEnumerator PreloadSceneAsync()
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载场景总时间");
            yield return ManagerMediator.DynamicSceneManager.PreloadSceneAsync();
            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载场景总时间");
            Model.IsPreloadSceneComplete = true;
        }

        /// <summary>
        /// Shared fixed set of animation ids that PreloadTankModelAsync warms up on every
        /// UDFAnimation of a spawned model.
        /// </summary>
        private static readonly AnimationId[] _preloadAnimationIds = new[]{AnimationId.Walk, AnimationId.Stand, AnimationId.Stop, AnimationId.Turn};

        //预加载玩家模型
        IEnumerator PreloadOtherAsync()
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载其他总时间");
            // Scene types other than Login, Hall and Combat preload nothing extra, but they still
            // clear the record and set the completion flag.
            switch (Model.Template.SceneType)
            {
                case SceneType.Login:
                    yield return PreloadLoginAsync();
                    break;
                case SceneType.Hall:
                    yield return PreloadHallAsync();
                    break;
                case SceneType.Combat:
                    yield return PreloadCombatAsync();

                    //删除非预加载资源
                    foreach (KeyValuePair<string, bool> kvPair in Model.PreloadedPrefabPools)
                    {
                        if (!kvPair.Value)
                        {
                            ManagerMediator.ScenePreloadedPrefabPoolManager.DeletePrefabPool(kvPair.Key);
                        }
                    }
                    break;
                default:
                    break;
            }
            // This runs for every scene type, so the usage record lasts for a single preload run.
            Model.PreloadedPrefabPools.Clear();

            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载其他总时间");
            Model.IsPreloadOtherComplete = true;
        }
        
        private IEnumerator PreloadLoginAsync()
        {
            yield break;
        }
        
        private IEnumerator PreloadHallAsync()
        {
            yield break;
        }
        
        private IEnumerator PreloadCombatAsync()
        {
            yield break;
        }

        IEnumerator PreloadModelAsync(int modelId)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAsync");
            var templateModel = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            if (templateModel == null)
            {
                yield break;
            }

            // An existing pool for this resource path means the prefab is already present, so
            // nothing is loaded again.
            if (ManagerMediator.ScenePreloadedPrefabPoolManager.GetPrefabPool(templateModel.ModelResourcePath) != null)
            {
                yield break;
            }

            yield return ManagerMediator.ScenePreloadedPrefabPoolManager.PreloadAsync(templateModel.ModelResourcePath);
            Model.UsePreloadedPrefabPool(templateModel.ModelResourcePath);
            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAsync");
        }

        IEnumerator PreloadTankModelAsync(int modelId)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadTankModelAsync");
            var templateModel = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            if (templateModel == null)
            {
                yield break;
            }

            if (ManagerMediator.ScenePreloadedPrefabPoolManager.GetPrefabPool(templateModel.ModelResourcePath) != null)
            {
                yield break;
            }

            // The pool is created directly here, rather than through PreloadAsync, so that one
            // instance can be spawned and warmed up before it is returned.
            PrefabPool pool = ManagerMediator.ScenePreloadedPrefabPoolManager.NewPrefabPool(templateModel.ModelResourcePath);

            GameObject modelGo = null;
            // The spawned object arrives through the callback. modelGo stays null if the spawn
            // produces nothing.
            yield return pool.SpawnAsync(true, null, (go) => modelGo = go);

            // On failure the coroutine stops here and leaves the new pool in the manager.
            if (null == modelGo)
            {
                LogManager.LogError("Fail to spawn from prefab pool ", templateModel.ModelResourcePath);
                yield break;
            }

            var combatAnimations = modelGo.GetComponentsInChildren<UDFAnimation>();
            // Each UDFAnimation on the model preloads its battle animations, then the ids in
            // _preloadAnimationIds, then their effects. These steps run one after another, and all
            // of them are awaited.
            for (int i = 0; i < combatAnimations.Length; i++)
            {
                var combatAnimation = combatAnimations[i];
                yield return combatAnimation.PreloadBattleAnimationsAsync();
                yield return combatAnimation.PreloadAsync(_preloadAnimationIds);
                yield return combatAnimation.PreloadEffectShowAsync(_preloadAnimationIds);
            }

            yield return PreloadModelAudioAsync(modelId);
            // Waits one frame after the audio step before hiding the effects that were shown
            // during the warm-up.
            yield return null;

            foreach (var combatAnimation in modelGo.GetComponentsInChildren<UDFAnimation>())
            {
                combatAnimation.PreloadEffectHide();
            }

            // Returns the warmed instance to its pool so that later spawns can reuse it.
            pool.Despawn(modelGo);

            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadTankModelAsync");
        }

        IEnumerator PreloadModelAudioAsync(int modelId)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAudioAsync");
            var templateModel = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            if (templateModel == null)
            {
                yield break;
            }

            var templateAudio = ManagerMediator.DataManager.GetTableData<TableTemplateModelAudio>(templateModel.ModelAudioId);
            if (templateAudio == null)
            {
                yield break;
            }

            // Walks the audio types by ordinal from 0 to count-1. This covers the enum's members
            // only when they are numbered contiguously from zero.
            for (int i = 0; i < TypeUtils.GetEnumCount<TableTemplateModelAudio.AudioType>(); i++)
            {
                var audioId = templateAudio.GetAudioId((TableTemplateModelAudio.AudioType) i );
                // Ids with no defined enum member are skipped, and so are ids that have no audio
                // table row.
                if (TypeUtils.IsEnumDefined(audioId))
                {
                    var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int) audioId);
                    if (audioTemplate != null)
                    {
                        // Each load is started but not awaited. The loop contains no yield, so the
                        // coroutine finishes in a single step.
                        RSimpleResourceLoader<RAudioClipLoader, AudioClip>.Load(audioTemplate.ResourcePath, null, false);
                    }
                }
            }
            
            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAudioAsync");
        }

        IEnumerator PreloadBattleEffectAsync(TableTemplateEffect template)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadBattleEffectAsync");
            // Only template ids from 1 to 19998 pass this check. For example, id 0 or id 19999
            // returns at once, and so does an empty effect resource path on the next line.
            if (template.TemplateId <= 0 || template.TemplateId >= 19999) yield break;
            if (string.IsNullOrEmpty(template.EffectDatabaseValue.EffectResourcePath)) yield break;

            yield return ManagerMediator.EffectManager.PreloadAsync(template.EffectDatabaseValue.EffectResourcePath);
            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadBattleEffectAsync");
        }
    }
}
