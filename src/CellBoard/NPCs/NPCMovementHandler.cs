/*
 * Walks the object along a path of points, a set distance per second, carrying leftover distance
 * past each point it reaches within a frame. At the last point it clears the path, raises
 * WillArriveToDestination, then calls the completion callback. A pause keeps the path and its
 * index, so resuming carries on.
 */
using System;
using Belsavel.Core;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Moves an NPC along its path each frame at the avatar's walking speed (AvatarStepSize x
    /// AvatarStepFrequency), then calls back.
    /// </summary>
    public class NPCMovementHandler : MonoBehaviour, INPCMovementHandler
    {
        public event Action WillArriveToDestination = delegate { };

        private Vector3[] _path;
        private int _nextPoint;
        private Action _onComplete;
        private bool _paused;

        public void MoveAlongPath(Vector3[] path, Action onNavigationCompleteCallback = null)
        {
            _path = path;
            _nextPoint = 0;
            // A null callback becomes an empty one, so completion needs no null check.
            _onComplete = onNavigationCompleteCallback ?? delegate { };
        }

        public void StopMovement()
        {
            // Drops the path without calling the completion callback.
            _path = null;
        }

        public void PauseMovement()
        {
            _paused = true;
        }

        public void ResumeMovement()
        {
            _paused = false;
        }

        public void Reset()
        {
            StopMovement();
            _paused = false;
        }

        private void Update()
        {
            if (_path == null || _paused)
            {
                return;
            }
            AppConstants constants = GameContextModel<AppConstantsMessage, AppConstants>.Instance;
            float step = constants.AvatarStepSize * constants.AvatarStepFrequency * Time.deltaTime;
            // With a step of 0.3 and 0.2 left to the next point, the object reaches that point and
            // moves 0.1 toward the one after.
            while (_path != null && _nextPoint < _path.Length && step > 0f)
            {
                Vector3 target = _path[_nextPoint];
                float distance = Vector3.Distance(transform.position, target);
                transform.position = Vector3.MoveTowards(transform.position, target, step);
                // A negative step means the point was not reached, which ends the loop until the
                // next frame.
                step -= distance;
                if (step >= 0f)
                {
                    _nextPoint++;
                }
            }
            if (_path != null && _nextPoint >= _path.Length)
            {
                // Cleared before the callbacks so that either of them may start a new path.
                _path = null;
                WillArriveToDestination();
                _onComplete();
            }
        }
    }
}
