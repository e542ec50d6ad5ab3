/*
 * Animator state shown while the order set is on cooldown: each update checks the cooldown and
 * fires the Idle trigger once it has ended, and a tap logs a tracking event and opens the timed
 * order set view.
 */
using UnityEngine;
using System;

using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.UI.Views;
using Belsavel.JalneLio;

namespace Belsavel.Game.TimedOrderSet
{
    public class AppTimedOrderSetOnCooldownStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        	base.OnStateUpdate(animator, stateInfo, layerIndex);

        	// Checked every frame, so the trigger is set on the first update after the cooldown
        	// ends.
        	if(!TimedOrderSetBehaviour.IsOnCooldown()){
        		animator.SetTrigger("Idle");
        	}
        }

        public override void HandleOrderBoardWasTapped()
        {
            // Tracking is skipped when no track data exists for the category, but the view still
            // opens.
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
