/*
 * Supplies the timed order list to the collection view and turns element button presses into
 * actions. Present configures the view, which then asks this controller for the element count,
 * names, sizes and per element data; OnSetupElement builds a TimedOrderSetItemViewData for each
 * order from the order set UI source. Buying with favor checks expiry first, then tracks the tap,
 * tries the purchase and either reloads the element or opens the not enough gems view. Results are
 * reported through three listener properties.
 */
using System;

using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Game.Items;
using Belsavel.Items;

using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

using Belsavel.JalneLio;

namespace Belsavel.Game
{
	public class TimedOrderSetItemCollectionViewController : ICollectionElementDataProvider<IAppTimedOrder>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
	    private const string kTrackingViewDetail = "TimedOrderBuy";

	    /// <summary>
	    /// Listeners start as empty actions and setting null restores an empty one, so they can be
	    /// called without null checks.
	    /// </summary>
	    private System.Action<IAppTimedOrder> _listenerOnItemPerformAction = (a) => { };
	    public System.Action<IAppTimedOrder> ListenerOnItemPerformAction
        {
            set { _listenerOnItemPerformAction = value ?? ((a) => { }); }
        }

        private System.Action<IAppTimedOrder> _listenerOnItemBuy = (a) => { };
	    public System.Action<IAppTimedOrder> ListenerOnItemBuy
        {
            set { _listenerOnItemBuy = value ?? ((a) => { }); }
        }
        
        private System.Action _listenerOnExpiredBuy = () => { };
	    public System.Action ListenerOnExpiredBuy
        {
            set { _listenerOnExpiredBuy = value ?? (() => { }); }
        }

		private TimedOrderSetItemCollectionView _view;
		private IAppTimedOrderSetUI _dataSource;

		public TimedOrderSetItemCollectionViewController(TimedOrderSetItemCollectionView view, IAppTimedOrderSetUI dataSource)
		{
			_dataSource = dataSource;
			_view = view;
		}

        public static void Present(TimedOrderSetItemCollectionViewController controller)
        {
        	controller.ShowView();
        }

		private void ShowView()
		{
         	_view.Configure(this);
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			TimedOrderSetItemView buttonView = element as TimedOrderSetItemView;
            
            IAppTimedOrder order = GetElementData(element.Index);
            ItemRequirement requirement = order.GetAnyRequirement();

			TimedOrderSetItemViewData data = new TimedOrderSetItemViewData();
            // Completed and InProgress are exclusive and both false during cooldown; a fulfilled
            // order off cooldown gives IsCompleted true and InProgress false, while any order on
            // cooldown gives only IsOnCooldown true.
            data.IsCompleted = order.IsFulfilled && !_dataSource.IsOnCooldown();
            data.InProgress = !order.IsFulfilled &&  !_dataSource.IsOnCooldown(); 
            data.IsOnCooldown = _dataSource.IsOnCooldown();
			data.FavorCostSpeedUp = _dataSource.GetFavorSpeedupCostForOrder(order.Key);
			// Shows fulfilled over required, such as 2/5 for two of five items.
			data.QuantityLabel = string.Format("{0}/{1}", requirement.GetFulfilledCount(), requirement.GetRequiredCount());
            data.ActionLabel = CookLabelForAppliance(requirement.ItemId);
			data.ItemImageName = requirement.Thumbnail;
            // The view calls these with its own index, which the handlers map back to an order
            // through GetElementData.
            data.PerformAction = PerformAction;
			data.BuyItem = BuyItem;
			
			buttonView.Configure(data);
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
			
		}
		
