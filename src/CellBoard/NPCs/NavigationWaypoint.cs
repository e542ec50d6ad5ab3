/*
 * Declares two enums: the kinds of NPC waypoint, starting at None with value 0, and the modes for
 * handling an interrupted navigation.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.CellBoard.NPCs
{
    public enum NPCWaypointType
    {
        None,
        Chair,
        Counter,
        DoorEntry,
        DoorExit,
        Host,
        BakerCounter,
        Appliance,
        Road,
        Pantry,
    };

    public enum NavigationInterruptMode
    {
        Pause,
        Resume,
        Restart,
        Stop,
    };
}
