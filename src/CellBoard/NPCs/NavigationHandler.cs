using System;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Leads an NPC to its target waypoint along a straight path, and leads it there again
    /// (RestartNavigation) when navigation resumes after a pause, as the board may have changed.
    /// A target destroyed on the way is reported as not found when the path ends.
    /// </summary>
    public class NavigationHandler
    {
        protected NPC _npc;
        protected NPCWaypoint _targetWaypoint;
        protected INPCMovementHandler _movementHandler;
        protected NPCNavigationCallbacks _navigationCallbacks;
        private Action _arrived;

        public NavigationHandler(NPC npc)
        {
            _npc = npc;
            _movementHandler = npc.GetComponent<INPCMovementHandler>();
            NPCEventManager.NPCNavigationPaused += _movementHandler.PauseMovement;
            NPCEventManager.NPCNavigationResumed += HandleNavigationResumed;
        }

        public bool IsNavigating
        {
            get { return _targetWaypoint != null; }
        }

        public void Navigate(NPCWaypoint target, NPCNavigationCallbacks callbacks, Action arrived)
        {
            _targetWaypoint = target;
            _navigationCallbacks = callbacks;
            _arrived = arrived;
            MoveToTarget();
        }

        public void Dispose()
        {
            NPCEventManager.NPCNavigationPaused -= _movementHandler.PauseMovement;
            NPCEventManager.NPCNavigationResumed -= HandleNavigationResumed;
        }

        /// <summary>
        /// Walks again from where the NPC stands to the target; nothing when there is none.
        /// </summary>
        public virtual void RestartNavigation()
        {
            if (_targetWaypoint != null)
            {
                MoveToTarget();
            }
        }

        private void MoveToTarget()
        {
            var path = new[] { _npc.transform.position, _targetWaypoint.transform.position };
            _navigationCallbacks.PathFound(_targetWaypoint, path);
            _movementHandler.MoveAlongPath(path, () =>
            {
                if (_targetWaypoint == null)
                {
                    _navigationCallbacks.PathNotFound();
                    return;
                }
                _targetWaypoint = null;
                _arrived();
            });
        }

        private void HandleNavigationResumed()
        {
            if (_npc == null)
            {
                Dispose();
                return;
            }
            _movementHandler.ResumeMovement();
            RestartNavigation();
        }
    }
}
