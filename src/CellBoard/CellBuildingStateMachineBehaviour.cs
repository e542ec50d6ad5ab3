using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A state of a building's animator. The building's behaviour hands itself to the states of its
    /// animator (BuildingBehaviour) before the animator enters any of them.
    /// </summary>
    public class CellBuildingStateMachineBehaviour : StateMachineBehaviour
    {
        public MonoBehaviour BuildingBehaviour { get; set; }
    }
}
