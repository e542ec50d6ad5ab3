/*
 * Configured with a MonoBehaviour through IConfigurable, then presented or dismissed.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public interface IContextualCellViewController : IConfigurable<MonoBehaviour>
    {
        void Present();
        void Dismiss();
    }
}
