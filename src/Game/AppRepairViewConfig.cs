/*
 * Carries the values AppRepairView.Configure copies into the repair dialog, plus the delegate its
 * buttons call.
 */
namespace Belsavel.Game
{
    public class AppRepairViewConfig
    {
        public IAppRepairViewDelegate appRepairViewDelegate;
        public bool isPartsNeeded;
        public bool isOnlyCurrencyNeeded;
        public int buyAllCost;
        public string headerName;
        public string unlockDescription;
    }
}
