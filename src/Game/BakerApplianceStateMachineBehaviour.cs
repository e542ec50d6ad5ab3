using Belsavel.CellBoard.NPCs;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The chef works at the appliance it arrived at: the animator's kAnimationParameter takes the
    /// animation for the appliance's state, and moving the appliance stops it (the chef listens to
    /// it while in this state).
    /// </summary>
    public class BakerApplianceStateMachineBehaviour : NPCStateMachineBehaviour
    {
        private const string kAnimationParameter = "ApplianceAnimation";

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var baker = (Baker)NPC;
            animator.SetInteger(kAnimationParameter, baker.ChooseApplianceInteractionAnimation());
            baker.StartListeningForApplianceOrCounterEvents();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            ((Baker)NPC).StopListeningForApplianceOrCounterEvents();
        }
    }
}
