using Belsavel.Core;

namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// The prefabs to load before the game starts, from the "PrefabPreloadInfoMap" key.
    /// </summary>
    public class PrefabPreloadInfoMap : GameContextModel<PrefabPreloadMapMessage, PrefabPreloadInfoMap>
    {
    }
}
