using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Marks a point of an item's or a character's prefab that others attach things to (the food a
    /// customer holds, the food that flies into the order board).
    /// </summary>
    public class TransformHolder : MonoBehaviour
    {
        public Transform transformRef;

        /// <summary>
        /// The point held by the first TransformHolder in the object or its children; null when none.
        /// </summary>
        public static Transform GetTransformReference(GameObject obj)
        {
            TransformHolder holder = obj == null ? null : obj.GetComponentInChildren<TransformHolder>();
            return holder == null ? null : holder.transformRef;
        }
    }
}
