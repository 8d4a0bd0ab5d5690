/*
 * Abstract base for logic objects whose GUID is fixed at construction. Tick and FixedTick are
 * empty hooks for subclasses, and Destroy only sets IsNeedDestroy rather than releasing anything
 * itself.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 带GUID的逻辑对象，由ObjectManager管理
    /// </summary>
    public abstract class GuidObject : IObject
    {
        public ulong Guid { get; private set; }

        public bool IsNeedDestroy { get; set; }

        protected GuidObject(ulong guid)
        {
            Guid = guid;
        }

        public virtual void Tick(float deltaTimeInSecond)
        {
        }

        public virtual void FixedTick(float deltaTimeInSecond)
        {
        }

        public virtual void Destroy()
        {
            IsNeedDestroy = true;
        }

        public override string ToString()
        {
            return GetType().Name + "[" + Guid + "]";
        }
    }
}
