/*
 * Declares one grid cell: a settable occupying IGridObject, a validity flag, a world position, and
 * highlight on and off.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
    public interface IGridSlot
    {
        bool ContainsObject { get; }

        IGridObject ObjectInSlot { get; set; }

        bool IsValid { get; }

        Vector3 TransformPosition { get; }

        void Highlight(Color color);

        void Unhighlight();
    }
}
