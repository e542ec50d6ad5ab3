/*
 * Animator state for an order set whose orders are complete: each update returns to Idle as soon
 * as IsComplete turns false, and a tap logs a tracking event and opens the timed order set view.
 */
using UnityEngine;
using System;

using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.JalneLio;

namespace Belsavel.Game.TimedOrderSet
{
    public class AppTimedOrderSetReadyToCollectStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
    	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    	{
    		base.OnStateUpdate(animator, stateInfo, layerIndex);

    		// Only the exit to Idle is decided here, checked on every update.
    		if(!TimedOrderSetBehaviour.IsComplete()){
    			animator.SetTrigger("Idle");
        	}
		}

        public override void HandleOrderBoardWasTapped()
        {
            // Tracking data is filled only when the category's track data exists; the view opens
            // either way.
            TimedOrderTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            if(trackData != null){
                trackData.ChannelName = "BoardTaps";
                trackData.ViewName = "TimedOrderCell";
                trackData.Action = "Click";
                trackData.Id = GameContextModel<AppConstantsMessage, AppConstants>.Instance.OrdersetItemId;
                trackData.Send();
            }

            TimedOrderSetViewController viewController = new TimedOrderSetViewController(TimedOrderSetBehaviour);
            TimedOrderSetViewController.Present(viewController, Belsavel.UI.ViewPresentation.Immediate);
        }
    }	
}
