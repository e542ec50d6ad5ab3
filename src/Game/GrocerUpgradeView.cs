using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The grocer's upgrade dialog: the shop's name, what the upgrade adds, the parts of the next
    /// level (built once into the parts container), buying the missing ones with gems while any is
    /// missing, else the upgrade, which plays the shop's upgrade sound.
    /// </summary>
    public class GrocerUpgradeView : MonoBehaviour, IConfigurable<GrocerUpgradeViewController>
    {
        [SerializeField] private FontController _nameLabel;
        [SerializeField] private FontController _infoLabel;
        [SerializeField] private RectTransform _partsContainer;
        [SerializeField] private GameObject _buyAllButton;
        [SerializeField] private FontController _buyAllCostLabel;
        [SerializeField] private GameObject _upgradeButton;

        private GrocerUpgradeViewController _controller;

        public void Configure(GrocerUpgradeViewController controller)
        {
            bool first = _controller == null;
            _controller = controller;
            _nameLabel.text = controller.GrocerName;
            _infoLabel.text = controller.UpgradeInfoText;
            _partsContainer.gameObject.SetActive(!controller.NeedsOnlyCurrency);
            _buyAllButton.SetActive(controller.NeedsParts);
            _buyAllCostLabel.text = controller.BuyAllCost.ToString();
            _upgradeButton.SetActive(!controller.NeedsParts);
            if (first)
            {
                controller.InitializeItemViewControllers(_partsContainer);
            }
        }

        public void OnBuyAllTapped()
        {
            _controller.OnBuyAllTapped();
        }

        public void OnUpgradeTapped()
        {
            AudioController.Instance.PlaySFX(_controller.UpgradeSoundFileName);
            _controller.OnUpgradeTapped();
        }

        public void OnInfoTapped()
        {
            _controller.OnInfoTapped();
        }

        public void OnCloseTapped()
        {
            _controller.CloseDialog();
        }
    }
}
