/*
 * Spawns, shows, hides and pools visual effect objects under one scene root. CreateAsync makes
 * sure a prefab pool exists for a resource path, spawns an inactive instance, records it in
 * _effects under that path and tags it with the path, and Play then activates it. HideEffect and
 * Clear send instances back through DestroyEffect. DestroyEffect can first run FadeOut, which lets
 * particle systems finish a non-looping cycle before the instance is despawned. The path is
 * recovered from the PrefabHelper tag, or by searching _effects, so that each instance returns to
 * the pool it came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using Wintellect.PowerCollections;

namespace com.bribevex.SDK
{
    public class EffectManager
    {
        /// <summary>
        /// Multiplier on the fade-out wait in FadeOut. With a longest particle duration of 2 s and
        /// bfb 0.5 the wait is 1 s, and with bfb 0 every fade ends at once.
        /// </summary>
        public static float bfb = 1f;

        /// <summary>
        /// Name of the child that the constructor looks up, or creates, under the transform passed
        /// to it.
        /// </summary>
        private const string RootName = "EffectRoot";

        public UnityEngine.Transform RootTransform { get; private set; }

        /// <summary>
        /// When false, CreateAsync returns without spawning and without invoking its callback.
        /// </summary>
        public bool IsShowEffect = true;
        /// <summary>
        /// Live instances keyed by resource path. The true argument lets one path hold several
        /// instances, and DestroyEffect removes an entry when its instance is released.
        /// </summary>
        private readonly MultiDictionary<string, UnityEngine.GameObject> _effects = new MultiDictionary<string, UnityEngine.GameObject>(true);

        /// <summary>
        /// Reuses an existing EffectRoot child if there is one, so building the manager again does
        /// not add a second root.
        /// </summary>
        public EffectManager(UnityEngine.Transform rootTransform)
        {
            RootTransform = rootTransform.Find(RootName);
            if (null == RootTransform)
            {
                RootTransform = new UnityEngine.GameObject(RootName).transform;
                RootTransform.parent = rootTransform;
            }
        }

        /// <summary>
        /// Returns every tracked instance to its pool without fading and resets the stats
        /// singleton. The values are copied with ToList because DestroyEffect removes entries from
        /// _effects while the loop runs; null entries are skipped, and the final Clear drops them.
        /// </summary>
        public void Clear()
        {
            Singleton<EffectStats>.Instance.Clear();
            foreach (var go in _effects.Values.ToList())
            {
                if (null == go)
                {
                    continue;
                }
                DestroyEffect(go, false, false);
            }
            _effects.Clear();
        }

        /// <summary>
        /// Waits until the pool manager has a pool for the path; CreateAsync calls this before it
        /// asks for the pool.
        /// </summary>
        public IEnumerator PreloadAsync(string resourcePath)
        {
            yield return ManagerMediator.PrefabPoolManager.PreloadAsync(resourcePath);
        }

        /// <summary>
        /// Spawns one instance asynchronously and passes it to action. It returns early without
        /// invoking action when effects are hidden, the path is empty, the root is missing or
        /// inactive, or no pool exists after preloading, so callers that wait on the callback must
        /// allow for that.
        /// </summary>
        public IEnumerator CreateAsync(string resourcePath, Action<UnityEngine.GameObject> action)
        {
            if (!IsShowEffect)
            {
                yield break;
            }

            if (string.IsNullOrEmpty(resourcePath))
            {
                Common.LogManager.LogError("无效的特效路径");
                yield break;
            }

            if (null == RootTransform
                || !RootTransform.gameObject.activeSelf)
            {
                yield break;
            }

            yield return PreloadAsync(resourcePath);

            var prefabPool = ManagerMediator.PrefabPoolManager.GetPrefabPool(resourcePath);
            if (null == prefabPool)
            {
                Common.LogManager.LogError("没有生成过特效池", resourcePath);
                yield break;
            }

            Singleton<EffectStats>.Instance.Stats(resourcePath);

            // The instance is deactivated before it is recorded and tagged, so it stays hidden
            // until Play. The tag lets GetEffectResourcePath find the path without scanning
            // _effects.
            yield return prefabPool.SpawnAsync(false, null, go =>
                {
                    if (null == go)
                    {
                        Common.LogManager.LogError("从池中生成特效失败", resourcePath);
                        return;
                    }
                    PlayOrStopParticleSystem(go, false);
                    _effects.Add(resourcePath, go);
                    GameObjectHelper.TouchComponent<PrefabHelper>(go).ResourcePath = resourcePath;
                    action(go);
                }
            );
        }

        public void Play(UnityEngine.GameObject effect)
        {
            if (null == effect)
            {
                return;
            }
            PlayOrStopParticleSystem(effect, true);
        }

        /// <summary>
        /// Effects that carry a LifeTimeHelper never fade here; they are despawned at once.
        /// </summary>
        public void HideEffect(UnityEngine.GameObject effect, bool isFadeOut)
        {
            if (effect.GetComponent<LifeTimeHelper>())
            {
                isFadeOut = false;
            }
            DestroyEffect(effect, false, isFadeOut);
        }

        public bool IsActive(UnityEngine.GameObject effect)
        {
            return null != effect && effect.activeSelf;
        }

        /// <summary>
        /// Resolves the pool path for the instance before handing it to the overload that does the
        /// release.
        /// </summary>
        private void DestroyEffect(UnityEngine.GameObject effectToDestroy, bool destroy, bool isFadeOut)
        {
            if (null == effectToDestroy)
            {
                return;
            }

            var resourcePath = GetEffectResourcePath(effectToDestroy);
            DestroyEffect(effectToDestroy, resourcePath, destroy, isFadeOut);
        }

        private void DestroyEffect(UnityEngine.GameObject effect, string resourcePath, bool destroy, bool isFadeOut)
        {
            if (null == effect)
            {
                return;
            }

            // Cancels queued tasks grouped under the instance's name before releasing it.
            ManagerMediator.TaskQueueManager.StopGroup(effect.name);
            // A fading release calls this method again from the FadeOut callback with isFadeOut
            // false, so removal and despawn happen only once the fade has ended.
            if (isFadeOut)
            {
                var tempEffect = effect;
                var tempResourcePath = resourcePath;
                var tempDestroy = destroy;
                FadeOut(effect, () => DestroyEffect(tempEffect, tempResourcePath, tempDestroy, false));
            }
            else
            {
                // Removes only this instance; other instances under the same path stay tracked.
                _effects.Remove(resourcePath, effect);
                if (destroy)
                {
                    GameObjectHelper.Destroy(effect);
                }
                else
                {
                    // Stopping and deactivating before Despawn means an instance is already hidden
                    // when the pool hands it out again.
                    PlayOrStopParticleSystem(effect, false);
                    var prefabPool = ManagerMediator.PrefabPoolManager.GetPrefabPool(resourcePath);
                    if (null == prefabPool)
                    {
                        Common.LogManager.LogError("没有生成过特效池", resourcePath);
                        return;
                    }

                    prefabPool.Despawn(effect);
                }
            }
        }

        /// <summary>
        /// Turns off looping on every particle system below the effect, waits for the longest main
        /// duration times bfb, then restores the loop flags and runs endAction. For example,
        /// durations of 1.5 s and 2 s with bfb 1 give a 2 s wait. A null or inactive effect returns
        /// without running endAction.
        /// </summary>
        private void FadeOut(UnityEngine.GameObject effect, Action endAction)
        {
            if (null == effect
                || !effect.activeSelf)
            {
                return;
            }

            var particleSystems = effect.GetComponentsInChildren<UnityEngine.ParticleSystem>();
            if (null == particleSystems)
            {
                endAction();
                return;
            }

            var maxDuractionTimeInSeconds = 0f;
            var isLoops = new bool[particleSystems.Length];

            for (var index = 0; index < particleSystems.Length; index++)
            {
                if (null == particleSystems[index])
                {
                    continue;
                }
                var main = particleSystems[index].main;
                isLoops[index] = main.loop;
                main.loop = false;
                maxDuractionTimeInSeconds = UnityEngine.Mathf.Max(maxDuractionTimeInSeconds, main.duration);
            }
            maxDuractionTimeInSeconds *= bfb;
            // A zero wait restores the flags and runs endAction at once.
            if (maxDuractionTimeInSeconds <= 0f)
            {
                ResetLoop(particleSystems, isLoops);
                endAction();
                return;
            }

            var group = GameObjectHelper.ToString(effect);
            // Stopping the group first makes a repeated fade on the same object replace the
            // earlier timer instead of both running.
            ManagerMediator.TaskQueueManager.StopGroup(group);
            ManagerMediator.TaskQueueManager.DelayAction(null, () =>
                {
                    ResetLoop(particleSystems, isLoops);
                    endAction();
                }, maxDuractionTimeInSeconds, group);
        }

        /// <summary>
        /// Restores the saved loop flags by index, so a pooled instance keeps its prefab setting
        /// the next time it is spawned.
        /// </summary>
        private void ResetLoop(UnityEngine.ParticleSystem[] particleSystems, bool[] isLoops)
        {
            for (var index = 0; index < particleSystems.Length; index++)
            {
                if (null == particleSystems[index])
                {
                    continue;
                }
                var main = particleSystems[index].main;
                main.loop = isLoops[index];
            }
        }

        /// <summary>
        /// Activates or deactivates the effect and plays or stops only the particle system on its
        /// root object. An attached LifeTimeHelper gets an empty EndAction and is enabled only
        /// while the effect plays.
        /// </summary>
        private void PlayOrStopParticleSystem(UnityEngine.GameObject effect, bool isPlay)
        {
            if (null == effect)
            {
                return;
            }
            var lifeTimeHelper = effect.GetComponent<LifeTimeHelper>();
            if (null != lifeTimeHelper)
            {
                lifeTimeHelper.EndAction = () => { };
                lifeTimeHelper.enabled = isPlay;
            }

            GameObjectHelper.SetActiveSilent(effect, isPlay);
            // Logs an error for an instance whose local scale is zero.
            if (effect.transform.localScale == UnityEngine.Vector3.zero)
            {
                LogManager.LogError(effect.name, " localScale = ", UnityEngine.Vector3.zero);
            }
            var particleSystem = effect.GetComponent<UnityEngine.ParticleSystem>();
            if (null == particleSystem)
            {
                return;
            }

            if (isPlay)
            {
                particleSystem.Play();
            }
            else
            {
                particleSystem.Stop();
            }
        }

        /// <summary>
        /// Prefers the path that CreateAsync stored on PrefabHelper. Otherwise it scans each path's
        /// list in _effects, and it returns an empty string when the instance is not tracked.
        /// </summary>
        private string GetEffectResourcePath(UnityEngine.GameObject effectToDestroy)
        {
            var prefabHelper = effectToDestroy.GetComponent<PrefabHelper>();
            if (prefabHelper)
            {
                return prefabHelper.ResourcePath;
            }
            foreach (var keyValuePair in _effects)
            {
                foreach (var value in keyValuePair.Value)
                {
                    if (value == effectToDestroy)
                    {
                        return keyValuePair.Key;
                    }
                }
            }
            return string.Empty;
        }
    }
}
