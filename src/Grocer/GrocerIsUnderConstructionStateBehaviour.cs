/*
 * While under construction, attaches the component that shows the repair dialog on selection and
 * removes it again on exit.
 */
using Belsavel.Game;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Grocer
{
    public class GrocerIsUnderConstructionStateBehaviour : GrocerStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetOrAddComponent<ShowRepairDialogOnSelected>();
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.RemoveComponent<ShowRepairDialogOnSelected>();
        }
    }
}
