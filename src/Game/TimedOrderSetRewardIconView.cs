/*
 * Shows one reward icon. The view loads a sprite by thumbnail name into its image. The controller
 * instantiates the named prefab under a parent object, keeps the view component and configures it
 * once the instance is ready. Dismiss destroys the instantiated object and drops the reference.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class TimedOrderSetRewardIconView : MonoBehaviour, IConfigurable<string>, ICollectionViewElement
    {
        [SerializeField] private Image _rewardImage;
        
        public void Configure(string rewardIconThumbnail)
        {
            _rewardImage.AsyncLoadSprite(rewardIconThumbnail);
        }
        /// <summary>
        /// Index property required by ICollectionViewElement; nothing in this class reads it.
        /// </summary>
        public int Index { get; set;}
    }

    public class TimedOrderSetRewardIconViewController : IPoolableViewController
    {
        private GameObject _parentObject;
        private string _prefabName;
        private TimedOrderSetRewardIconView _rewardView;
        private string _rewardThumbnail;

        public TimedOrderSetRewardIconViewController(GameObject parentObject, string prefabName, string rewardThumbnail)
        {
            _parentObject = parentObject;
            _prefabName = prefabName;
            _rewardThumbnail = rewardThumbnail;
        }

        public void Present()
        {
            ShowView();
        }

        /// <summary>
        /// Needs _rewardView, which exists only after the instantiation callback; ShowView calls it
        /// from that callback.
        /// </summary>
        public void Refresh()
        {
            _rewardView.Configure(_rewardThumbnail);
        }

        public void Dismiss()
        {
            // Only an instantiated view is destroyed; if instantiation has not called back yet,
            // nothing is removed here.
            if (_rewardView != null)
            {
                GameObject.Destroy(_rewardView.gameObject);
                _rewardView = null;
            }
        }

        private void ShowView()
        {
            PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, (GameObject obj) =>
                                             {
                    _rewardView = obj.GetComponent<TimedOrderSetRewardIconView>();
                Refresh();
            });
        }
    }
}
