/*
 * Declares what a placeable board item exposes: its transform, id and mesh merge controller; Can…
 * checks paired with store, rotate and sell actions; and placement, add and remove, and position
 * commit and reset calls.
 */
using Belsavel.Core.MeshMerge;
using UnityEngine;

namespace Belsavel.CellBoard
{
    public interface IEditableItem
    {
        Transform ObjectTransform { get; }
        int ItemId { get; }

        bool CanStoreEditableItem();
        bool StoreEditableItem();

        bool CanRotateEditableItem();
        void RotateEditableItem();

        bool CanSellEditableItem();
        void SellEditableItem();

        bool IsItemPlacementValid();
        bool IsPlacedInWorld();

        bool AddItem();
        void RemoveItem();

        bool IsItemRemoved();

        bool CommitPosition();
        void ResetPosition();

        MeshMergeController MeshMergeController { get; }
    }
}