		public int GetElementsCount()
		{
			// An expired set shows no elements, even if orders remain.
			if(_dataSource.IsExpired())
				return 0;
			else
			{
				return _dataSource.GetCurrentOrders().Count;
			}
		}
		public string GetElementName(int index)
		{
			return "TimedOrderSetCell";
		}
		public string GetStandinName(int index)
		{
			return "----------";
		}
		/// <summary>
		/// Every element takes the grid cell size as both its size and minimum size, with no
		/// flexible growth.
		/// </summary>
		public Size GetElementSize(int index)
		{
			return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
		}
		public Size GetElementMinSize(int index)
		{
			return new Size(_view.Layout.cellSize.x, _view.Layout.cellSize.y);
		}
		public int GetElementFlexibleWidth(int index)
		{
			return 0;
		}
		public int GetElementFlexibleHeight(int index)
		{
			return 0;
		}
		public IAppTimedOrder GetElementData(int index)
		{
			// Reads the current orders on each call, so an index refers to the list at the moment
			// of use.
			return _dataSource.GetCurrentOrders()[index];
		}
		

        private void PerformAction(int index)
        {
            _listenerOnItemPerformAction(GetElementData(index));
        }
		
		private void BuyItem(int index)
		{
		    // An expired set shows the expired message and makes no purchase or tracking.
		    if (PresentExpiredMessageIfPossible())
		        return;

			TimedOrderTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
			if(trackData != null){
				trackData.ChannelName = "GemSpend";
				trackData.ViewName = "FinishOneButton";
				trackData.Action = "Click";
				trackData.OrderSetDifficulty = _dataSource.GetScheduleIndex();
				trackData.Send();
			}
			
			IAppTimedOrder order = GetElementData(index);

			// On success the element is reloaded before the listener gets the order again by
			// index, so it sees the updated data.
			bool purchaseSuccessful = _dataSource.CompleteOrderWithFavor(order.Key);
			if(purchaseSuccessful)	
			{
		 		_view.ReloadIndex(index);
                _listenerOnItemBuy(GetElementData(index));
			}
            else
			{
				// On failure the gem shortfall for this order sets the cost shown in the not
				// enough gems view, with IAP tracking filled when available.
				int cost = _dataSource.GetMissingFavorSpeedupCostForOrder(order.Key);
				
				S8LogIAPTrackData iapTrackData = S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>("com.belsavel.prod.iapv2");
				if(iapTrackData != null)
				{
					iapTrackData.ViewDetail = kTrackingViewDetail;
					iapTrackData.TargetItemId = order.GetAnyRequirement().ItemId;
				}
				
	        	NotEnoughGemsViewController viewController = new NotEnoughGemsViewController(cost, iapTrackData);
	            NotEnoughGemsViewController.Present(viewController, ViewPresentation.Immediate);
			}		
		}

        private bool PresentExpiredMessageIfPossible()
        {
            if (_dataSource.IsExpired())
            {
                System.Action onConfirmAction = OnConfirmExpiredBuy;
                AppStrings strings = GameContextModel<AppStringsMessage, AppStrings>.Instance;
                // Confirming the message calls the expired buy listener through
                // OnConfirmExpiredBuy.
                MessageViewController.Present(new MessageViewController(
                    strings.StringForKey("TIMED_ORDER_SET:EXPIRED_HEADER"), strings.StringForKey("TIMED_ORDER_SET:EXPIRED_BODY"),
                    "MessageDialog", null, null, onConfirmAction, null, false), ViewPresentation.Immediate);
                return true;
            }
            return false;
        }

        private void OnConfirmExpiredBuy()
        {
            _listenerOnExpiredBuy();
        }
        
        /// <summary>
        /// Falls back to the default cook label when the item is unknown, has no appliance data or
        /// label key, or the key gives an empty string.
        /// </summary>
        public string CookLabelForAppliance(int itemId)
        {
            AppItemMessage item = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance[itemId]; 
            if (item == null)
            {
                return AppSharedStrings.CookButtonDefaultString;
            }

            if (item.ApplianceItem == null || string.IsNullOrEmpty(item.ApplianceItem.applianceCookLabelKey))
            {
                return AppSharedStrings.CookButtonDefaultString;
            }

            string cookLabel = GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey(item.ApplianceItem.applianceCookLabelKey);
            
            if (string.IsNullOrEmpty(cookLabel))
            {
                return AppSharedStrings.CookButtonDefaultString;
            }
            
            return cookLabel;
        }
	}
}
