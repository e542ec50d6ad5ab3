/*
 * When the order board is tapped under construction, it sends a tracking event (only if tracking
 * data is there) and opens the repair view immediately.
 */
using Belsavel.UI;
using Belsavel.JalneLio;

namespace Belsavel.Game.TimedOrderSet
{
  public class AppTimedOrderSetIsUnderConstructionState : AppTimedOrderSetStateMachineBehaviour
  {
    public override void HandleOrderBoardWasTapped()
    {
      TimedOrderTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
      if (trackData != null)
      {
        trackData.ChannelName = "Unlock";
        trackData.ViewName = "UnlockDialog";
        trackData.Action = "View";
        trackData.Send();
      }

      TimedOrderSetRepairViewController vc = new TimedOrderSetRepairViewController( TimedOrderSetBehaviour );
      TimedOrderSetRepairViewController.Present( vc, ViewPresentation.Immediate );
    }
  }
}
