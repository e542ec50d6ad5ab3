/*
 * On entering its animator state, has the customer load and attach its current food item, with no
 * completion callback.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class NPCMakeFoodAppearInHand : CustomerStateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Customer.InstantiateFood();
		}
	}

}
