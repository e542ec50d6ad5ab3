using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Where a cell stood before or after a move or turn.
    /// </summary>
    public class TransformData
    {
        public Vector3 position;

        public TransformData(Vector3 position)
        {
            this.position = position;
        }
    }
}
