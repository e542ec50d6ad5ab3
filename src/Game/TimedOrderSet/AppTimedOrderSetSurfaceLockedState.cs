/*
 * Animator state for an order set on a locked surface: a tap opens the locked view for this order
 * set in place of the order view.
 */
using UnityEngine;

using Belsavel.Core.GameContext;
using Belsavel.UI;

namespace Belsavel.Game.TimedOrderSet
{
    public class AppTimedOrderSetSurfaceLockedState : AppTimedOrderSetStateMachineBehaviour
    {
        public override void HandleOrderBoardWasTapped()
        {
			TimedOrderSetLockedViewController viewController = new TimedOrderSetLockedViewController(TimedOrderSetBehaviour);
			TimedOrderSetLockedViewController.Present(viewController, ViewPresentation.Immediate);
        }
    }	
}
