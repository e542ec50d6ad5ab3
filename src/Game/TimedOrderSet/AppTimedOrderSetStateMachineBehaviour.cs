/*
 * Base animator state behaviour for the timed order set. On entering a state it subscribes to the
 * order set's tap event, raises StateEntered with the concrete state type and, when ctaStateName
 * is set, shows a tappable call to action on a child named CTA; on exit it unsubscribes and hides
 * that call to action. Subclasses override HandleOrderBoardWasTapped, which both a board tap and a
 * call to action tap reach. TimedOrderSetBehaviour must be assigned before the animator enters any
 * state.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.JalneLio;
using System;

namespace Belsavel.Game.TimedOrderSet
{
    public class AppTimedOrderSetStateMachineBehaviour : StateMachineBehaviour, ICTATap
    {
        /// <summary>
        /// Empty means no call to action is shown for this state.
        /// </summary>
        public string ctaStateName = "";
        public Vector3 ctaOffset;

        private CTATappableBehaviour _cta;

        public AppTimedOrderSetBehaviour TimedOrderSetBehaviour { get; set; }
        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check.
        /// </summary>
        public event Action<Type> StateEntered = delegate {};

        void OnDestroy()
        {
            TimedOrderSetBehaviour.TimedOrderSetWasTapped -= HandleOrderBoardWasTapped;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            TimedOrderSetBehaviour.TimedOrderSetWasTapped += HandleOrderBoardWasTapped;
            StateEntered(GetType());

 			if(!string.IsNullOrEmpty(ctaStateName))
 			{
                Transform ctaTransform = TimedOrderSetBehaviour.transform.FindRecursively("CTA");
                // The offset is applied only when the CTA child is created here; an existing child
                // keeps its position.
                if (ctaTransform == null)
                {
                    ctaTransform = TimedOrderSetBehaviour.transform.AddChild("CTA").transform;
                    _cta = ctaTransform.gameObject.GetOrAddComponent<CTATappableBehaviour>();
                    _cta.ShowTappableCTAForState(ctaStateName, this);
                    _cta.transform.localPosition = ctaOffset;
                }
                else
                {
                    _cta = ctaTransform.gameObject.GetOrAddComponent<CTATappableBehaviour>();
                    _cta.ShowTappableCTAForState(ctaStateName, this);
                }
			}
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            TimedOrderSetBehaviour.TimedOrderSetWasTapped -= HandleOrderBoardWasTapped;

            if(_cta != null)
            {
                _cta.HideCTA();
                _cta = null;
            }
        }

        public void OnCTATap()
        {
            // Stays 0 when no WallDecoBlock is found in the parents, and that 0 is sent as the
            // tracked id.
            int itemId = 0;
            WallDecoBlock wallDecoBlock = TimedOrderSetBehaviour.gameObject.GetComponentInParent<WallDecoBlock>();
            if (wallDecoBlock != null)
                itemId = wallDecoBlock.ItemId;

            TimedOrderTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            if (trackData != null)
            {
                trackData.ChannelName = "BoardTaps";
                trackData.ViewName = "TimedOrderWallDecoCTA";
                trackData.Action = "Click";
                trackData.Id = itemId;
                trackData.Send();
            }

            HandleOrderBoardWasTapped();
            SelectionManager.Instance.SelectObject(TimedOrderSetBehaviour.gameObject);
        }

        public virtual void HandleOrderBoardWasTapped()
        {

        }
    }	
}
