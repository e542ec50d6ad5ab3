/*
 * Finds the WallBlock for a location given as a Vector3, an IntVector2 grid position or two
 * floats, each with a rotation; also offers a projected lookup and a placement check for an
 * IGridObject.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.CellBoard
{
    public interface IWallDecoDataSource
    {
        WallBlock GetWallWithCoordinates(Vector3 pos, Quaternion rot);
        WallBlock GetWallWithCoordinates(IntVector2 gridPosition, Quaternion rot);
        WallBlock GetWallWithCoordinates(float x, float y, Quaternion rot);
        WallBlock GetProjectedWallWithCoordinates(Vector3 pos, Quaternion rot);
        bool IsWallDecoPlacementValid(IGridObject gridObject);
    }
}
