using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// A place on the board that customers walk to, such as the door.
    /// </summary>
    public class NPCWaypoint : MonoBehaviour
    {
        public NPCWaypointType waypointType;

        /// <summary>
        /// A waypoint of the type on a child of parent, at localPosition.
        /// </summary>
        public static T Create<T>(Transform parent, NPCWaypointType type, Vector3 localPosition) where T : NPCWaypoint
        {
            var waypointObject = new GameObject(type + "Waypoint");
            waypointObject.transform.SetParent(parent, false);
            waypointObject.transform.localPosition = localPosition;
            T waypoint = waypointObject.AddComponent<T>();
            waypoint.waypointType = type;
            return waypoint;
        }

        /// <summary>
        /// An NPC may walk here now.
        /// </summary>
        public virtual bool IsOpenTo(NPC npc)
        {
            return true;
        }
    }
}
