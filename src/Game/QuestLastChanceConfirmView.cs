/*
 * Confirmation dialog body with two panels. When purchaseConfirm is set, it shows the bought
 * reward's name, info and image. Otherwise it shows a close-confirmation panel under a shared
 * header string. Both buttons forward to QuestLastChanceConfirmViewController, which Configure
 * must have supplied first.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game{

    public class QuestLastChanceConfirmViewConfig
    {
        public QuestLastChanceConfirmViewController controller;
        public string rewardItemName;
        public string rewardItemImage;
	    public string rewardItemInfo;

	    public bool purchaseConfirm;

    }

	public class QuestLastChanceConfirmView : MonoBehaviour, IConfigurable<QuestLastChanceConfirmViewConfig> {

        private QuestLastChanceConfirmViewController _controller;
        [SerializeField] private FontController _headerLabel;
        [SerializeField] private FontController _rewardItemInfoLabel;
        [SerializeField] private Image _rewardItemImage;
        [SerializeField] private GameObject _purchasedRewardView;
        [SerializeField] private GameObject _closeConfirmView;

        public void Configure(QuestLastChanceConfirmViewConfig config) {
            _controller = config.controller;

            if (config.purchaseConfirm) {
                _purchasedRewardView.SetActive(true);
                _closeConfirmView.SetActive(false);
                _headerLabel.text = config.rewardItemName;
                _rewardItemInfoLabel.text = config.rewardItemInfo;
                _rewardItemImage.AsyncLoadSprite(config.rewardItemImage);
            } else {
                // In this branch the reward info label and image are not touched, so a reused
                // dialog keeps whatever they last held.
                _purchasedRewardView.SetActive(false);
                _closeConfirmView.SetActive(true);
                _headerLabel.text = AppSharedStrings.QuestLastChanceConfirmHeader;
            }
        }

        /// <summary>
        /// Close maps to the controller's confirm path and Cancel maps to its cancel path.
        /// </summary>
        public void OnClosePressed() {
            _controller.OnClosePressed();
        }

        public void OnCancelPressed() {
            _controller.OnCancelPressed();
        }
	}
}
