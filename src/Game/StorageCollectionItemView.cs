using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One stored item of the storage grid: its picture, its count, the limited-time and seasonal
    /// badges and, while discarding is allowed, a delete button. A tap on the item shows its tooltip
    /// in place of the one shown; the delete button asks to throw all of it away.
    /// </summary>
    public class StorageCollectionItemView : MonoBehaviour, IConfigurable<StorageCollectionItemViewConfig>, ICollectionViewElement
    {
        [SerializeField] private Image _itemImage;
        [SerializeField] private FontController _amountLabel;
        [SerializeField] private GameObject _deleteButton;
        [SerializeField] private GameObject _limitedTimeBadge;
        [SerializeField] private GameObject _seasonalBadge;

        private StorageCollectionItemViewConfig _config;

        public int Index { get; set; }

        public void Configure(StorageCollectionItemViewConfig config)
        {
            _config = config;
            _itemImage.AsyncLoadSprite(config.thumbnail);
            _amountLabel.text = config.amount.ToString();
            _deleteButton.SetActive(config.showDeleteButton);
            _limitedTimeBadge.SetActive(config.isLimitedTimeItem);
            _seasonalBadge.SetActive(config.isSeasonalItem);
        }

        /// <summary>
        /// As a change of selection: the old tooltip goes, this item's comes.
        /// </summary>
        public void OnItemTapped()
        {
            _config.controller.OnDeselect();
            _config.controller.OnSelect(this, (RectTransform)transform);
        }

        public void OnDeleteTapped()
        {
            _config.controller.OnDiscardItemTapped(_config.itemId, _config.amount);
        }
    }
}
