namespace Belsavel.Social
{
    /// <summary>
    /// A friend on the social network: account id, name, level in the game (0 for one who does
    /// not play) and the link to their picture.
    /// </summary>
    public interface IFBUserProfile
    {
        string Fbuid { get; }
        string Fullname { get; }
        int Level { get; }
        string GetPictureLink();
    }
}
