/*
 * Main quest dialog body. It switches between a chain-quest header and a normal header, and hands
 * its child containers to QuestViewController when the view starts to show. Awake registers it
 * with ViewShowHideHelper so that OnViewShowBegin fires, and OnDestroy unregisters it. Configure
 * must run before the show begins, because OnViewShowBegin calls into the controller it stores;
 * QuestViewController configures the view before calling Show.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Belsavel.Game {

	public class QuestView : MonoBehaviour, IConfigurable<QuestViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber {

		[SerializeField] private QuestListCollectionView _listCollectionView;
		[SerializeField] private QuestTaskCollectionView _taskCollectionView;

		[SerializeField] private GameObject _questRewardsContainer;

		[SerializeField] private Image _questGiverImage;

		[SerializeField] private FontController _questNameLabel;

		[SerializeField] private FontController _questFlavorLabel;

        [SerializeField] private GameObject _chainQuestHeaderContainer;
		[SerializeField] private GameObject _normalQuestHeaderContainer; 
		
        [SerializeField] private Image _chainQuestGiverImage;

        [SerializeField] private FontController _chainQuestNameLabel;

        [SerializeField] private FontController _chainQuestFlavorLabel;

        [SerializeField] private Image _chainQuestRewardImage;

        [SerializeField] private GameObject _chainQuestProgressBarViewContainer;

		private QuestViewController _controller;

		private List<GameObject> _bubbleImages = new List<GameObject>();

		void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		void OnDestroy()
		{
			// This uses GetComponent rather than GetOrAdd because Awake already added the helper.
			this.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}
		
		public void Configure(QuestViewConfig config)
		{
			_controller = config.controller;
            if (config.isChainQuest) {
                SetupChainQuestHeader(config);
            } else {
				SetupNormalQuestHeader(config);
			}
        }
        
		public void SetupChainQuestHeader(QuestViewConfig config)
		{
            // Only one header container is active at a time, and the chain header also shows the
            // chain reward image.
            _chainQuestHeaderContainer.SetActive(true);
            _normalQuestHeaderContainer.SetActive(false);

            _chainQuestGiverImage.AsyncLoadSprite(config.questGiverImagePath);

            // OnReuse is called on each label before its text is set, since the controller obtains
            // the dialog through ReuseOrCreate.
            _chainQuestNameLabel.OnReuse();
            _chainQuestNameLabel.text = config.questName;

            _chainQuestFlavorLabel.OnReuse();
            _chainQuestFlavorLabel.text = config.flavorText;

            _chainQuestRewardImage.AsyncLoadSprite(config.chainQuestRewardImage);
        }
		
		public void SetupNormalQuestHeader(QuestViewConfig config)
		{
			_chainQuestHeaderContainer.SetActive(false);
			_normalQuestHeaderContainer.SetActive(true);
			  
			_questGiverImage.AsyncLoadSprite(config.questGiverImagePath);

			_questNameLabel.OnReuse();
			_questNameLabel.text = config.questName;
			
			_questFlavorLabel.OnReuse();
			_questFlavorLabel.text = config.flavorText;
		}

		public void OnViewShowBegin(GameObject view) 
		{
			// Each call builds or refreshes a child controller. The list and task collection
			// controllers are created here, so the QuestViewController refreshes that reload them
			// depend on this having run.
			_controller.PresentListCollectionViewController(_listCollectionView);
			_controller.PresentTaskCollectionViewController(_taskCollectionView);
			_controller.PresentRewardViewControllers(_questRewardsContainer);
            _controller.PresentChainQuestProgressViewController(_chainQuestProgressBarViewContainer);
		}
	}
}
