using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The repair dialog: its header and description, the part rows (built by the delegate into the
    /// parts container), the buy-all button with its gem price while something is missing, and the
    /// repair button. Each button goes to the delegate member of its name.
    /// </summary>
    public class AppRepairView : MonoBehaviour, IConfigurable<AppRepairViewConfig>
    {
        [SerializeField] private FontController _headerLabel;
        [SerializeField] private FontController _unlockDescriptionLabel;
        [SerializeField] private RectTransform _partsContainer;
        [SerializeField] private GameObject _buyAllButton;
        [SerializeField] private FontController _buyAllCostLabel;

        private IAppRepairViewDelegate _delegate;

        /// <summary>
        /// The part rows are handed to the delegate on the first configure only; later ones refresh
        /// the texts and buttons.
        /// </summary>
        public void Configure(AppRepairViewConfig config)
        {
            bool first = _delegate == null;
            _delegate = config.appRepairViewDelegate;
            _headerLabel.text = config.headerName;
            _unlockDescriptionLabel.text = config.unlockDescription;
            _buyAllButton.SetActive(config.isPartsNeeded);
            _buyAllCostLabel.text = config.buyAllCost.ToString();
            if (first)
            {
                _delegate.InitializeItemViews(_partsContainer);
            }
        }

        public void OnBuyAll()
        {
            _delegate.OnBuyAll();
        }

        public void OnRepair()
        {
            _delegate.OnRepair();
        }

        public void OnShowPartInfo()
        {
            _delegate.OnShowPartInfo();
        }

        public void OnCloseDialog()
        {
            _delegate.OnCloseDialog();
        }
    }
}
