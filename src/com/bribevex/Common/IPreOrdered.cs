/*
 * Read-only current and previous values; covariant, so IPreOrdered<Derived> converts to
 * IPreOrdered<Base>.
 */
namespace com.bribevex.Common
{
    public interface IPreOrdered<out T>
    {
        T Current { get; }

        T Pre { get; }
    }
}
