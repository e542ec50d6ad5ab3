using System.Collections.Generic;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// The player's data as the user info model reads it. UnlockedItems holds the id strings of the
    /// items unlocked ahead of their level.
    /// </summary>
    public interface IUserInfoMessage
    {
        int Level { get; }

        int Experience { get; }
        
        int Happiness { get; }
        
        List<string> UnlockedItems { get; }
    }
}
