/*
 * Drives a diner NPC from taking food to leaving its table. GrabFoodFromCounter records the food
 * id and tip and pays cash. NavigateToOpenTable reserves each distinct table behind a chair
 * waypoint and keeps only the chosen one once a path is found. PlaceFoodOnTable moves the food
 * onto that table and watches the table and chair cells, so moves or destruction fire animator
 * triggers. RemoveFoodFromTable stops watching and shows the tip. The nested handler makes a
 * restarted navigation fail when the target table is gone or reserved by another NPC.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Events;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// A diner that takes one food from a counter, paying the counter's tip, reserves a table, eats
	/// or drinks, then shows the tip when the food is removed.
	/// </summary>
	[Serializable]
	public class Customer : NPC
	{
		private const int kFoodAmountGrabbedFromCounter = 1;
		/// <summary>
		/// A set, so a table reached from several chair waypoints is reserved once; after a path is
		/// found it holds only the chosen table until that is freed.
		/// </summary>
		private readonly HashSet<TableCellBehaviour> _reservedTables = new HashSet<TableCellBehaviour>();

		private const string kChairMoved = "CurrentChairMoved";
		private const string kTableMoved = "CurrentTableMoved";

		private const string kFloatingTextPrefab = "FloatingText";
		/// <summary>
		/// Places the tip text one world unit above the table or the customer.
		/// </summary>
		private static readonly Vector3 kTipTextOffset = Vector3.up * 1f;
		private GameObject _food;
		/// <summary>
		/// Zero means no food; RemoveFoodFromTable and a failed grab both reset it to zero.
		/// </summary>
		private int _foodItemId;
		private int _tipAmount;

		private TableCellBehaviour _table;
		private ChairCellBehaviour _chair;
		/// <summary>
		/// Set once in HandleAwake and compared with elapsed TimeUtils.Now time in IsDoneEating.
		/// </summary>
		private int _eatingTime;

	  	public long EatingStartTime
	  	{
	    	get; 
			private set;
		}

		public bool HasFood
		{
			get
			{
				return _foodItemId > 0;
			}
		}

		protected override void HandleAwake()
		{
			base.HandleAwake();

			if (this.HasComponent<LootCustomer>())
			{
				// Loot customers use one fixed constant; others take the schedule value for the
				// player's level, with 0 as the second argument.
				_eatingTime = GameContextModel<AppConstantsMessage, AppConstants>.Instance.LootCustomerEatingTime;
			}
			else
			{
				_eatingTime = GameContextModel<AppConstantsMessage, AppConstants>.Instance.EatingTimeSchedule.GetCurrentValue(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level, 0);
			}
		}

		protected override NavigationHandler LoadNavigationHandler()
		{
			return new CustomerNavigationHandler(this);
		}

		/// <summary>
		/// Food is removed first so the tip is shown and the table cleared. Only then are
		/// reservations dropped, before the base teardown.
		/// </summary>
		protected override void HandleNPCDestroy()
		{
			RemoveFoodFromTable();
			FreeUpReservedTables();

			base.HandleNPCDestroy();
		}

		public void StartEating()
		{
			EatingStartTime = TimeUtils.Now;
		}

		public bool IsDoneEating()
		{
			// The elapsed time is scaled by the current Time.timeScale, e.g. 10 elapsed at
			// timeScale 2 counts as 20 and passes an eating time of 15; at timeScale 0 the product
			// is 0, so the result stays false for any non-negative eating time.
			return ((TimeUtils.Now - EatingStartTime) * Time.timeScale) > _eatingTime;
		}

		public bool ShouldDrink()
		{
			// No food, or an id with no item entry, counts as eating rather than drinking.
			if (_foodItemId == 0)
			{
				return false;
			}

			var appItemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_foodItemId);
			if (appItemMessage == null)
			{
				return false;
			}

			return appItemMessage.IsDrink();
		}

		/// <summary>
		/// The table and chair are stored and watched even without food, so move and destroy
		/// triggers still fire; the carried object is destroyed once the table shows the item.
		/// </summary>
		public void PlaceFoodOnTable(TableCellBehaviour table, ChairCellBehaviour chair)
		{
			_table = table;
			_chair = chair;

			StartListeningForTableAndChairEvents();

			if (!HasFood)
			{
				return;
			}

			_table.PlaceFood(_foodItemId);

			if (_food != null)
			{
				Destroy(_food);
				_food = null;
			}
		}

		public void RemoveFoodFromTable()
		{
			// Unsubscribing reads _table and _chair, so it must run before they are cleared below.
			StopListeningForTableAndChairEvents();

			if (!HasFood)
			{
				_table = null;
				_chair = null;
				return;
			}

			// Cleared first, so the tip is shown at most once for each food grabbed.
			_foodItemId = 0;

			var tipWorldPosition = transform.position;

			// With a table, its food is removed and the tip appears there; without one, the
			// carried object is destroyed and the tip appears above the customer.
			if (_table != null)
			{
				_table.RemoveFood();
				tipWorldPosition = _table.transform.position;
			}
			else
			{
				Destroy(_food);
				_food = null;
			}

			// A tip of zero, for example a counter income of 0, shows no floating text.
			if (_tipAmount > 0)
			{
				var floatingText = string.Format(AppSharedStrings.CustomerTipStringFormat, _tipAmount);
				WorldSpaceFloatingTextViewController.Present(new WorldSpaceFloatingTextViewController(kFloatingTextPrefab, tipWorldPosition + kTipTextOffset, floatingText));
			}

			_table = null;
			_chair = null;
		}

		public bool CanFindOpenTable()
		{
			// True whenever any chair waypoint exists, even if none has a table;
			// NavigateToOpenTable checks for tables separately.
			var chairWaypoints = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair);
			return (chairWaypoints.Length > 0);
		}

		public void NavigateToOpenTable(Action<NPCWaypoint> pathFoundCallback, Action noPathFoundCallback, Action noOpenTableCallback)
		{
			if (!CanFindOpenTable())
			{
				noOpenTableCallback();
				return;
			}

			// Reservations from an earlier attempt are dropped before new ones are made.
			FreeUpReservedTables();

			var chairWaypoints = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair);
			var chairWaypointList = new List<NPCWaypoint>();

			foreach (var waypoint in chairWaypoints)
			{
				var chairWaypoint = waypoint as ChairNPCWaypoint;
				if (chairWaypoint == null || chairWaypoint.Table == null)
				{
					continue;
				}

				// HashSet.Add is false for a table already held, so a table with several chairs
				// gets one ReserveForNPC call, while each of its chairs is still a candidate.
				if (_reservedTables.Add(chairWaypoint.Table))
				{
					chairWaypoint.Table.ReserveForNPC(this);
				}

				chairWaypointList.Add(waypoint);
			}

			// Chair waypoints exist, but none is a chair with a table, so nothing was reserved.
			if (_reservedTables.Count == 0)
			{
				noOpenTableCallback();
				return;
			}

			// On success every reservation except the chosen chair's table is released, and that
			// table stays in _reservedTables.
			Action<NPCWaypoint, Vector3[]> foundCallback = (waypoint, path) =>
			{
				var chairWaypoint = waypoint as ChairNPCWaypoint;
				if (chairWaypoint != null)
				{
					FreeUpReservedTables(chairWaypoint.Table);
				}

				pathFoundCallback(waypoint);
			};

			// On failure all reservations are released before the caller is told.
			Action notFoundCallback = () =>
			{
				FreeUpReservedTables();
				noPathFoundCallback();
			};

			// On arrival the customer takes the waypoint's rotation.
			Action<NPCWaypoint> arrivedCallback = delegate(NPCWaypoint waypoint)
			{
				if (waypoint != null)
				{
					transform.rotation = waypoint.transform.rotation;
				}
			};

			var callbacks = new NPCNavigationCallbacks();
			callbacks.SetPathFoundCallback(foundCallback);
			callbacks.SetPathNotFoundCallback(notFoundCallback);
			callbacks.SetArrivedToDestinationCallback(arrivedCallback);

			NavigateToFirstPathableWaypoint(chairWaypointList.ToArray(), callbacks);
		}

		/// <summary>
		/// Unreserves each held table except excludeTable, then leaves the set holding only
		/// excludeTable when it is given. Null entries are skipped; a destroyed Unity object
		/// compares equal to null, so it is skipped as well.
		/// </summary>
		private void FreeUpReservedTables(TableCellBehaviour excludeTable = null)
		{
			foreach (var reservedTable in _reservedTables)
			{
				if (reservedTable == null)
				{
					continue;
				}

				if (excludeTable == reservedTable)
				{
					continue;
				}

				reservedTable.UnreserveFromNPC(this);
			}

			_reservedTables.Clear();

			// E.g. holding tables A, B and C with B excluded: A and C are unreserved, the set is
			// cleared, and then B is added back.
			if (excludeTable != null)
			{
				_reservedTables.Add(excludeTable);
			}
		}

		private void StartListeningForTableAndChairEvents()
		{
			// A missing Cell on the chair or table object simply skips that subscription.
			Cell chairCell = null;
			Cell tableCell = null;

			if (_chair != null)
			{
				chairCell = _chair.GetComponent<Cell>();
			}

			if (_table != null)
			{
				tableCell = _table.GetComponent<Cell>();
			}

			if (chairCell != null)
			{
				chairCell.CellTransformDidChange += HandleChairTransformChanged;
				chairCell.CellWillBeDestroyed += HandleChairWillBeDestroyed;
			}
			if (tableCell != null)
			{
				tableCell.CellTransformDidChange += HandleTableTransformChanged;
				tableCell.CellWillBeDestroyed += HandleTableWillBeDestroyed;
			}
		}

		private void StopListeningForTableAndChairEvents()
		{
			// Mirrors StartListening with the same _table and _chair, so it removes the handlers
			// from the cells they were added to.
			Cell chairCell = null;
			Cell tableCell = null;

			if (_chair != null)
			{
				chairCell = _chair.GetComponent<Cell>();
			}

			if (_table != null)
			{
				tableCell = _table.GetComponent<Cell>();
			}

			if (chairCell != null)
			{
				chairCell.CellTransformDidChange -= HandleChairTransformChanged;
				chairCell.CellWillBeDestroyed -= HandleChairWillBeDestroyed;
			}
			if (tableCell != null)
			{
				tableCell.CellTransformDidChange -= HandleTableTransformChanged;
				tableCell.CellWillBeDestroyed -= HandleTableWillBeDestroyed;
			}
		}

		private void HandleTableTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
		{
			// Return if only rotation change
			if (toTransform.position.EqualsVector3(fromTransform.position))
			{
				return;
			}
			_animator.SetTrigger(kTableMoved);
		}

		private void HandleChairTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
		{
			// Unlike the table handler, any chair transform change fires the trigger, including a
			// rotation.
			_animator.SetTrigger(kChairMoved);
		}

		private void HandleChairWillBeDestroyed(Cell sender)
		{
			// Destruction fires the same trigger as a move.
			_animator.SetTrigger(kChairMoved);
		}

		private void HandleTableWillBeDestroyed(Cell sender)
		{
			_animator.SetTrigger(kTableMoved);
		}

		public bool CanGrabFoodFromCounter(CounterCellBehaviour counter)
		{
			if (counter == null)
			{
				return false;
			}

			// A customer already holding food cannot take more; counter stock is left to
			// ServeFood.
			if (HasFood)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Takes kFoodAmountGrabbedFromCounter (1) unit. The tip is the counter's income for that
		/// quantity, paid here as the serving's event goes out; RemoveFoodFromTable shows it.
		/// </summary>
		public bool GrabFoodFromCounter(CounterCellBehaviour counter)
		{
			if (!CanGrabFoodFromCounter(counter))
			{
				return false;
			}

			// The id and tip are set before ServeFood and reset to zero if serving fails, so a
			// failed grab leaves the customer with no food and no cash.
			_foodItemId = counter.SecondaryItemId;

			_tipAmount = counter.IncomeFromServingQuantity(kFoodAmountGrabbedFromCounter);

			if (!counter.ServeFood(kFoodAmountGrabbedFromCounter))
			{
				_foodItemId = 0;
				_tipAmount = 0;
				return false;
			}

			Singleton<CurrencyManager>.Instance.AddCurrency(_tipAmount, CurrencyType.Cash);
			return true;
		}

		public void InstantiateFood(Action OnFoodInstantiated=null)
		{
			// Reuses an instantiator already on the customer; it is destroyed in the callback once
			// the item exists.
			var instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();

			instantiator.InstantiateItem(_foodItemId, newObject =>
			                             {
				_food = newObject;

				// Parent to customer or the food anchor for that customer
				var customerFoodAnchor = GetComponent<TransformHolder>();
				_food.transform.parent = transform;
				if (customerFoodAnchor != null && customerFoodAnchor.transformRef != null) {
					_food.transform.parent = customerFoodAnchor.transformRef;
				}
				// Zeroed after reparenting, so the food sits at the origin of whichever parent was
				// chosen.
				_food.transform.localPosition = Vector3.zero;

				// Customer will turn off and on this renderer based on navigation
				_food.gameObject.AddComponent<DisableRendererOnNavigationPaused>();

				Destroy(instantiator);
				instantiator = null;

				// A null callback becomes an empty delegate, so the call below works without one.
				OnFoodInstantiated = OnFoodInstantiated ?? delegate {};
				OnFoodInstantiated();
			});
		}

		/// <summary>
		/// Adds table checks when navigation toward a chair restarts; other waypoints use the base
		/// behaviour.
		/// </summary>
		private class CustomerNavigationHandler : NavigationHandler
		{
			public CustomerNavigationHandler(NPC npc) : base(npc) { }

			public override void RestartNavigation()
			{
				var chairWaypoint = _targetWaypoint as ChairNPCWaypoint;
				if (chairWaypoint == null)
				{
					base.RestartNavigation();
					return;
				}

				if (chairWaypoint.Table == null)
				{
					// The table is gone: movement is reset and resumed, then the not-found
					// callback runs, which in NavigateToOpenTable frees all reservations and calls
					// noPathFoundCallback.
					_movementHandler.Reset();
					_movementHandler.ResumeMovement();
					_navigationCallbacks.PathNotFound();
					return;
				}

				var reservedNPC = chairWaypoint.Table.NPCHoldingReservation;
				// Another NPC holds the table, so the same failure path runs; a table held by this
				// customer or by no one continues normally.
				if (reservedNPC != null && reservedNPC != _npc)
				{
					_movementHandler.Reset();
					_movementHandler.ResumeMovement();
					_navigationCallbacks.PathNotFound();
					return;
				}
				base.RestartNavigation();
			}
		}
	}
}
