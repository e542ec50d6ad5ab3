/*
 * While the grocer waits for a click, a component that finishes repairing on selection is
 * attached. On exit a particle prefab is spawned under the grocer's pivot before that component is
 * removed.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Drops;
using Belsavel.Game;

namespace Belsavel.Grocer
{
    public class GrocerNeedsClickStateBehaviour : GrocerStateMachineBehaviour
    {
		private const string kParticleSystemPrefabPath = "BundledContent/Particles/particle_prefabs/ResourceCompleteParticles";

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetOrAddComponent<FinishRepairingOnSelected>();
	        base.OnStateEnter(animator, stateInfo, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var instance = Instantiate<GameObject>(Resources.Load(kParticleSystemPrefabPath) as GameObject);
			// Passing false keeps the prefab's local transform, so it sits relative to the pivot.
			instance.transform.SetParent(Grocer.GrocerPivot, false);

            animator.gameObject.RemoveComponent<FinishRepairingOnSelected>();
		}
    }
}
