using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A step of a customer's visit, as the state names it (step): take food from a counter, walk
    /// to an open table, sit and eat there until done, then leave by the door. Each step ends with
    /// the kNextTrigger trigger, or kLeaveTrigger when the visit can't go on.
    /// </summary>
    public class CustomerVisitStateMachineBehaviour : CustomerStateMachineBehaviour
    {
        public enum Step
        {
            GrabFood,
            FindTable,
            Eat,
            Leave
        }

        private const string kNextTrigger = "Next";
        private const string kLeaveTrigger = "Leave";

        public Step step;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            switch (step)
            {
                case Step.GrabFood:
                    var counters = Singleton<CookingProductManager>.Instance.CountersWithFood();
                    animator.SetTrigger(counters.Count > 0 && Customer.GrabFoodFromCounter(counters[0]) ? kNextTrigger : kLeaveTrigger);
                    break;
                case Step.FindTable:
                    Customer.NavigateToOpenTable(waypoint => { }, () => animator.SetTrigger(kLeaveTrigger), () => animator.SetTrigger(kLeaveTrigger));
                    break;
                case Step.Eat:
                    var chair = (ChairNPCWaypoint)Customer.CurrentWaypoint;
                    Customer.PlaceFoodOnTable(chair.Table, chair.GetComponentInParent<ChairCellBehaviour>());
                    Customer.StartEating();
                    break;
                case Step.Leave:
                    Customer.RemoveFoodFromTable();
                    var callbacks = new NPCNavigationCallbacks();
                    callbacks.SetPathNotFoundCallback(Customer.DestroyNPC);
                    callbacks.SetArrivedToDestinationCallback(waypoint => Customer.DestroyNPC());
                    Customer.NavigateToFirstPathableWaypoint(NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.DoorExit), callbacks);
                    break;
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (step == Step.Eat && Customer.IsDoneEating())
            {
                animator.SetTrigger(kNextTrigger);
            }
        }
    }
}
