using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// One animated property. A TweenController on this object or above it drives it from 0 (the
    /// start) to 1 (the end).
    /// </summary>
    public abstract class TweenBase : MonoBehaviour
    {
        public abstract void SetProgress(float progress);
    }
}
