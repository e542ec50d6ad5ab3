namespace Belsavel.Items
{
    public static class CellBoardItemMessageExtensions
    {
        /// <summary>
        /// The item's release end time has passed; callers that hold the message call it directly.
        /// </summary>
        public static bool IsExpired(this CellBoardItemMessage item)
        {
            return item.IsExpired();
        }
    }
}
