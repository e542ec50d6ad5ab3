/*
 * Exposes the base class's building as AppCellBuildingBehaviour; the cast throws
 * InvalidCastException if it holds another type.
 */
using UnityEngine;

using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public class AppCellBuildingStateMachineBehaviour : CellBuildingStateMachineBehaviour
	{
		public AppCellBuildingBehaviour AppBuildingBehaviour
		{
			get
			{
				return (AppCellBuildingBehaviour)BuildingBehaviour;
			}
		}	
	}	
}
