/*
 * On entering its state, sets the animator's "ShouldDrink" bool from the customer's current food,
 * writing false when there is no food or the food is not a drink.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class CustomerEatOrDrinkStateMachineBehaviour : CustomerStateMachineBehaviour
	{

		const string kCustomerShouldDrinkBoolParameter = "ShouldDrink";

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Customer.ShouldDrink())
			{
				animator.SetBool(kCustomerShouldDrinkBoolParameter, true);
			}
			else
			{
				animator.SetBool(kCustomerShouldDrinkBoolParameter, false);
			}
		}
	}

}
