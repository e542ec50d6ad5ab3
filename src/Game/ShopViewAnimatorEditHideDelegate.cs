/*
 * Switches the shop view's animator in and out of its edit state through a bool parameter,
 * changing it only when the current state differs.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class ShopViewAnimatorEditHideDelegate : AnimatorShowHideDelegate
	{
		public string EditStateName = "Edit";
		public string EditParameter = "EditMode";

		public void BeginViewEdit()
		{
			// Sets the parameter only when not already in the edit state, so repeated calls are
			// ignored.
			if (!Adapter.IsInState(EditStateName))
			{
				Adapter.SetBool(EditParameter, true);
			}
		}
		
		public void BeginViewIdle()
		{
			if (Adapter.IsInState(EditStateName))
			{
				Adapter.SetBool(EditParameter, false);
			}
		}

		public bool IsInEditState()
		{
			return Adapter.IsInState(EditStateName);
		}
	}
}
