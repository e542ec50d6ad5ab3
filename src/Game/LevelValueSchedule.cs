using System.Collections.Generic;

namespace Belsavel.Game
{
    /// <summary>
    /// A value that changes with the player's level: each entry gives the value from its level on.
    /// </summary>
    public class LevelValueSchedule
    {
        private readonly Dictionary<int, int> _valueFromLevel;

        public LevelValueSchedule(Dictionary<int, int> valueFromLevel)
        {
            _valueFromLevel = valueFromLevel ?? new Dictionary<int, int>();
        }

        /// <summary>
        /// The value of the highest entry at or below the level; defaultValue below the first entry.
        /// With entries {1: 10, 5: 6}, level 4 gives 10 and level 7 gives 6.
        /// </summary>
        public int GetCurrentValue(int level, int defaultValue = 0)
        {
            int bestLevel = int.MinValue;
            int value = defaultValue;
            foreach (KeyValuePair<int, int> entry in _valueFromLevel)
            {
                if (entry.Key <= level && entry.Key > bestLevel)
                {
                    bestLevel = entry.Key;
                    value = entry.Value;
                }
            }
            return value;
        }
    }
}
