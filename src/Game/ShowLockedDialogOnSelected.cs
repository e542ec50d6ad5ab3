/*
 * On tap, presents the locked-shop dialog built from the sibling GrocerShopBehaviour, whose
 * properties expose the lock message and the level and expansion requirements.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Game
{
	[RequireComponent(typeof (GrocerShopBehaviour))]
	public class ShowLockedDialogOnSelected : MonoBehaviour
	{
		GrocerShopBehaviour _behaviour;
		void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			GrocerLockedViewController.Present(new GrocerLockedViewController(_behaviour), ViewPresentation.Immediate);
		}
	}
}
