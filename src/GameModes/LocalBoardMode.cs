namespace Belsavel.GameModes
{
    /// <summary>The player's own board in play: taps act on the items, a hold lifts one into edit mode.</summary>
    public class LocalBoardMode : GameMode
    {
    }
}
