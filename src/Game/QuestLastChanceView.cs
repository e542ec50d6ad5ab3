/*
 * Last-chance offer dialog body. Configure fills the guide image, description, reward name and
 * image, and the cost label from a QuestLastChanceViewConfig, and keeps its controller. The close
 * and buy buttons forward to QuestLastChanceViewController.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game{

    public class QuestLastChanceViewConfig
    {
        public QuestLastChanceViewController controller;
        public string lastChanceGuideImage;
        public string lastChanceDescription;
        public string rewardItemName;
        public string rewardItemImage;
	    public int  lastChanceCost;

    }

	public class QuestLastChanceView : MonoBehaviour, IConfigurable<QuestLastChanceViewConfig> {

        private QuestLastChanceViewController _controller;
		
		[SerializeField] private Image _questLastChanceGuideImage;
        [SerializeField] private FontController _questLastChanceDescription;
        [SerializeField] private FontController _rewardItemName;
        [SerializeField] private Image _rewardItemImage;
        [SerializeField] private FontController _questLastChanceCost;
		
		public void Configure(QuestLastChanceViewConfig config) {
            _controller = config.controller;
            _questLastChanceGuideImage.AsyncLoadSprite(config.lastChanceGuideImage);
            _questLastChanceDescription.text = config.lastChanceDescription;
            _rewardItemName.text = config.rewardItemName;
            _rewardItemImage.AsyncLoadSprite(config.rewardItemImage);
            // The integer cost is shown as its plain decimal string, so 25 becomes "25".
            _questLastChanceCost.text = config.lastChanceCost.ToString();
		}

		/// <summary>
		/// Close is routed to the controller's ConfirmClose, and both handlers need Configure to
		/// have set _controller.
		/// </summary>
		public void OnClosePressed() {
            _controller.ConfirmClose();
        }

        public void OnBuyPressed() {
            _controller.BuyLastChance();
        }
	}
}
