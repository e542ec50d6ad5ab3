/*
 * Declares a slot grid that is set up from a bounding rect plus a list of valid sub-rects, can
 * grow by further rects, is told of objects placed or removed, and maps objects and positions to
 * IGridSlot slots.
 */
using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
    public interface IGrid
    {
        float SlotSize { get; }

        void SetParent(Transform parent);

        void SetupWithBoundingRects(IntRect boundingRect, List<IntRect> validRects);

        void ExpandWithBoundingRect(IntRect rect);

        void ObjectPlacedOnGrid(IGridObject gridObject);
        void ObjectRemovedFromGrid(IGridObject gridObject);

        Vector3 GetObjectPositionInGrid(IGridObject gridObject);

        List<IGridSlot> GetSlotsOccupiedByObject(IGridObject gridObject);
        IGridSlot GetSlotAtPosition(IntVector2 position);
    }
}
