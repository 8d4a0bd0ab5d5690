/*
 * Read-only pair of an enum string and its comment text.
 */
namespace com.bribevex.Common
{
    public interface ITableTemplateEnum
    {
        string EnumString { get; }

        string Comment { get; }
    }
}
