namespace Belsavel.Social
{
    /// <summary>
    /// A friend's profile as the game or the social network gives it.
    /// </summary>
    public class FBUserProfile : IFBUserProfile
    {
        private readonly string _pictureLink;

        public FBUserProfile(string fbuid, string fullname, int level, string pictureLink)
        {
            Fbuid = fbuid;
            Fullname = fullname;
            Level = level;
            _pictureLink = pictureLink;
        }

        public string Fbuid { get; private set; }
        public string Fullname { get; private set; }
        public int Level { get; private set; }

        public string GetPictureLink()
        {
            return _pictureLink;
        }
    }
}
