using Belsavel.UI;

namespace Belsavel.DisplayNotice
{
    /// <summary>
    /// Set the data source and display using provided view present type
    /// </summary>
    public interface INoticeViewController {
        void Present(ViewPresentation type);
        /// <summary>
        /// Set the message before calling Present, so the view shows current data.
        /// </summary>
        void SetNoticeMessage(INoticeMessage inputMessage);
    }
}
