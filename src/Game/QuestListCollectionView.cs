using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The quest dialog's list of quests.
    /// </summary>
    public class QuestListCollectionView : MonoBehaviour
    {
        /// <summary>
        /// The controller supplies the cells and sets them up; they load again now.
        /// </summary>
        public void Configure(QuestCollectionViewController controller)
        {
            var collectionView = gameObject.GetRequiredComponent<CollectionView>();
            collectionView.ElementCallbackSubscriber = controller;
            collectionView.DataProvider = controller;
            collectionView.ReloadData();
        }
    }
}
