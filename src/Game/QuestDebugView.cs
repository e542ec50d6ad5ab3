using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The quest dialog's developer overlay with the selected quest's id. A production build has
    /// none: GetOrAddDebugView gives null.
    /// </summary>
    public class QuestDebugView : MonoBehaviour, IConfigurable<QuestDebugViewConfig>
    {
        public static QuestDebugView GetOrAddDebugView(GameObject view)
        {
            return null;
        }

        public void Configure(QuestDebugViewConfig config)
        {
        }
    }
}
