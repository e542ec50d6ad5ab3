namespace Belsavel.UI
{
    /// <summary>
    /// A small view over the others, such as a tool tip. It is shown, hidden and destroyed as a
    /// Dialog is.
    /// </summary>
    public class Popup : Dialog
    {
    }
}
