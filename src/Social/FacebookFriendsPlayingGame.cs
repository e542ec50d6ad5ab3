using Belsavel.Core;

namespace Belsavel.Social
{
    /// <summary>
    /// The player's friends who play the game, from the "FacebookFriendsPlayingGame" key.
    /// </summary>
    public class FacebookFriendsPlayingGame : GameContextModel<FacebookFriendPlayingGameDictionaryMessage, FacebookFriendsPlayingGame>
    {
    }
}
