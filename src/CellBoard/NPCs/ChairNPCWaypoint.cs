namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// The seat of a chair cell; its table is the one beside the chair. It is open to an NPC while
    /// that table is free or held by that NPC.
    /// </summary>
    public class ChairNPCWaypoint : NPCWaypoint
    {
        public TableCellBehaviour Table
        {
            get
            {
                var chair = GetComponentInParent<ChairCellBehaviour>();
                return chair == null ? null : chair.Table;
            }
        }

        public override bool IsOpenTo(NPC npc)
        {
            TableCellBehaviour table = Table;
            return table != null && (table.NPCHoldingReservation == null || table.NPCHoldingReservation == npc);
        }
    }
}
