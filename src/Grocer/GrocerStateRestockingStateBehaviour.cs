/*
 * While restocking, asks the grocer to recheck its fully-stocked status at most once every five
 * seconds of game time.
 */
using UnityEngine;

namespace Belsavel.Grocer
{
    public class GrocerStateRestockingStateBehaviour : GrocerStateMachineBehaviour
    {
        private const float kSecondsBetweenCheckForStateUpdate = 5;
        private float lastTimeChecked;
        
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // lastTimeChecked starts at 0, so the first check waits until Time.time reaches 5.
            if (Time.time - lastTimeChecked < kSecondsBetweenCheckForStateUpdate)
                return;
            lastTimeChecked = Time.time;
            Grocer.UpdateGrocerFullyStocked();
        }

    }
}
