/*
 * Turns the state of the Animator's layer 0 into enter and exit callbacks keyed by state name.
 * Callers register a name, an event mask and an action. LateUpdate compares the current state's
 * full path hash with the stored one and, when it changes, raises exit for the old state and then
 * enter for the new one. The Animator is looked up lazily, and each wrapper does nothing without
 * one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Calls back by state name when the Animator on this object enters or leaves a state. It looks
    /// at the current state once a frame, after the Animator has run, so a state entered and left
    /// within one frame is not seen.
    /// </summary>
    public class AnimatorStateMachineAdapter : MonoBehaviour
    {
        /// <summary>
        /// One registration; the same action under several states or masks is kept as separate
        /// entries.
        /// </summary>
        private class StateCallback
        {
            public string state;
            public AnimatorStateEventBitmask events;
            public Action callback;
        }

        private readonly List<StateCallback> _callbacks = new List<StateCallback>();
        private Animator _animator;
        private AnimatorStateInfo _stateInfo;
        /// <summary>
        /// This is false until the first state is seen, so that first frame raises only StateEnter,
        /// with no exit for an earlier state.
        /// </summary>
        private bool _hasState;

        private Animator Animator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = GetComponent<Animator>();
                }
                return _animator;
            }
        }

        public void AddAnimatorStateCallback(string state, AnimatorStateEventBitmask events, Action callback)
        {
            _callbacks.Add(new StateCallback { state = state, events = events, callback = callback });
        }

        public void RemoveAnimatorStateCallback(string state, AnimatorStateEventBitmask events, Action callback)
        {
            // Only entries matching all three values are removed, so an entry registered with
            // StateEnter | StateExit is not removed by a call for StateEnter alone.
            _callbacks.RemoveAll(c => c.state == state && c.events == events && c.callback == callback);
        }

        public bool IsInState(string state)
        {
            return Animator != null && Animator.GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        public bool IsInTransition()
        {
            return Animator != null && Animator.IsInTransition(0);
        }

        public void SetTrigger(string trigger)
        {
            if (Animator != null)
            {
                Animator.SetTrigger(trigger);
            }
        }

        public void SetBool(string parameter, bool value)
        {
            if (Animator != null)
            {
                Animator.SetBool(parameter, value);
            }
        }

        private void LateUpdate()
        {
            if (Animator == null || !Animator.isInitialized)
            {
                return;
            }

            AnimatorStateInfo stateInfo = Animator.GetCurrentAnimatorStateInfo(0);
            if (_hasState && stateInfo.fullPathHash == _stateInfo.fullPathHash)
            {
                return;
            }

            AnimatorStateInfo previous = _stateInfo;
            bool hadState = _hasState;
            _stateInfo = stateInfo;
            _hasState = true;

            // Exit comes before enter: going from Idle to Run calls Idle's StateExit callbacks
            // first, then Run's StateEnter ones.
            if (hadState)
            {
                Raise(previous, AnimatorStateEventBitmask.StateExit);
            }
            Raise(stateInfo, AnimatorStateEventBitmask.StateEnter);
        }

        /// <summary>
        /// Callbacks may add or remove callbacks while being called.
        /// </summary>
        private void Raise(AnimatorStateInfo stateInfo, AnimatorStateEventBitmask stateEvent)
        {
            // Iterating a snapshot means a callback added during this pass waits for the next
            // change, while one removed during it may still be called once.
            foreach (StateCallback entry in _callbacks.ToArray())
            {
                // An entry with StateEnter | StateExit (3) matches both passes; StateExit (2)
                // ANDed with StateEnter (1) gives 0, so that entry is skipped on enter.
                if ((entry.events & stateEvent) != 0 && stateInfo.IsName(entry.state))
                {
                    entry.callback();
                }
            }
        }
    }
}
