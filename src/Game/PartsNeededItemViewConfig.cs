/*
 * Values for one parts-needed cell: lock state and minimum level, image, amounts needed and owned,
 * and display flags.
 */
namespace Belsavel.Game
{
    public class PartsNeededItemViewConfig
    {
        public bool isLocked;
        public int minLevel;
        public string imageName;
        public int amountNeeded;
        public int amountOwned;
        public bool needsParts;
        public bool showAmountOwned;
    }
}
