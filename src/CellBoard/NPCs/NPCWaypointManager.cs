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
            foreach (NPCWaypoint waypoint in Object.FindObjectsOfType<NPCWaypoint>())
            {
                if (waypoint.waypointType == waypointType)
                {
                    return waypoint;
                }
            }
            return null;
        }
    }
}
