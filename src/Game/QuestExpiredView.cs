/*
 * Dialog body for an expired quest: Configure copies the guide image path, title and description
 * from a QuestExpiredViewConfig into its widgets and keeps the controller, so the close button can
 * route back to QuestExpiredViewController.CloseDialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game{
    
    public class QuestExpiredViewConfig 
    {
        public QuestExpiredViewController controller;
        public string guideImage;
      	public string title;
   	    public string description;
    }

	public class QuestExpiredView : MonoBehaviour, IConfigurable<QuestExpiredViewConfig> {

        private QuestExpiredViewController _controller;
		
		[SerializeField] private Image _questExpiredGuideImage;
        [SerializeField] private FontController _questExpiredTitle;
        [SerializeField] private FontController _questExpiredDescription;
		
		public void Configure(QuestExpiredViewConfig config) {
            _controller = config.controller;
            _questExpiredGuideImage.AsyncLoadSprite(config.guideImage);
            _questExpiredTitle.text = config.title;
            _questExpiredDescription.text = config.description;
		}

		/// <summary>
		/// This handler needs Configure to have run first, because that is where _controller is
		/// set.
		/// </summary>
		public void OnClosePressed() {
            _controller.CloseDialog();
        }
	}
}
