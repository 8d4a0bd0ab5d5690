/*
 * Starts a timer each time the object is enabled. When the timer expires it calls EndAction, or
 * destroys the object immediately if none is set.
 */
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.SDK
{
    public class LifeTimeHelper : MonoBehaviour
    {
        public float LifeTimeInSeconds = 2.0f;

        /// <summary>
        /// 来自外部赋值
        /// </summary>
        public UnityAction EndAction { get; set; }

        void OnEnable()
        {
            // Cancelling first stops a timer left from an earlier enable, so each enable restarts
            // the full lifetime. A negative lifetime sets no timer.
            CancelInvoke();
            if (LifeTimeInSeconds >= 0)
            {
                // Invoke finds the method by this string, so renaming InvoeEndAction breaks the
                // timer.
                Invoke("InvoeEndAction", LifeTimeInSeconds);
            }
        }

        void OnDisable()
        {
            CancelInvoke();
        }

        /// <summary>
        /// EndAction also runs when the object is destroyed by other means.
        /// </summary>
        void OnDestroy()
        {
            if (null == EndAction)
            {
                return;
            }

            EndAction();
        }

        public void InvoeEndAction()
        {
            if (null == EndAction)
            {
                GameObject.DestroyImmediate(gameObject);
            }
            else
            {
                EndAction();
            }
        }
    }
}
