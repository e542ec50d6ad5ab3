using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A decoration placed on a wall of the board (a picture, a timed order board...). Objects
    /// hung on it find it among their parents.
    /// </summary>
    public class WallDecoBlock : MonoBehaviour
    {
        public int ItemId { get; set; }
    }
}
