namespace DroppingItems.Interfaces
{
    /// <summary>
    /// Something an IItemSpawner drops. The spawner only hands it over, so it asks for no members.
    /// </summary>
    public interface IItem
    {
    }
}
