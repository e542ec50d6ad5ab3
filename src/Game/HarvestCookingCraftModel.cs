using System;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The harvest of a cooking craft. When cooked food goes to the order board, the board is told
    /// the food's item id and where it starts flying from.
    /// </summary>
    public class HarvestCookingCraftModel
    {
        public static event Action<int, Vector3> OrderBoardFoodFlyingStart = delegate { };
    }
}
