/*
 * Holds one transform reference, assigned in the inspector through a public field.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class CustomerFoodAnchor : MonoBehaviour 
	{
		public Transform foodAnchorTransform;
	}
}
