/*
 * Keeps the view that holds this component in step with the HUD stack and the HUD animator. Stack
 * changes update parent data in a ViewReparentStackBehaviour at once, but RefreshInHierarchy is
 * put off. After a push it runs on the next animator state enter; after a pop or remove it runs on
 * the next state exit. Enter and exit callbacks for every HUDStack state name are registered in
 * Awake and removed in OnDestroy.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game 
{
    public class HUDHierarchyUtility : MonoBehaviour 
    {
        /// <summary>
        /// Awake dereferences this, so it must be assigned before the component wakes.
        /// </summary>
        public AnimatorStateMachineAdapter animatorAdapter;
    
        private ViewReparentStackBehaviour _viewReparentStackBehaviour;

        /// <summary>
        /// The two flags are set as opposites by OnStackChanged, and each is consumed by a single
        /// animator callback.
        /// </summary>
        private bool _shouldMoveToTop;
        private bool _shouldMoveBack;

        private void Awake()
        {
            HUDStack.Instance.OnStackChanged += OnStackChanged;

            // Get this up front so refreshes can be guaranteed
            _viewReparentStackBehaviour = gameObject.GetOrAddComponent<ViewReparentStackBehaviour>();

            // Animator state names must equal HUDStack.State names, since State.ToString returns
            // the name.
            foreach (HUDStack.State state in HUDStack.State.AllStates) 
            {
                animatorAdapter.AddAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateEnter, OnAnimationStateEntered);
                animatorAdapter.AddAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateExit, OnAnimationStateExited);
            }
        }

        private void OnDestroy()
        {
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.OnStackChanged -= OnStackChanged;
            }

            foreach (HUDStack.State state in HUDStack.State.AllStates) 
            {
                animatorAdapter.RemoveAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateEnter, OnAnimationStateEntered);
                animatorAdapter.RemoveAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateExit, OnAnimationStateExited);
            }
        }

        private void OnStackChanged(ListenerStackActionType action, int index)
        {
            switch (action)
            {
                // Pop and Remove are handled alike: the entry at the given index is dropped and
                // the refresh waits for a state exit.
                case ListenerStackActionType.Pop:
                    _shouldMoveBack = true;
                    _shouldMoveToTop = false;
                    _viewReparentStackBehaviour.RemoveParentData(index);
                break;

                case ListenerStackActionType.Remove:
                    _shouldMoveBack = true;
                    _shouldMoveToTop = false;
                    _viewReparentStackBehaviour.RemoveParentData(index);
                break;

                // Push adds parent data now; the refresh waits for the next state enter.
                case ListenerStackActionType.Push:
                    _shouldMoveToTop = true;
                    _shouldMoveBack = false;
                    _viewReparentStackBehaviour.PushParentData();
                break;
            }
        }

        private void OnAnimationStateEntered()
        {
            if (_shouldMoveToTop)
            {
                // Cleared before refreshing, so one push causes one refresh even though enter
                // fires for every state.
                _shouldMoveToTop = false;
                _viewReparentStackBehaviour.RefreshInHierarchy();
            }
        }

        private void OnAnimationStateExited()
        {
            if (_shouldMoveBack)
            {
                _shouldMoveBack = false;
                _viewReparentStackBehaviour.RefreshInHierarchy();
            }
        }
    }
}
