using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Shows the item lifted off the board while it is edited: its visuals (the children it has
    /// when the effect starts) are raised; the object's own position, which the board places, is
    /// left alone. Removing the effect sets them down again.
    /// </summary>
    public class CellLiftEffect : MonoBehaviour
    {
        private const float kLiftHeight = 0.5f;

        private readonly List<Transform> _lifted = new List<Transform>();

        private void Awake()
        {
            foreach (Transform child in transform)
            {
                child.localPosition += Vector3.up * kLiftHeight;
                _lifted.Add(child);
            }
        }

        private void OnDestroy()
        {
            foreach (Transform child in _lifted)
            {
                if (child != null)
                {
                    child.localPosition -= Vector3.up * kLiftHeight;
                }
            }
        }
    }
}
