using System;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// What a navigation reports: the waypoint chosen with its path, that no waypoint could be
    /// reached, and the arrival. A callback not set does nothing.
    /// </summary>
    public class NPCNavigationCallbacks
    {
        private Action<NPCWaypoint, Vector3[]> _pathFound = delegate { };
        private Action _pathNotFound = delegate { };
        private Action<NPCWaypoint> _arrivedToDestination = delegate { };

        public void SetPathFoundCallback(Action<NPCWaypoint, Vector3[]> callback)
        {
            _pathFound = callback;
        }

        public void SetPathNotFoundCallback(Action callback)
        {
            _pathNotFound = callback;
        }

        public void SetArrivedToDestinationCallback(Action<NPCWaypoint> callback)
        {
            _arrivedToDestination = callback;
        }

        public void PathFound(NPCWaypoint waypoint, Vector3[] path)
        {
            _pathFound(waypoint, path);
        }

        public void PathNotFound()
        {
            _pathNotFound();
        }

        public void ArrivedToDestination(NPCWaypoint waypoint)
        {
            _arrivedToDestination(waypoint);
        }
    }
}
