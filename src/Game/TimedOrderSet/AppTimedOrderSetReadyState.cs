/*
 * Animator state for an order set that is ready to take orders. Each update moves the animator to
 * OnCooldown or ReadyToCollect, with cooldown checked first. A tap may first play the timed order
 * tutorial; the order view then opens either at once or when the tutorial view hides.
 */
using UnityEngine;
using System;

using Belsavel.Core;
using Belsavel.Core.GameContext;

using Belsavel.Tutorials;

using Belsavel.JalneLio;

namespace Belsavel.Game.TimedOrderSet
{
    public class AppTimedOrderSetReadyState : AppTimedOrderSetStateMachineBehaviour
    {
    	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    	{
    		base.OnStateUpdate(animator, stateInfo, layerIndex);

    		if(TimedOrderSetBehaviour.IsOnCooldown()){
    			animator.SetTrigger("OnCooldown");
        	}else if(TimedOrderSetBehaviour.IsComplete()){
    			animator.SetTrigger("ReadyToCollect");
        	}
		}

        public override void HandleOrderBoardWasTapped()
        {
            // The handler is subscribed before PlayTutorial so it is in place when the tutorial
            // view hides; when no tutorial plays it is removed again and the view opens at once.
            TimedOrderSetTutorialView.OnViewHide += HandleOnViewHide;
            if(TutorialManager.Instance.PlayTutorial(GameContextModel<AppConstantsMessage, AppConstants>.Instance.TimedOrderTutorialId))
                return;
            else
            {
                TimedOrderSetTutorialView.OnViewHide -= HandleOnViewHide;

                OpenTimedOrderUI();
            }
        }

        private void HandleOnViewHide()
        {
            // Opens the order view only on the instance that owns the repair model, then
            // unsubscribes so the handler runs once per tap.
            if (TimedOrderSetBehaviour.IsOwnerOfRepairModel)
                OpenTimedOrderUI();

            TimedOrderSetTutorialView.OnViewHide -= HandleOnViewHide;
        }

        private void OpenTimedOrderUI()
        {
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
