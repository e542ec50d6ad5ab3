using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Walks the NPC to the first open waypoint of the type (waypointType); the arrival sets
    /// NPC.kArrivedTrigger, and kPathNotFoundTrigger is set when there is none.
    /// </summary>
    public class NPCNavigateStateMachineBehaviour : NPCStateMachineBehaviour
    {
        private const string kPathNotFoundTrigger = "PathNotFound";

        public NPCWaypointType waypointType;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var callbacks = new NPCNavigationCallbacks();
            callbacks.SetPathNotFoundCallback(() => animator.SetTrigger(kPathNotFoundTrigger));
            NPC.NavigateToFirstPathableWaypoint(NPCWaypointManager.GetWaypointsOfType(waypointType), callbacks);
        }
    }
}
