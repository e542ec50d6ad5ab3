using Belsavel.CellBoard.NPCs;

namespace Belsavel.Game
{
    /// <summary>
    /// A state of the customer's animator, acting on the customer that the animator moves.
    /// </summary>
    public class CustomerStateMachineBehaviour : NPCStateMachineBehaviour
    {
        public Customer Customer
        {
            get { return (Customer)NPC; }
        }
    }
}
