namespace Belsavel.UI
{
    /// <summary>
    /// A dialog that is kept after it is dismissed and handed out again, as a ReusableView is.
    /// </summary>
    public class ReusableDialog : ReusableView
    {
    }
}
