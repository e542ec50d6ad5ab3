using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
    /// <summary>
    /// Designates a particular game model as having a <see cref="GameContextController"/> dependency.
    /// </summary>
    public interface IGameContextModel
    {
        /// <summary>
        /// Initialize the game context model with its game context controller.
        /// </summary>
        /// <param name="gcController">The game context controller that will be used by this model.</param>
        void InitGameContextModel( GameContextController gcController );
    }
}
