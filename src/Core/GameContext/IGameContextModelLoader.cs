namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// An interface to be implemented by a class that deals with loading/preparing game context models.
    /// This should largely be a one-way relationship - IGameContextModelLoader loads all relevant models,
    /// and the GameContextController is notified that all models are loaded and ready to use.
    /// The controller is also given a reference to the IGameContextModelLoader that loaded all the models.
    /// </summary>
    public interface IGameContextModelLoader
    {
        /// <summary>
        /// Performs all actions necessary to load user game context models, and then calls
        /// gameContextController.LoadUserGameContextModels(this) when complete.
        /// </summary>
        /// <param name="gameContextController">The GameContextController that will be using the user
        /// game context model.</param>
        void LoadModels(GameContextController gameContextController);
    }
}
