/*
 * Groups several NormalEffectComponent objects so that enabling this object plays all of them, one
 * frame later, and disabling it stops them. Preloading runs over the group one component at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class NormalEffectArrayComponent : MonoBehaviour
    {
        public NormalEffectComponent[] EffectObjects;

        /// <summary>
        /// Coroutines started by name can only be stopped by name. Stopping first keeps a quick
        /// disable/enable cycle from leaving two pending plays.
        /// </summary>
        private void OnEnable()
        {
            StopCoroutine("SyncOnEnable");
            StartCoroutine("SyncOnEnable");
        }

        /// <summary>
        /// Returns with no wait when the array is empty. Otherwise it yields one frame, so Play
        /// runs after this enable call has returned.
        /// </summary>
        IEnumerator SyncOnEnable()
        {
            if (EffectObjects == null || EffectObjects.Length == 0)
            {
                yield break;
            }
            yield return null;
            Play();
        }

        /// <summary>
        /// Also cancels a play still waiting for its frame, so a component that is enabled and then
        /// disabled within one frame never plays.
        /// </summary>
        private void OnDisable()
        {
            StopCoroutine("SyncOnEnable");
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                if (EffectObjects[i] == null)
                {
                    continue;
                }
                EffectObjects[i].StopAll();
            }
        }

        private void Play()
        {
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                if (EffectObjects[i] == null)
                {
                    continue;
                }
                EffectObjects[i].PlayAll();
            }
        }

        public IEnumerator PreloadAsync()
        {
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                if (EffectObjects[i] == null)
                {
                    continue;
                }
                yield return EffectObjects[i].PreloadAsync();
            }
        }

    }
}
