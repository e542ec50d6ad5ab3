/*
 * While the grocer is locked, selecting it shows the locked dialog, and each user level change
 * checks whether it has become unlocked and, if so, fires the IsUnderConstruction trigger.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
    public class GrocerIsLockedStateBehaviour : GrocerStateMachineBehaviour
    {
        private Animator _animator;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Stored because the level-change handler receives no animator.
            _animator = animator;
            animator.gameObject.GetOrAddComponent<ShowLockedDialogOnSelected>();
            UserLevelManager.OnUserLevelChanged += OnUserLevelChanged;
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.RemoveComponent<ShowLockedDialogOnSelected>();
            UserLevelManager.OnUserLevelChanged -= OnUserLevelChanged;
        }

        private void OnDestroy()
        {
            // Also unsubscribes here, so the static event does not keep a destroyed behaviour if
            // exit never ran.
            UserLevelManager.OnUserLevelChanged -= OnUserLevelChanged;
        }

        private void OnUserLevelChanged(int level)
        {
            if (Grocer.IsUnlocked)
            {
                _animator.SetTrigger("IsUnderConstruction");
            }
        }
    }
}
