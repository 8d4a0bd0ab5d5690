/*
 * Table element that maps or skips its fields through an ITableSerializer.
 */
namespace com.bribevex.Common
{
    public interface ITableDataArrayElement
    {
        void MapData(ITableSerializer s, int lineIndex);

        void SkipField(ITableSerializer s, int lineIndex);

        bool Valid { get; }
    }
}
