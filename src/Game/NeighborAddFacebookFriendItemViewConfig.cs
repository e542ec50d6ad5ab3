/*
 * Data for one friend cell: its id, name, level, picture path, default selection, and the
 * controller that receives selection changes.
 */
namespace Belsavel.Game
{
    public class NeighborAddFacebookFriendItemViewConfig
    {
        public NeighborAddFriendsViewController controller;
        public string friendId;
        public string friendName;
        public int friendLevel;
        public bool showFriendLevel;
        public string imagePath;
        public bool defaultSelected;
    }
}
