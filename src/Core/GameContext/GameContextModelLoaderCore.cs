using UnityEngine;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// Loads the framework's own models, before the game's loader registers its models.
    /// </summary>
    public class GameContextModelLoaderCore
    {
        /// <summary>
        /// Registers the framework's own models. The only one, UserInfo, is fed by the game's
        /// AppUserInfo from the "UserInfo" key, so nothing is registered here.
        /// </summary>
        public void LoadModels(GameContextController gameContextController)
        {
        }

        /// <summary>
        /// The scene's model of type T, or a new one on an object named after the key.
        /// </summary>
        public T CreateAndSetupGameContextModel<T>(string key) where T : MonoBehaviour, IGameContextModel
        {
            T model = Object.FindObjectOfType<T>();
            if (model == null)
            {
                model = new GameObject(key).AddComponent<T>();
            }
            return model;
        }
    }
}
