/*
 * On tap, calls TapToFinishBuilding on the sibling grocer shop, which records the tap and sets the
 * fully built trigger.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	public class FinishRepairingOnSelected : MonoBehaviour
	{
		GrocerShopBehaviour _behaviour;
		void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{	
			_behaviour.TapToFinishBuilding();		
		}
	}
}
