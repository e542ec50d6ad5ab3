/*
 * Holds a settable source position and target position as Vector3 values.
 */
using UnityEngine;

namespace Belsavel.Core
{
    public interface ITargetable
    {
        Vector3 Source { get; set; }
        Vector3 Target { get; set; }
    }
}
