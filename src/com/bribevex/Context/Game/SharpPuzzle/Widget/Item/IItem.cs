/*
 * Item contract whose Use returns a bool and whose Refresh takes a number.
 */
namespace com.bribevex.Context.Game.SharpPuzzle.Widget.Item
{
    public interface IItem
    {
        void Add();

        bool Use();

        void Effect();

        void Refresh(int num);

        void Select();
    }
}
