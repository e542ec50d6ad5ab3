using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Finds the board's waypoints.
    /// </summary>
    public static class NPCWaypointManager
    {
        /// <summary>
        /// An active waypoint of that type, or null when the board has none.
        /// </summary>
        public static NPCWaypoint GetAnyWaypointOfType(NPCWaypointType waypointType)
        {
            NPCWaypoint[] waypoints = GetWaypointsOfType(waypointType);
            return waypoints.Length > 0 ? waypoints[0] : null;
        }

        /// <summary>
        /// The active waypoints of that type.
        /// </summary>
        public static NPCWaypoint[] GetWaypointsOfType(NPCWaypointType waypointType)
        {
            return System.Array.FindAll(Object.FindObjectsOfType<NPCWaypoint>(), waypoint => waypoint.waypointType == waypointType);
        }
    }
}
