// Stand-in for InjectFix's IFix.Core.IDTagAttribute and the generated IFix.WrappersManagerImpl (own code; not Tencent's).
// No patch is ever loaded: the hot-fix virtual machine is not rebuilt, so every method runs its own compiled body.
using System;

namespace IFix.Core
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public class IDTagAttribute : Attribute
    {
        public IDTagAttribute(int id)
        {
            ID = id;
        }

        public int ID { get; }
    }
}

namespace IFix
{
    public static class WrappersManagerImpl
    {
        public static bool IsPatched(int id) => false;

        // Callers ask only after IsPatched(id); with no patch loaded there is no wrapper to hand out.
        public static dynamic GetPatch(int id)
        {
            throw new InvalidOperationException("No IFix patch is loaded (method id " + id + ").");
        }
    }
}
