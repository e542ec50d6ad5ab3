using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The board's expansions as the quests point at them.
    /// </summary>
    public static class BoardExpansionFeature
    {
        private const string kExpansionSignName = "ExpansionSign";

        /// <summary>
        /// An active sign of an expansion the player can buy; null when the board shows none.
        /// </summary>
        public static GameObject GetAnyActiveExpansionSign()
        {
            return GameObject.Find(kExpansionSignName);
        }
    }
}
