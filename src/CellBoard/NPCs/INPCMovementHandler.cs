/*
 * Moves an NPC along a path of Vector3 points, with an optional completion callback that defaults
 * to null, pause, resume, stop and reset, and a WillArriveToDestination event.
 */
using System;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    public interface INPCMovementHandler
    {
        event Action WillArriveToDestination;

        void MoveAlongPath(Vector3[] path, Action onNavigationCompleteCallback = null);
        void StopMovement();
        void PauseMovement();
        void ResumeMovement();
        void Reset();
    }
}
