using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A tooltip naming an item with its picture; with info, it also shows a description.
    /// </summary>
    public class ItemToolTipView : MonoBehaviour, IConfigurable<ItemToolTipViewConfig>
    {
        [SerializeField] private FontController _itemNameLabel;
        [SerializeField] private Image _itemImage;
        [SerializeField] private GameObject _infoContainer;
        [SerializeField] private FontController _infoDescriptionLabel;

        public void Configure(ItemToolTipViewConfig config)
        {
            _itemNameLabel.text = config.itemName;
            _itemImage.AsyncLoadSprite(config.itemThumbnail);
            _infoContainer.SetActive(config.showWithInfo);
            _infoDescriptionLabel.text = config.itemInfoDescription;
        }
    }
}
