/*
 * Declares a view over a grid of slots addressed by integer x and y, sized through SetDimension
 * and emptied through ClearSlots.
 */
using UnityEngine;

namespace Belsavel.CellBoard
{
    public interface IGridSlotView
    {
        bool IsEmpty();

        void SetValid(bool valid, int x, int y);

        void HighlightSlot(Color color, int x, int y);

        void UnhighlightSlot(int x, int y);

        Vector3 SlotTransformPosition(int x, int y);

        void SetDimension(int dimX, int dimY);
        void ClearSlots();
    }
}
