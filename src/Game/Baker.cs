/*
 * Places the baker NPC on the board and picks its appliance interaction animation. Spawn tries
 * three places in turn: a free spot next to an appliance-category cell, then one next to a
 * counter-category cell, then the nearest free position to the best appliance cell. If all three
 * fail, the NPC is destroyed. ChooseApplianceInteractionAnimation stores the waypoint's appliance,
 * and StartListeningForApplianceOrCounterEvents then subscribes to that cell's transform changes.
 * Moving the cell fires the stop-animation trigger. StopListeningForApplianceOrCounterEvents
 * unsubscribes and clears the stored references.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.S8Linq;

namespace Belsavel.Game
{
	/// <summary>
	/// Animation ids returned by ChooseApplianceInteractionAnimation are read by the state machine.
	/// Zero means no appliance animation.
	/// </summary>
	[Serializable]
	public class Baker : NPC
	{
		private const String kStopApplianceAnimationParameter 	= "StopApplianceAnimation";

		private const int kBowlSpoonAnimation 					= 1;
		private const int kBowlWhiskAnimation 					= 2;
		private const int kCheckOvenAnimation					= 3;
		private const int kSmellFoodAnimation 					= 4;
		private const int kUseExpressoMachineAnimation 			= 5;
		private const int kUseMixerAnimation 					= 6;
		
		/// <summary>
		/// Cell categories passed to Cell.GetCellsWithCategory when searching for spawn spots.
		/// </summary>
		private const int kApplianceCategory                    = 20;
		private const int kCounterCategory                      = 30;
		
		/// <summary>
		/// Set by ChooseApplianceInteractionAnimation and cleared by
		/// StopListeningForApplianceOrCounterEvents; the event subscription follows whatever is
		/// stored here.
		/// </summary>
		private CookingCellBehaviour _appliance 				= null;
		private CounterCellBehaviour _counter					= null;
		
		protected override void HandleAwake() 
		{
			SetInitialPosition();
		}
		
		/// <summary>
		/// Both destroy paths unsubscribe. A second call finds both fields null and does nothing.
		/// </summary>
		void OnDestroy()
		{
			StopListeningForApplianceOrCounterEvents();
		}
		
		protected override void HandleNPCDestroy()
		{
			StopListeningForApplianceOrCounterEvents();
		}
		
		public void ReSetupStateMachine() 
		{
			SetupStateMachine();
		}
		
		public void SetInitialPosition()
		{
			// First placement orders candidate cells by distance to the board center.
			Spawn(Cell.CompareCellsByDistanceToBoardCenter);
		}
		
		public void ResetPosition()
		{
			// Respawn orders candidate cells by distance to the baker's current position, so it
			// stays close to where it was.
			Spawn(CompareCellsByDistanceToBaker);
		}

		/// <summary>
		/// Each tier runs only if the one before returned null. For example, if every appliance
		/// cell is fully surrounded but one counter has a free neighbour, the baker is moved next
		/// to that counter.
		/// </summary>
		void Spawn(Comparison<Cell> cellPriorityComparator)
		{
			var spawnPosition = FindIdealSpawnPositionForCategory(kApplianceCategory, cellPriorityComparator);
			if (spawnPosition.HasValue) 
			{
				transform.position = spawnPosition.Value;
			}
			else 
			{
				spawnPosition = FindIdealSpawnPositionForCategory(kCounterCategory, cellPriorityComparator);
				if (spawnPosition.HasValue)
				{
					transform.position = spawnPosition.Value;
				}
				else 
				{
					spawnPosition = FindSuboptimalSpawnPositionForCategory(kApplianceCategory, cellPriorityComparator);
					if (spawnPosition.HasValue)
					{
						transform.position = spawnPosition.Value;	
					}
					else 
					{
						DestroyNPC();
					}
				}
			}
		}
		
		/// <summary>
		/// Sorts a copy of the category's cells with the comparator and stops at the first cell
		/// that has any free adjacent position, returning a random one of those. Returns null when
		/// the category has no cells or none has a free neighbour.
		/// </summary>
		Vector3? FindIdealSpawnPositionForCategory(int category, Comparison<Cell> comparator) 
		{
			Vector3? spawnPosition = null;
			var cells = Cell.GetCellsWithCategory(category);
			var cellList = new List<Cell>(cells);
			cellList.Sort(comparator);
			foreach (var cell in cellList)
			{
				var positions = cell.GetFreeAdjacentPositions();
				if (!positions.IsEmpty()) 
				{
					spawnPosition = positions.Random();
					break;
				}
			}
			return spawnPosition;
		}

		/// <summary>
		/// Fallback used when no cell has a free adjacent spot: takes the best cell by the
		/// comparator and asks it for its nearest free position. An empty category returns null up
		/// front, before Min is called.
		/// </summary>
		Vector3? FindSuboptimalSpawnPositionForCategory(int category, Comparison<Cell> comparator) 
		{
			var cells = Cell.GetCellsWithCategory(category);
			if (cells.IsEmpty())
			{
				return null;
			}
			var cell = cells.Min(comparator);
			return cell.GetNearestFreePosition();
		}
		
		/// <summary>
		/// Ascending by distance from the baker, so the closest cell sorts first.
		/// </summary>
		int CompareCellsByDistanceToBaker(Cell a, Cell b) 
		{
			var distanceToA = Vector3.Distance(a.transform.position, transform.position);
			var distanceToB = Vector3.Distance(b.transform.position, transform.position);
			return distanceToA.CompareTo(distanceToB);
		}	
		
		public bool CanFindActiveAppliance()
		{
			var appliances = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Appliance);
			return appliances.Length > 0; 
		}
		
		public bool CanFindActiveCounter() 
		{
			var counters = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.BakerCounter);
			return counters.Length > 0;
		}
		
		/// <summary>
		/// The checks run in priority order. An espresso appliance always gets the espresso
		/// animation, even if it is ready to harvest; ready food beats crafting; otherwise 0 is
		/// returned.
		/// </summary>
		public int ChooseApplianceInteractionAnimation() 
		{
			// IF THE CURRENT WAYPOINT IS AN APPLIANCE, 
			// CHOOSE AN APPROPRIATE APPLIANCE INTERACTION ANIMATION BASED ON THE APPLIANCE STATE
			if (CurrentWaypoint != null && CurrentWaypoint.waypointType == NPCWaypointType.Appliance) 
			{
				var applianceWaypoint = CurrentWaypoint as ApplianceNPCWaypoint;
				// Unsubscribes from any previously stored cell before the new appliance replaces
				// it, so no old handler stays attached.
				StopListeningForApplianceOrCounterEvents();
				_appliance = applianceWaypoint.Appliance; 
				
				if (_appliance.GetApplianceType() == ApplianceType.Expresso) 
				{
					return kUseExpressoMachineAnimation;
				}
				
				if (_appliance.IsReadyToHarvest() || _appliance.IsReadyToCollect()) 
				{
					return kSmellFoodAnimation;
				}

				if (_appliance.IsCrafting()) 
				{
					return kBowlSpoonAnimation;
				}				
			}

			return 0;
		}
		
		/// <summary>
		/// Call after ChooseApplianceInteractionAnimation has stored the appliance; with nothing
		/// stored it subscribes to nothing.
		/// </summary>
		public void StartListeningForApplianceOrCounterEvents() 
		{
			var applianceCell = _appliance == null ? null : _appliance.GetComponent<Cell>();
			var counterCell = _counter == null ? null : _counter.GetComponent<Cell>();
			
			if (applianceCell != null) 
			{
				applianceCell.CellTransformDidChange += HandleApplianceTransformChanged;			
			}
			
			if (counterCell != null) 
			{
				counterCell.CellTransformDidChange += HandleCounterTransformChanged;	
			}
		}
		
		public void StopListeningForApplianceOrCounterEvents() 
		{
			var applianceCell = _appliance == null ? null : _appliance.GetComponent<Cell>();
			var counterCell = _counter == null ? null : _counter.GetComponent<Cell>();
			
			if (applianceCell != null) 
			{
				applianceCell.CellTransformDidChange -= HandleApplianceTransformChanged;			
			}
			
			if (counterCell != null) 
			{
				counterCell.CellTransformDidChange -= HandleCounterTransformChanged;
			}
			
			_appliance = null;
			_counter = null;
		}	

		/// <summary>
		/// Any move or rotation of the appliance cell interrupts the interaction animation through
		/// the animator trigger.
		/// </summary>
		void HandleApplianceTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
       	{
			_animator.SetTrigger(kStopApplianceAnimationParameter);
		}
		
		void HandleCounterTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
       	{
			_animator.SetTrigger(kStopApplianceAnimationParameter);
		}
		
		/// <summary>
		/// A cell dropped onto the baker's spot forces a respawn near its current position.
		/// </summary>
		protected override void HandleCellPlacedOnTopOfNPC(Cell cell)
		{
			ResetPosition();
     	}
	}
}
