using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// A UI object that keeps itself over a target transform.
    /// </summary>
    public interface IFollowUIObject
    {
        Transform TargetTransform { set; }
        Vector3 WorldSpaceOffset { set; }
    }
}
