namespace Belsavel.Loot
{
    /// <summary>
    /// A change event whose loot depends on the item ids it carries.
    /// </summary>
    public interface IItemIdLootConditionChangeEvent
    {
        int ItemId { get; }

        int SecondaryItemId { get; }
    }
}
