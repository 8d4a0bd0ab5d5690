/*
 * Clears the TrailRenderer's points whenever the object is disabled, so a reused object does not
 * draw an old trail from its previous position when enabled again. A missing TrailRenderer is
 * logged.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class TrailRendererHelper : MonoBehaviour
    {
        private void OnEnable()
        {
        }

        private void OnDisable()
        {
            InvokeAction();
        }

        private void InvokeAction()
        {
            TrailRenderer trailRenderer = GetComponent<TrailRenderer>();
            if (trailRenderer == null)
            {
                LogManager.LogError(new[] {"trailRenderer == null"});
                return;
            }

            trailRenderer.Clear();
        }
    }
}
