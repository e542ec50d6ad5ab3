/*
 * Reads a level-keyed integer table. GetDataForLevel returns the value for the highest key not
 * above a given level, and GetNextUnlockLevel returns the first key above the current level.
 */
using Belsavel.Core;
using System.Collections.Generic;

namespace Belsavel.Game.OrderBoard
{
	public class OrderSlotSchedule : GameContextModel<OrderSlotScheduleDictionaryMessage, OrderSlotSchedule>
	{
		/// <summary>
		/// Only keys in 1..level are considered, because bestLevel starts at 0. With table {1:2,
		/// 5:3, 10:4} and level 7, the result is 3. Level 0, or a table with no key at or below the
		/// level, falls back to 1.
		/// </summary>
		public int GetDataForLevel(int level)
		{
			int bestLevel = 0;
			int bestValue = 1;
			foreach (var key in Data.data.Keys)
			{
				if (key > bestLevel && key <= level)
				{
					bestLevel = key;
					bestValue = Data.data[key];
				}
			}
			return bestValue;
		}

	    /// <summary>
	    /// Relies on the keys being enumerated in ascending order. Walking backward from keys 5,
	    /// 10, 15 with current level 7, it records 15, then 10, and stops at 5, returning 10. It
	    /// returns 0 when no key is above the current level.
	    /// </summary>
	    public int GetNextUnlockLevel(int currentLevel)
	    {
	        int nextUnlockLevel = 0;

	        List<int> keys = new List<int>();
	        foreach (var key in Data.data.Keys)
	        {
	            keys.Add(key);
	        }

	        for(int i = keys.Count - 1; i >= 0; i--)
	        {
	            var level = keys[i];
	            if (level > currentLevel)
	            {
	                nextUnlockLevel = level;
	            }
	            else
	            {
	                break;
	            }
	        }

	        return nextUnlockLevel;
	    }
	}
}
