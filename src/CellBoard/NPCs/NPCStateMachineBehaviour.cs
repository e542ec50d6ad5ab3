using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// A state of an NPC's animator, acting on the NPC the animator moves (set as the NPC sets up
    /// its state machine).
    /// </summary>
    public class NPCStateMachineBehaviour : StateMachineBehaviour
    {
        public NPC NPC { get; set; }
    }
}
