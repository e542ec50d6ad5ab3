using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.CellBoard;
using Belsavel.Grocer;
using UnityEngine;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// Manages the state of a Grocer shop cell.
	/// </summary>
	/// <description>
	/// Grocer Shop States:
	///   Primarily the shops transition from state to state based on player actions (clicking buttons)
	///   and the passage of time.
	///
	///   1) The shop starts out associated with a Cell setup for Grocer Shops.
	///   2) When the player has purchased the shop Cell but time remains for the shop to be
	///      constructed, the Cell is put or maintained in the "Under Construction" state.
	///   3) Once time completes for construction AND the player taps on the cell, the cell
	///      transitions to the "Repairing" state.
	///   4) Once the required time for repairing the element has passed, the cell transitions
	///      to the "Fully Repaired" state.
	/// </description>
	[RequireComponent(typeof(Cell))]
	public class GrocerShopBehaviour : MonoBehaviour, IAppNotificationDataSource
	{
		/// <summary>
		/// Applied to the cell in Start.
		/// </summary>
		private const float kGrocerColliderHeight = 12;

		/// <summary>
		/// Animator parameter names. They must match the parameters in the GrocerStateMachine
		/// controller.
		/// </summary>
		private const string kIsLocked = "IsLocked";
		private const string kIsUnderConstructionState = "IsUnderConstruction";
		private const string kIsBeingBuilt = "IsBeingBuilt";
		private const string kIsFullyBuilt = "IsFullyBuilt";
		private const string kIsReadyForTapping = "IsReadyForTapping";
		private const string kIsFullyStocked = "IsFullyStocked";

		private AppCell _cell;
		private Animator _animator;

		private GrocerRepairModel _repairModel;

		/// <summary>
		/// Starts with an empty delegate so it can be raised without a null check.
		/// </summary>
		public event Action<Type> StateChanged = delegate { };
		/// <summary>
		/// Set only by HandleStateEntered, and null until the animator first enters a grocer state.
		/// </summary>
		public Type CurrentStateType { get; private set; }

		public GrocerElementInventoryModel GrocerModel { get { return GrocerInventoryManager.Instance.GetGrocerElementModel(ItemId); } }


		/// <summary>
		/// The time left for the Grocer Model to morph into it's finished state.
		/// Can return a negative value. 
		/// </summary>
		public long TimeLeft { get { return _repairModel.TimeLeft; } }
		public long Maturity { get { return _repairModel.BuildMaturity; } }
		
		public bool NeedsParts { get { return _repairModel.NeedsParts; } }
		public int BuyAllCost { get { return _repairModel.BuyAllCost; } }
		public ConstructablePartList PartsForRepair{ get { return _repairModel.PartsForRepair; }}
		public float RepairProgress { get { return _repairModel.TimeProgress; } }
		public int ProratedFertilizeCost { get { return _repairModel.ProratedFertilizeCost; } }
		
		public ulong CellId { get { return _cell.CellId; } }
		public Transform GrocerPivot { get { return _cell.pivot; } }
		public int ItemId { get { return _cell.item.ItemId; } }
		public string ItemName { get { return _repairModel.ItemName; } }
		public string GuideThumbnail { get { return _repairModel.GuideThumbnail; } }
		public string GuideName {  get { return _repairModel.GuideName; } }
		public string GuideJobName {  get { return _repairModel.GuideJobName; } }
		// Locked Related
		public string LockedMessageHeader { get { return _repairModel.LockedMessageHeader; } }
		public string LockedMessage { get { return _repairModel.LockedMessage; } }
		public int MinLevel { get { return _repairModel.MinLevel; }}
		public int MinExpansion { get { return _repairModel.MinExpansion; } }
		public int UserExpansionCount { get { return _repairModel.UserExpansionCount; } }
		
		public bool IsLevelRequirementMet { get { return _repairModel.IsLevelRequirementMet; } }
		public bool IsExpansionRequirementMet { get { return _repairModel.IsExpansionRequirementMet; } }
		public bool IsUnlocked { get { return _repairModel.IsUnlocked; } }

		public GrocerInventoryModel GetReorderedSharedGrocerModel()
		{
			return GrocerInventoryManager.Instance.ReorderSharedGrocerModel(CellId, ItemId);
		}

		

		private string AnimatorControllerName { get { return "GrocerStateMachine"; } }


		public bool BuyAllParts()
		{
			return _repairModel.BuyAllParts();
		}

		public int BuyAllPartsCurrencyMissing { get { return _repairModel.BuyAllPartsCurrencyMissing; } }
		

		public bool RepairItem()
		{
			return _repairModel.RepairItem();
		}

		
		public bool FertilizeRepair() 
		{
			return _repairModel.FertilizeRepair();
		}

		/// <summary>
		/// Returns the scheduled notifications for a new item in a grocer shop (soap on a rope electric boogaloo edition)
		/// Most shops just need one simple notification when their built, except the Batty Battery Brigade grocer.
		/// The Batty Battery Brigade grocer stocks items that can need to be restocked, and would like the ability
		/// to have a notification on that.
		/// </summary>
		/// <returns>The scheduled notification.</returns>
		public List<AppScheduleLocalNotification> GetScheduledNotification()
		{
			var messages = new List<AppScheduleLocalNotification>();

			// Returns only one kind of notification. While the shop is being built it is a single
			// construction notice, with TimeLeft narrowed from long to int. Otherwise it is the
			// grocer model's restocking notifications.
			if (_cell.IsBeingBuilt()) 
			{
				messages.Add(
					new AppScheduleLocalNotification(
						LocalNotificationPriority.kGrocerRepaired,
						LocalNotificationCategory.kConstruction,
						(int)TimeLeft,
						0,
						AppNotificationStringKeys.kGrocerConstructed,
						ItemName
					)
				);

			}
			else 
			{
				messages.AddRequiredRange(GrocerModel.GetRestockingNotifications());
			}

			return messages;
		}

		public void TapToFinishBuilding()
		{
			// Records the tap as a change event and announces the item as owned, then moves the
			// animator to fully built.
			var changeEvent = new TapOnConstructedCellChangeEventMessage(_cell.CellId, _cell.ItemId);
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			EventManager.BroadcastEvent(new UpdateHaveItemEvent(_cell.ItemId));
			_animator.SetTrigger(kIsFullyBuilt);
		}


		/// <summary>
		/// The repair model must exist before SetupStateMachine, which reads IsUnlocked and
		/// TimeLeft from it. Every subscription here is undone in OnDestroy.
		/// </summary>
		void Start()
		{
			_cell = gameObject.GetRequiredComponent<AppCell>();
			_cell.SetItemColliderHeight(kGrocerColliderHeight);
			_cell.item.CellItemLoaded += HandleCellItemLoaded;
			_repairModel = new GrocerRepairModel(_cell.CellId, _cell.item.ItemId);
			_repairModel.OnRepairDelegate += OnRepairDelegate;
			GrocerViewController.OnGrocerClosed += OnGrocerClose;
			SetupStateMachine();
		}

		private void HandleCellItemLoaded()
		{
			// Receivers read CurrentStateType when this message arrives, so it is deferred to the
			// end of the frame.
			StartCoroutine(NotifyGrocerShopInitializedAsync());
			SetColliderValues();
		}

		private void SetColliderValues()
		{
			// Only a BoxCollider on the loaded item is used. Without one, the cell's bounding
			// volume is left as it was.
			var colliderRef = _cell.item.LoadedItem.gameObject.GetComponent<BoxCollider>();
			if (colliderRef != null)
			{
				_cell.SetItemBoundingVolume(colliderRef);

				// we want the cell work with this box, but the item collides on its own.
				colliderRef.enabled = false;
			}
		}

		private IEnumerator NotifyGrocerShopInitializedAsync() {
			yield return new WaitForEndOfFrame();
			gameObject.BroadcastMessage(
				"GrocerShopInitialized",
				this,
				SendMessageOptions.DontRequireReceiver
			);
		}

		void OnDestroy()
		{
			// _repairModel is created in Start. If Start never ran, there are no subscriptions to
			// undo.
			if (_repairModel == null) return;
			
			if (_cell != null && _cell.item != null)
			{
				_cell.item.CellItemLoaded -= HandleCellItemLoaded;
			}
			_repairModel.OnRepairDelegate -= OnRepairDelegate;
			_repairModel = null;
			GrocerViewController.OnGrocerClosed -= OnGrocerClose;
			CleanupStateMachine();
		}

		void OnRepairDelegate()
		{
			_animator.SetTrigger(kIsBeingBuilt);	
		}


		/// <summary>
		/// The stock flag is refreshed only when the grocer view closes, and only for fully built
		/// shops.
		/// </summary>
		private void OnGrocerClose()
		{
			if (_cell.IsFullyBuilt()) {
				UpdateGrocerFullyStocked();
			}
		}

		public void OnIsFullyBuilt()
		{
		}

		#region StateMachineSetup
		
		private void SetupStateMachine()
		{
			// Each shop assigns its own instantiated copy of the controller loaded from Resources.
			_animator = gameObject.GetOrAddComponent<Animator> ();
			_animator.runtimeAnimatorController = GameObject.Instantiate (Resources.Load<RuntimeAnimatorController> (AnimatorControllerName));
			var grocerStateMachineBehaviours = _animator.GetBehaviours<GrocerStateMachineBehaviour>();
			foreach (var grocerStateMachineBehaviour in grocerStateMachineBehaviours) {
				grocerStateMachineBehaviour.Grocer = this;
				grocerStateMachineBehaviour.StateEntered += HandleStateEntered;
			}

			// The order sets priority: locked, then under construction, then being built. Ready
			// for tapping needs both elapsed time (negative TimeLeft) and a pending tap. Anything
			// else starts fully built.
			if (!_repairModel.IsUnlocked)
			{
				_animator.SetTrigger(kIsLocked);
			}
			else if (_cell.IsUnderConstruction())
			{
				_animator.SetTrigger(kIsUnderConstructionState);
			}
			else if (_cell.IsBeingBuilt())
			{
				_animator.SetTrigger(kIsBeingBuilt);
			}	
			else if (TimeLeft < 0 && _cell.NeedsTap)
			{
				_animator.SetTrigger(kIsReadyForTapping);
			}
			else
			{
				_animator.SetTrigger(kIsFullyBuilt);
			}
		}

		void CleanupStateMachine()
		{
			if (_animator == null) return;
			var grocerStateMachineBehaviours = _animator.GetBehaviours<GrocerStateMachineBehaviour>();
			if (grocerStateMachineBehaviours == null) return;
			
			for (int i = 0; i < grocerStateMachineBehaviours.Length; i++) {
				var behaviour = grocerStateMachineBehaviours[i];
				behaviour.StateEntered -= HandleStateEntered;
			}

			// SetupStateMachine adds the Animator again if it is missing.
			gameObject.RemoveComponent<Animator>();
		}

		private void HandleStateEntered(Type stateType)
		{
			// Re-entering the same state type raises no StateChanged.
			if (stateType != CurrentStateType)
			{
				CurrentStateType = stateType;
				StateChanged(stateType);
			}
		}

		public void UpdateGrocerFullyStocked()
		{
			_animator.SetBool(kIsFullyStocked, IsGrocerFullyStocked());
		}

		private bool IsGrocerFullyStocked()
		{
			// A restock time equal to now counts as fully stocked.
			return (GrocerModel.GetTimeAtFullyRestocked() <= Core.TimeUtils.Now);
		}
		
		#endregion
	}
}
