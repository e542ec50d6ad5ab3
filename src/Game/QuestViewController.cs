/*
 * Controls the quest dialog. It tracks which entry of the visible quest list is selected, pushes
 * that quest's data into QuestView, and owns the list, task, reward and chain-progress child
 * controllers. Present queues ShowView; ShowView hides the HUD, configures the views and shows the
 * dialog, and OnViewShowBegin wires the quest-completion listeners. OnViewDismiss reverses the
 * HUD, listener and component setup. Selection changes go through OnActiveQuestSelected, which
 * refreshes every part. The class is also the delegate of the reward controller pool, which sizes
 * and fills itself from the selected quest's rewards.
 */
using System.Collections.Generic;

using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.QuestActions;
using Belsavel.Rewards;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.Game {

public class QuestViewController : IViewControllerPoolDelegate<RewardViewController>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideEndSubscriber, IViewDismissSubscriber {

	private const string _chainQuestProgressBarPrefab = "QuestChainProgressView";

	private QuestListCollectionViewController _questListCollectionViewController;
	private QuestTaskCollectionViewController _taskViewController;

	private QuestView _questView;
	private QuestDebugView _questDebugView;

	private ReusableDialog _reusableView;

	private ViewControllerPool<RewardViewController> _rewardViewControllerPool;

	private ChainProgressBarViewController _chainProgressBarViewController;

	/// <summary>
	/// This is an index into ActiveQuests, not a quest id; SelectedQuestId maps it back to an id.
	/// </summary>
	private int _selectedQuestIndex;
	/// <summary>
	/// Set when a new quest is selected, so that dismissal triggers a quest UI status update; it is
	/// reset on every show.
	/// </summary>
	private bool _shouldRefreshQuestListOnDismiss;
	private string _postDismissAction;

	private bool _isChainQuestSelected;

	private int _chainQuestProgress;
	private int _chainQuestProgressGoal;
	private string _chainQuestRewardImage;

	private GameObject _rewardsParent;

	public QuestViewController(int selectedQuestId) {
		// This runs before the dialog exists, so it reads the visible quest list at construction
		// time.
		_selectedQuestIndex = FindIndexById(selectedQuestId);
		_rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
		_chainProgressBarViewController = new ChainProgressBarViewController(_chainQuestProgressBarPrefab);
	}

	public static void Present(QuestViewController controller, ViewPresentation type) {
		Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
	}

	private void ShowView()
	{
		Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

		ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestDialog",delegate(ReusableDialog view) {
			// The Hidden HUD state is pushed once per show and removed again in OnViewDismiss.
			Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
			
			_reusableView = view;
			// _questView must be set before RefreshQuestView, which configures it.
			_questView = view.GetOrAddComponent<QuestView>();
			RefreshQuestView();

			_questDebugView = QuestDebugView.GetOrAddDebugView(view.gameObject);
			RefreshQuestDebugView();

			view.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
			view.GetOrAddComponent<SnapshotRemovalBehavior>();

			_shouldRefreshQuestListOnDismiss = false;

			// Subscribing before Show lets OnViewShowBegin, OnViewHideEnd and OnViewDismiss fire
			// for this showing.
			_reusableView.SubscribeToViewEvents(this);
			_reusableView.Show();
			
			
		});
	}

	public void Dismiss(string postDismissActionMsg) {
		// The stored action runs in OnViewHideEnd, after the hide finishes.
		_postDismissAction = postDismissActionMsg;
		if (_reusableView != null)
		{
			_reusableView.Hide();
		}
	}

	private void AddListeners() {
		QuestManager.OnQuestComplete += OnQuestComplete;
		QuestManager.OnExpiredQuestComplete += OnExpiredQuestComplete;
	}

	private void RemoveListeners() {
		QuestManager.OnQuestComplete -= OnQuestComplete;
		QuestManager.OnExpiredQuestComplete -= OnExpiredQuestComplete;
	}

	public List<IQuest> ActiveQuests {
		get {
			return Singleton<VisibleQuestList>.Instance.QuestList;
		}
	}

	public int SelectedActiveQuestIndex {
		get {
			return _selectedQuestIndex;
		}
	}

	public List<IQuestTask> SelectedQuestTasks {
		get {
			return SelectedQuest.Tasks;
		}
	}

	private int SelectedQuestId {
		get {
			return ActiveQuests[_selectedQuestIndex].Id;
		}
	}

	/// <summary>
	/// The quest is resolved through QuestManager by id on every access rather than cached.
	/// </summary>
	private IQuest SelectedQuest {
		get {
			return Singleton<QuestManager>.Instance.LoadQuestById(SelectedQuestId);
		}
	}

	public void OnActiveQuestSelected(int index) {
		_selectedQuestIndex = index;
		RefreshCurrentQuest();
	}

	/// <summary>
	/// Returns 0 both for -1 and for an id absent from the list. For example, with quest ids [7,
	/// 12, 30], id 12 gives 1 and id 99 gives 0.
	/// </summary>
	private int FindIndexById(int questId) {
		if (questId == -1) 
		{
			return 0;
		}

		int index = 0;
		foreach(IQuest questItem in ActiveQuests) {
			if (questItem.Id == questId) {
				return index;
			}
			index++;
		}

		return 0;
	}

	private void RefreshCurrentQuest() {
		// The guard makes a selection that arrives before the first ShowView callback do nothing.
		if (_questView != null) {
			RefreshQuestView();
			RefreshQuestDebugView();
			RefreshSelectedQuestUI();
			RefreshQuestListCollectionViewController();
			RefreshTaskCollectionViewController();
			_rewardViewControllerPool.Refresh();
		}
	}

	private void RefreshSelectedQuestUI() {
		// New quests are reported to QuestUIManager and others are marked seen. An expired quest
		// also passes DismissDialog as a callback to QuestUIManager.
		if (SelectedQuest.IsNew) {
			Singleton<QuestUIManager>.Instance.OnNewQuestSelected(SelectedQuest);
			_shouldRefreshQuestListOnDismiss = true;
		} else {
			Singleton<QuestUIManager>.Instance.MarkQuestSeen();
		}

		if (SelectedQuest.IsExpired) {
			Singleton<QuestUIManager>.Instance.OnExpiredQuestSelected(SelectedQuest, DismissDialog);
		}
	}

	public void OnViewShowBegin(GameObject view) {
		RefreshSelectedQuestUI();
		if(SelectedQuest.IsNew) {
			RefreshQuestListCollectionViewController();
		}
		// Listeners are added on show begin and removed on dismiss, so completion events only hide
		// this dialog while it is up.
		AddListeners();
	}

	public void OnViewHideEnd(GameObject view) {
		if (string.IsNullOrEmpty(_postDismissAction) == false) {
			Singleton<QuestActionManager>.Instance.PerformAction(_postDismissAction);
		}
	}

	public void OnViewDismiss(GameObject view) {
		// Cleanup mirrors ShowView: it clears the reward controllers, pops the hidden HUD state
		// and drops the queued ShowView entry, then detaches the behaviours and events.
		_rewardViewControllerPool.Clear();
		Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
		Singleton<ViewPresentationManager>.Instance.Remove(ShowView); 

		Singleton<QuestUIManager>.Instance.MarkQuestSeen();

		if (_shouldRefreshQuestListOnDismiss) {
			Singleton<QuestUIManager>.Instance.OnQuestUIStatusUpdate();
		}

		RemoveListeners();
		_reusableView.RemoveComponent<AndroidBackDefaultHideBehavior>();
		_reusableView.RemoveComponent<SnapshotRemovalBehavior>();
		
		_reusableView.UnsubscribeToViewEvents(this);
		_reusableView = null;
	}

	/// <summary>
	/// Any completed quest, expired or not, hides this dialog; the quest argument is ignored.
	/// </summary>
	private void OnExpiredQuestComplete(IQuest quest) {
		DismissDialog();
	}

	private void OnQuestComplete(IQuest quest) {
		DismissDialog();
	}

	private void DismissDialog() {
		if (_reusableView != null)
		{
			_reusableView.Hide();
		}
	}

	private void RefreshQuestView() {

		// Fetch quest chain data
		_chainQuestProgress = 0;
		_chainQuestProgressGoal = 0;
		_chainQuestRewardImage = null;

		// The chain fields are reset above on every refresh, so a normal quest does not carry the
		// previous chain quest's progress or reward image.
		_isChainQuestSelected = Singleton<QuestManager>.Instance.IsChainQuest(SelectedQuest);
		if (_isChainQuestSelected) {
			QuestChain chain = Singleton<QuestManager>.Instance.FindQuestChain(SelectedQuest);
			_chainQuestProgress = chain.IndexInChainQuest(SelectedQuest);
			_chainQuestProgressGoal = chain.ChainQuestLength;
			_chainProgressBarViewController.SetProgressData(_chainQuestProgress, _chainQuestProgressGoal);

			// The reward image stays null when the chain reward item is not found.
			AppItemMessage rewardItemMsg = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(chain.ChainRewardItemId);
		   	if (rewardItemMsg != null) {
            	_chainQuestRewardImage = rewardItemMsg.CellBoardItem.thumbnail;
            }
		}

		// Configure also hands this controller to QuestView, which needs it in OnViewShowBegin.
		_questView.Configure(new QuestViewConfig() {
			controller = this,
			questName = SelectedQuest.GetData().title,
			flavorText = SelectedQuest.GetData().detailsView.text,
			questGiverImagePath = SelectedQuest.GetData().detailsView.image,
			isChainQuest = _isChainQuestSelected,
			chainQuestRewardImage = _chainQuestRewardImage
		});
	}

	private void RefreshQuestDebugView() {
		if (_questDebugView != null) {
			_questDebugView.Configure(new QuestDebugViewConfig() {
				questId = SelectedQuestId
			});
		}
	}

	public void PresentListCollectionViewController(QuestListCollectionView view)
	{
		_questListCollectionViewController = new QuestListCollectionViewController(view, this);
		_questListCollectionViewController.ReloadData();
	}

	public void PresentTaskCollectionViewController(QuestTaskCollectionView view)
	{
		_taskViewController = new QuestTaskCollectionViewController(view, this);
		_taskViewController.ReloadData();
	}

	private void RefreshQuestListCollectionViewController() {
		_questListCollectionViewController.ReloadData();
	}

	private void RefreshTaskCollectionViewController() {
		_taskViewController.ReloadData();
	}

	public void PresentRewardViewControllers(GameObject rewardsParent)
	{
		_rewardsParent = rewardsParent;
		// _rewardsParent must be set before the refresh, because MakePoolableViewController
		// parents new reward controllers under it.
		_rewardViewControllerPool.Refresh();
	}

	public void PresentChainQuestProgressViewController(GameObject chainViewParent) {
		_chainProgressBarViewController.ShowView(chainViewParent);
	}

	public RewardViewController MakePoolableViewController(int index)
	{
		// index is a position in the selected quest's Rewards, and PoolCount supplies the count.
		IReward reward = SelectedQuest.Rewards[index];
		return new RewardViewController(_rewardsParent, "QuestRewardView", reward);
	}
	
	public void ConfigurePoolableViewController(RewardViewController viewController, int index) 
	{
		// Reused controllers get the reward at their new index instead of being rebuilt.
		viewController.Reward = SelectedQuest.Rewards[index];
	}

	public int PoolCount
	{
		get
		{
			return SelectedQuest.Rewards.Count;
		}
	}
}
}
