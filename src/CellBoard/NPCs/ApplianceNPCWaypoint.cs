namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// The spot in front of an appliance where the chef works.
    /// </summary>
    public class ApplianceNPCWaypoint : NPCWaypoint
    {
        public CookingCellBehaviour Appliance
        {
            get { return GetComponentInParent<CookingCellBehaviour>(); }
        }
    }
}
