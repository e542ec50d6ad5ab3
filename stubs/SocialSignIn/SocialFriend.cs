// Part of the social sign-in stand-in: a player's friend on the network, with the level the game
// reported for them (0 for a friend who does not play).
namespace SocialSignIn
{
    public class SocialFriend
    {
        public SocialFriend(string id, string name, int level, string pictureUrl)
        {
            Id = id;
            Name = name;
            Level = level;
            PictureUrl = pictureUrl;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public int Level { get; private set; }
        public string PictureUrl { get; private set; }
    }
}
