/*
 * Storage dialog view. Configure sets the capacity title and chooses which upgrade controls are
 * visible from the controller's state. When the dialog begins to show, the parts list and item
 * grid are built. Tapping upgrade fills in the capacity increase text and starts its animation
 * trigger before the controller performs the upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

using GameContext = Belsavel.Core.GameContext;

namespace Belsavel.Game {
	/// <summary>
	/// The show/hide delegate is required because upgrade taps trigger its storage increase
	/// animation.
	/// </summary>
	[RequireComponent(typeof (StorageViewShowHideDelegate)) ]
	public class StorageView : MonoBehaviour, IConfigurable<StorageViewController>, IViewEventSubscriber, IViewShowBeginSubscriber {
		StorageViewController _controller;
		StorageViewShowHideDelegate _showHideDelegate;

		[SerializeField]
		FontController _storageTitleText;

		[SerializeField]
		FontController _buyAllText;

		[SerializeField]
		FontController _upgradeAmountText;

		[SerializeField]
		FontController _upgradeAmountIncreaseText;

		[SerializeField]
		StorageCollectionView _collectionView;

		[SerializeField]
		GameObject _buyAllButton;
		[SerializeField]
		GameObject _upgradeButton;
		
		[SerializeField]
		GameObject _upgradeDescriptionContainer;

		[SerializeField]
		GameObject _partsInfoView;

		[SerializeField]
		RectTransform _partsContainer;

		[SerializeField]
		GameObject _upgradeMaxContainer;

		/// <summary>
		/// Configure keeps at most one of the two buttons active, so this returns whichever one the
		/// player can see. It is used as the highlight target.
		/// </summary>
		public Transform GetUpgradeButtonTransform() {
			if (_buyAllButton.activeSelf) {
				return _buyAllButton.transform;
			}
			return _upgradeButton.transform;
		}

		void Awake() {
			_showHideDelegate = gameObject.GetRequiredComponent<StorageViewShowHideDelegate>();
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
		}

		void OnDestroy() {
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void Configure(StorageViewController controller) {
			_controller = controller;
			// The title formats the current count and the capacity into the STORAGE:STORAGE_AMOUNT
			// string.
			_storageTitleText.text = GameContextModel<GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("STORAGE:STORAGE_AMOUNT", _controller.CurrentStorageCount, _controller.StorageCapacity);

			if (_controller.HasUpgrade) {
				//no upgrade text
				_upgradeMaxContainer.SetActive(false);
				_upgradeDescriptionContainer.SetActive(true);
				_upgradeAmountText.text = string.Format("{0}", _controller.UpgradeCapacity);
				_upgradeAmountIncreaseText.gameObject.SetActive(false);
				// With parts still needed, only buy-all is offered. The parts list is hidden when
				// currency alone covers the cost.
				if (_controller.NeedsParts) {
					//only buy all
					_buyAllButton.SetActive(true);
					_upgradeButton.SetActive(false);
					_partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);
					_buyAllText.text = string.Format("{0}", _controller.BuyAllCost);
				}
				else {
					//only upgrade button
					_buyAllButton.SetActive(false);
					_upgradeButton.SetActive(true);
					_partsInfoView.SetActive(false);
				}
			}
			else {
				//upgrade text
				_upgradeMaxContainer.SetActive(true);
				_upgradeDescriptionContainer.SetActive(false);
				_buyAllButton.SetActive(false);
				_upgradeButton.SetActive(false);
				_partsInfoView.SetActive(false);
			}
		}

		/// <summary>
		/// The parts list and the grid are built at show begin rather than in Configure, because
		/// Refresh calls Configure again after every purchase, upgrade or discard.
		/// </summary>
		public void OnViewShowBegin(GameObject view) {
			_controller.InitializeItemViews(_partsContainer);
			_controller.PresentStorageCollectionView(_collectionView);
		}

		public void OnUpgradeStorageTapped() {
			// This text is set before the controller upgrades, while the capacity is still the old
			// one. For example, with 50 now and 75 next, the text shows 25; read after the upgrade
			// it would use the new values.
			_upgradeAmountIncreaseText.text = GameContextModel<GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("STORAGE:STORAGE_INCREASE", _controller.UpgradeIncreaseCapacity);
			_showHideDelegate.BeginStorageIncrease();
			_controller.OnUpgradeStorageTapped();
		}

		public void OnBuyAllTapped() {
			_controller.OnBuyAllTapped();
		}

		public void OnPartInfoClicked() {
			_controller.OnShowPartInfo();
		}

		public void OnCloseTapped() {
			_controller.OnCloseTapped();
		}
	}
}
