namespace Belsavel.OrderBoard
{
    /// <summary>
    /// Marks a receiver of the items the player makes for orders (the order board).
    /// </summary>
    public interface IOrderListener
    {
    }
}
