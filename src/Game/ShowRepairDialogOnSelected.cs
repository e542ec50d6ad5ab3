/*
 * On tap, presents the repair dialog for the sibling GrocerShopBehaviour, which exposes the parts,
 * costs, progress and repair actions backed by its repair model.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Game
{
	[RequireComponent(typeof (GrocerShopBehaviour))]
	public class ShowRepairDialogOnSelected : MonoBehaviour
	{
		GrocerShopBehaviour behaviour;
		void Awake()
		{
			behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			GrocerRepairViewController.Present(new GrocerRepairViewController(behaviour), ViewPresentation.Immediate);
		}
	}
}
