using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The grocer dialog: the shop's name and how full its storage is, the ingredient grid, and
    /// below it the buttons to the other ready shops, to the shop's upgrade (when it has one) and
    /// to close. Each button goes to the controller member of its name.
    /// </summary>
    public class GrocerView : MonoBehaviour, IConfigurable<GrocerViewController>
    {
        [SerializeField] private FontController _nameLabel;
        [SerializeField] private FontController _storageLabel;
        [SerializeField] private CollectionView _items;
        [SerializeField] private GameObject _prevButton;
        [SerializeField] private GameObject _nextButton;
        [SerializeField] private GameObject _upgradeButton;
        [SerializeField] private GameObject _closeButton;

        private GrocerViewController _controller;

        public ICollectionView Items
        {
            get { return _items; }
        }

        public Transform UpgradeButton
        {
            get { return _upgradeButton.transform; }
        }

        public void Configure(GrocerViewController controller)
        {
            _controller = controller;
            IGrocerInventoryDataSource dataSource = controller.DataSource;
            GrocerElementInventoryModel model = controller.CurrentModel;
            _nameLabel.text = model.GrocerName;
            _storageLabel.text = AppStrings.Instance.StringForKey("STORAGE:STORAGE_AMOUNT", dataSource.GetCurrentStorageCount(), dataSource.GetStorageCapacity());
            bool otherShops = dataSource.NumberOfAvailableShops > 1;
            _prevButton.SetActive(otherShops);
            _nextButton.SetActive(otherShops);
            _upgradeButton.SetActive(model.UpgradeModel.HasUpgrade);
            _closeButton.SetActive(dataSource.ShouldShowCloseButton);
        }

        public void OnPrevTapped()
        {
            _controller.OnPrevTapped();
        }

        public void OnNextTapped()
        {
            _controller.OnNextTapped();
        }

        public void OnUpgradeTapped()
        {
            _controller.OnUpgradeTapped();
        }

        public void OnCloseTapped()
        {
            _controller.OnCloseTapped();
        }
    }
}
