using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// A character that walks the board: its animator's state behaviours drive it, and it walks
    /// straight to a waypoint (NavigateToFirstPathableWaypoint), the animator hearing the
    /// arrival by the kArrivedTrigger trigger. A cell that comes to stand on it while it waits is
    /// handed to HandleCellPlacedOnTopOfNPC.
    /// </summary>
    public class NPC : MonoBehaviour
    {
        public const string kArrivedTrigger = "ArrivedToDestination";

        protected Animator _animator;
        private NavigationHandler _navigationHandler;
        private bool _destroyed;

        /// <summary>
        /// The waypoint the NPC last arrived at; null while on the way.
        /// </summary>
        public NPCWaypoint CurrentWaypoint { get; private set; }

        private void Awake()
        {
            _animator = gameObject.GetOrAddComponent<Animator>();
            gameObject.GetOrAddComponent<NPCMovementHandler>();
            _navigationHandler = LoadNavigationHandler();
            HandleAwake();
            SetupStateMachine();
        }

        private void Update()
        {
            if (CurrentWaypoint == null && !_navigationHandler.IsNavigating)
            {
                Cell cell = Cell.GetCellAtPosition(transform.position);
                if (cell != null)
                {
                    HandleCellPlacedOnTopOfNPC(cell);
                }
            }
        }

        protected virtual void HandleAwake()
        {
        }

        protected virtual void HandleNPCDestroy()
        {
            _navigationHandler.Dispose();
        }

        protected virtual NavigationHandler LoadNavigationHandler()
        {
            return new NavigationHandler(this);
        }

        protected virtual void HandleCellPlacedOnTopOfNPC(Cell cell)
        {
        }

        /// <summary>
        /// Starts the animator's state machine again from its default state, its states acting on
        /// this NPC.
        /// </summary>
        protected void SetupStateMachine()
        {
            _animator.Rebind();
            foreach (NPCStateMachineBehaviour state in _animator.GetBehaviours<NPCStateMachineBehaviour>())
            {
                state.NPC = this;
            }
        }

        public void DestroyNPC()
        {
            if (_destroyed)
            {
                return;
            }
            _destroyed = true;
            HandleNPCDestroy();
            Destroy(gameObject);
        }

        /// <summary>
        /// Walks to the first waypoint that is open to this NPC, in a straight line. The callbacks
        /// hear the path, or that none was found, and the arrival.
        /// </summary>
        public void NavigateToFirstPathableWaypoint(NPCWaypoint[] waypoints, NPCNavigationCallbacks callbacks)
        {
            CurrentWaypoint = null;
            NPCWaypoint target = Array.Find(waypoints, waypoint => waypoint != null && waypoint.IsOpenTo(this));
            if (target == null)
            {
                callbacks.PathNotFound();
                return;
            }
            _navigationHandler.Navigate(target, callbacks, () =>
            {
                CurrentWaypoint = target;
                callbacks.ArrivedToDestination(target);
                _animator.SetTrigger(kArrivedTrigger);
            });
        }
    }
}
