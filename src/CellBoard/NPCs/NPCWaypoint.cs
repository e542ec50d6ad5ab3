using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// A place on the board that customers walk to, such as the door.
    /// </summary>
    public class NPCWaypoint : MonoBehaviour
    {
        public NPCWaypointType waypointType;
    }
}
