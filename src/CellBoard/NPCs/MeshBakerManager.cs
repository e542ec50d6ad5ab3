using System;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Tells when the board's baked meshes were rebuilt. The board's meshes are not baked here, so
    /// it is never raised.
    /// </summary>
    public static class MeshBakerManager
    {
        public static event Action MeshUpdated = delegate { };
    }
}
