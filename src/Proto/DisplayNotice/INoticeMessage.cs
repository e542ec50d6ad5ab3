namespace Belsavel.DisplayNotice
{
    /// <summary>
    /// The message a notice shows.
    /// </summary>
    public interface INoticeMessage
    {
    }
}
