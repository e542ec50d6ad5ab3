namespace Belsavel.InputHandling
{
    /// <summary>Hears every selection and deselection of the SelectionManager while IsActive.</summary>
    public interface ISelectionSubscriber
    {
        void OnManagedSelection();
        void OnManagedDeselection();
        bool IsActive();
    }
}
