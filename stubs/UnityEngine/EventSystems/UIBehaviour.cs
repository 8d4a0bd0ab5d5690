// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (headless engine for .NET; not Unity's code).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's, lacks IsDestroyed and canvas callbacks.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
