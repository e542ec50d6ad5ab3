namespace Belsavel.Tutorials
{
    /// <summary>
    /// The dialog a tutorial step opens: whether it has shown, and been closed.
    /// </summary>
    public interface ITutorialActionDialogDataSource
    {
        bool IsViewShown { get; }

        bool IsViewDismissed { get; }
    }
}
