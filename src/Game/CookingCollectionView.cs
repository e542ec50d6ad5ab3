using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The cooking dialog's list of recipe rows; one row is selected at a time.
    /// </summary>
    public class CookingCollectionView : MonoBehaviour, IConfigurable<CookingCollectionViewController>
    {
        public void Configure(CookingCollectionViewController controller)
        {
            var collectionView = gameObject.GetRequiredComponent<CollectionView>();
            collectionView.ElementCallbackSubscriber = controller;
            collectionView.DataProvider = controller;
            collectionView.ElementSelector.AllowMultiselection = false;
            collectionView.ReloadData();
        }
    }
}
