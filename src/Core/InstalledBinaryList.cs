namespace Belsavel.Core
{
    /// <summary>
    /// The installed binaries, from the "InstalledBinaryList" key.
    /// </summary>
    public class InstalledBinaryList : GameContextModel<InstalledBinaryListMessage, InstalledBinaryList>
    {
    }
}
