namespace Belsavel.Crafting
{
    /// <summary>
    /// The bool result reports whether the collect went through.
    /// </summary>
    public interface ICollectCraftModel
    {
        /// <summary>
        /// Change the slot state to "IdleState" and also create some pickable items on the map.
        /// </summary>
        bool CollectCraft();
    }
}
