/*
 * When the locked order board is tapped, it opens the locked view immediately.
 */
using Belsavel.UI;

namespace Belsavel.Game.TimedOrderSet
{
  public class AppTimedOrderSetLockedState : AppTimedOrderSetStateMachineBehaviour
  {
    public override void HandleOrderBoardWasTapped()
    {
      TimedOrderSetLockedViewController vc = new TimedOrderSetLockedViewController( TimedOrderSetBehaviour );
      TimedOrderSetLockedViewController.Present( vc, ViewPresentation.Immediate );
    }
  }
}
