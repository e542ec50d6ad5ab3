namespace Belsavel.InputHandling
{
    /// <summary>What a tap on a call-to-action bubble does.</summary>
    public interface ICTATap
    {
        void OnCTATap();
    }
}
