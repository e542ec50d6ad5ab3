namespace Belsavel.Core
{
    /// <summary>
    /// The news shown to the player, from the "News" key.
    /// </summary>
    public class News : GameContextModel<NewsMessage, News>
    {
    }
}
