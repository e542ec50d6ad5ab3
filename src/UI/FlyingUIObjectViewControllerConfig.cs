using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// What FlyingUIObjectViewController flies: count icons of the prefab from one world point to
    /// another. Null duration and sizes keep the prefab's values.
    /// </summary>
    public class FlyingUIObjectViewControllerConfig
    {
        public int count;
        public string prefabName;
        public Vector3 startWorldPosition;
        public Vector3 targetWorldPosition;
        public float? duration;
        public float delay;
        public Vector2? startSize;
        public Vector2? targetSize;
        public string imageUrl;
        public Action viewLoadedCallback;
        public Action completionCallback;
    }
}
