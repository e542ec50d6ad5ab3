/*
 * Drives the order board cell on the map. Awake binds the cell, item message, food flying manager,
 * tap sound and animator, then subscribes to board state events and to food flying events. Each
 * board state event sets one animator trigger. Once the cell's item loads, the flight anchor and a
 * completion particle effect are attached to it. Update advances the flight each frame, and when
 * this board's flight completes, the food object is destroyed and the particles are replayed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Items;
using Belsavel.CellBoard;
using Belsavel.Audio;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game
{
	[RequireComponent(typeof(AppCell))]
	public class OrderBoardBehaviour : MonoBehaviour, IAppNotificationDataSource {
		/// <summary>
		/// Overwritten in Awake from the required AppCell component, so any inspector value is
		/// replaced.
		/// </summary>
		public AppCell _cell;
		public FoodFlyingManager _flyingFood;
		const string kIdleStateParameterName = "IsIdle";
		const string kBoxingStateParameterName = "IsBoxing";
		const string kFinishedStateParameterName = "IsFinished";
		const string kLockedStateParameterName = "IsLocked";
		const string kParticleSystemPrefabPath = "BundledContent/Particles/particle_prefabs/OrderboardFoodFlyComplete";

		/// <summary>
		/// The empty default delegate lets OnObjectTapEnded raise the event when nothing is
		/// subscribed.
		/// </summary>
		public event Action OrderBoardWasTapped = delegate {};

		private Animator _animator;
		private ParticleSystem particles;
        
		protected virtual string AnimatorControllerName {
			get {
				return "OrderBoardStateMachine";
			}
		}

        const string orderboardTapSound = "sfx_pantry.ogg";
        public AppItemMessage ItemMessage { get; private set; }

		void Awake() {
			this._cell = gameObject.GetRequiredComponent<AppCell>();
			this.ItemMessage = AppItemList.Instance.LoadById(this._cell.ItemId);
            this._cell.CellItemLoaded += this.OnCellItemLoaded;
            
			ItemInstantiator instantiator = this.gameObject.GetOrAddComponent<ItemInstantiator>();
			this._flyingFood = new FoodFlyingManager(this._cell, instantiator, true);
			// FoodFlyingComplete is static and fires for every manager, which is why
			// FlyingAnimationComplete compares the manager it receives.
			FoodFlyingManager.FoodFlyingComplete += this.FlyingAnimationComplete;
            AudioOnObjectTapEnded tapSoundComponent = this.gameObject.GetOrAddComponent<AudioOnObjectTapEnded>();
            tapSoundComponent.AudioFilename = orderboardTapSound;
            // The animator is set up before subscribing to board state events, because each of
            // those handlers sets a trigger on _animator.
            SetupStateMachine();
            OrderBoardManager.OrderBoardDoneProcessing += this.HandleOrderBoardDoneProcessing;
            OrderBoardManager.OrderBoardProcessingOrders += this.HandleOrderBoardProcessingOrders;
            OrderBoardManager.OrderBoardReadyToProcess += this.HandleOrderboardReadyToProcess;
            OrderBoardManager.OrderBoardLocked += this.HandleOrderboardLocked;
            HarvestCookingCraftModel.OrderBoardFoodFlyingStart += this.HandleOrderBoardFoodFlyingStart;
        }

		/// <summary>
		/// Every subscription made in Awake is removed here, so no event keeps calling a destroyed
		/// board.
		/// </summary>
		void OnDestroy () {
            OrderBoardManager.OrderBoardDoneProcessing -= this.HandleOrderBoardDoneProcessing;
            OrderBoardManager.OrderBoardProcessingOrders -= this.HandleOrderBoardProcessingOrders;
            OrderBoardManager.OrderBoardReadyToProcess -= this.HandleOrderboardReadyToProcess;
            OrderBoardManager.OrderBoardLocked -= this.HandleOrderboardLocked;
            HarvestCookingCraftModel.OrderBoardFoodFlyingStart -= this.HandleOrderBoardFoodFlyingStart;
			FoodFlyingManager.FoodFlyingComplete -= this.FlyingAnimationComplete;
			// The cell component may already be destroyed during teardown, so its event is
			// detached only while it still exists.
			if (this._cell != null) {
                this._cell.CellItemLoaded -= this.OnCellItemLoaded;
			}
		}

        void OnCellItemLoaded (Belsavel.CellBoard.Cell cell) {
			// A marked transform on the loaded item is preferred as the food anchor; without one,
			// the cell pivot is used.
			Transform transformReference = TransformHolder.GetTransformReference (this._cell.item.gameObject);
			if(transformReference != null){
				this._flyingFood._foodAnchor = transformReference;
			}
			else{
				this._flyingFood._foodAnchor = this._cell.pivot;
			}
            
			GameObject particleObject = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load(kParticleSystemPrefabPath));
			if(particleObject != null){
				// Parenting with worldPositionStays false places the effect at the anchor's local
				// origin, and it stays stopped until a flight completes.
				particleObject.transform.SetParent(_flyingFood._foodAnchor, false);
				particles = particleObject.GetComponent<ParticleSystem>();
				particles.Stop();
			}
		}

		void SetupStateMachine() {
            _animator = this.gameObject.GetOrAddComponent<Animator>();
			// The controller is instantiated so each board gets its own copy, and its state
			// machine behaviours then receive this board as their cell.
			_animator.runtimeAnimatorController = UnityEngine.Object.Instantiate<RuntimeAnimatorController>(Resources.Load<RuntimeAnimatorController>(AnimatorControllerName));
            OrderBoardStateMachineBehaviour[] behaviours = _animator.GetBehaviours<OrderBoardStateMachineBehaviour>();
            foreach (OrderBoardStateMachineBehaviour behaviour in behaviours) {
                behaviour.OrderBoardCell = this;
            }
        }

		void Update() {
			if (this._flyingFood != null) {
				this._flyingFood.UpdateAnimation();
			}
		}

		void OnObjectTapEnded () {
            OrderBoardWasTapped();
        }

		void HandleOrderboardReadyToProcess() {
            this._animator.SetTrigger(kIdleStateParameterName);
        }
        
        void HandleOrderBoardProcessingOrders() {
            this._animator.SetTrigger(kBoxingStateParameterName);
        }
        
        void HandleOrderBoardDoneProcessing() {
            this._animator.SetTrigger(kFinishedStateParameterName);
        }

		void HandleOrderboardLocked() {
			this._animator.SetTrigger(kLockedStateParameterName);
		}
        
        /// <summary>
        /// Sets the start point, resets the flight time to zero and records the item id on this
        /// board's manager.
        /// </summary>
        void HandleOrderBoardFoodFlyingStart(int itemId, Vector3 startPos) {
            this._flyingFood._foodAnimationStartPoint = startPos;
            this._flyingFood._foodAnimationTime = 0.0f;
            this._flyingFood.SecondaryItemId = itemId;
        }

        public List<AppScheduleLocalNotification> GetScheduledNotification()
		{
			List<AppScheduleLocalNotification> list = new List<AppScheduleLocalNotification>();
			for (int i = 0; i < OrderBoardManager.Instance.GetSlotCount(); i++) {
				AppOrderSlot orderSlotForIndex = OrderBoardManager.Instance.GetOrderSlotForIndex(i);
				// Cooldowns of 0, 120 and 45 on three slots give two notifications, with 120 and
				// 45 as time remaining and each slot's Id as notification id. Cooldown is a long
				// narrowed to int here.
				if (orderSlotForIndex.Cooldown > 0) {
					list.Add(new AppScheduleLocalNotification(LocalNotificationPriority.kOrderBoardNewOrderReminder, LocalNotificationCategory.kOrderBoard, (int)orderSlotForIndex.Cooldown, orderSlotForIndex.Id, AppNotificationStringKeys.kOrderboardNewOrderReminder, new object[0]));
				}
			}
			return list;
		}

		public void FlyingAnimationComplete(FoodFlyingManager manager)
		{
			if (manager == _flyingFood) {
				UnityEngine.Object.Destroy (_flyingFood._food);
				if (particles != null) {
					particles.Stop ();
					// Stopping first makes Play restart the effect from its beginning even while
					// it is still running.
					particles.Play ();
				}
			}
		}
	}
}
