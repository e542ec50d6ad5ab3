using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Base of the view delegates that drive a view's animator through the AnimatorStateMachineAdapter
	/// on the same object. The adapter is added when the view has none.
	/// </summary>
	public class AnimatorShowHideDelegate : MonoBehaviour
	{
		private AnimatorStateMachineAdapter _adapter;

		protected AnimatorStateMachineAdapter Adapter
		{
			get
			{
				if (_adapter == null)
				{
					_adapter = GetComponent<AnimatorStateMachineAdapter>() ?? gameObject.AddComponent<AnimatorStateMachineAdapter>();
				}
				return _adapter;
			}
		}
	}
}
