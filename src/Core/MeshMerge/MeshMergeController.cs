using UnityEngine;

namespace Belsavel.Core.MeshMerge
{
    /// <summary>
    /// Merges the meshes of a board object into one for drawing. An object being edited moves on
    /// its own, so merging is switched off meanwhile and on again afterwards.
    /// </summary>
    public class MeshMergeController : MonoBehaviour
    {
        public void DisableMerge()
        {
            enabled = false;
        }

        public void ReenableMerge()
        {
            enabled = true;
        }
    }
}
