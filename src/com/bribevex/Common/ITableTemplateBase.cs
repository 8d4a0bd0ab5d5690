/*
 * Table row template: an IData that maps its fields from a serializer.
 */
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public interface ITableTemplateBase : IData
    {
        int TemplateId { get; }

        int LineIndex { get; }

        void MapData(ITableSerializer s);
    }
}
