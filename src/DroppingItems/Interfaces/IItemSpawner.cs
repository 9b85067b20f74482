/*
 * Contract with one method that receives an item to drop.
 */
namespace DroppingItems.Interfaces
{
    public interface IItemSpawner
    {
        void DropItem(IItem item);
    }
}
