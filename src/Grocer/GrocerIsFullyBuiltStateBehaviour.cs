/*
 * On entering the fully built sub-machine, adds the popup-on-select component, notifies the shop
 * behaviour and calls OnStateEnter with a default state info so StateEntered fires. Exit removes
 * the component.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
    public class GrocerIsFullyBuiltStateBehaviour : GrocerStateMachineBehaviour
    {
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            animator.gameObject.GetOrAddComponent<ShowGrocerPopupOnSelected>();
            animator.GetComponent <GrocerShopBehaviour>().OnIsFullyBuilt();
            OnStateEnter(animator, new AnimatorStateInfo(), 0);
        }

        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
            animator.gameObject.RemoveComponent<ShowGrocerPopupOnSelected>();
        }
    }
}
