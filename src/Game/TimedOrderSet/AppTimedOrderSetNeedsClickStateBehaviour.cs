/*
 * Animator state for an order set waiting for a tap to finish building: a tap calls
 * TapToFinishBuilding, and leaving the state spawns a particle effect.
 */
using UnityEngine;

using Belsavel.Game;

namespace Belsavel.Game.TimedOrderSet
{
    public class AppTimedOrderSetNeedsClickStateBehaviour : AppTimedOrderSetStateMachineBehaviour
    {
    	private const string kParticleSystemPrefabPath = "BundledContent/Particles/particle_prefabs/ResourceCompleteParticles";

    	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    	{
    		base.OnStateExit(animator, stateInfo, layerIndex);
    		// Only the instance owning the repair model spawns the effect, parented to the cell
    		// pivot with local placement.
    		if(TimedOrderSetBehaviour.IsOwnerOfRepairModel){
    			GameObject particleObject = (GameObject)Instantiate(Resources.Load(kParticleSystemPrefabPath));
                particleObject.transform.SetParent(TimedOrderSetBehaviour.CellPivot, false);
    		}
		}


        public override void HandleOrderBoardWasTapped()
        {
        	TimedOrderSetBehaviour.TapToFinishBuilding();
        }
    }	
}
