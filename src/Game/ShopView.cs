/*
 * MonoBehaviour for the shop slider. When the view starts showing, it hands its category and item
 * collection views to the ShopViewController, which builds the sub-controllers that fill them. It
 * forwards the close button and the edit/idle switches to the animator delegate on the same
 * object. Configure must set the controller before the view is shown, because the show and close
 * handlers call it directly.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	[RequireComponent(typeof(ShopViewAnimatorEditHideDelegate))]
	public class ShopView: MonoBehaviour, IRecyclable, IConfigurable<ShopViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField] ShopCategoryCollectionView _categoryCollectionView;
		[SerializeField] ShopItemCollectionView _itemCollectionView;

		ShopViewController _controller;
		ShopViewAnimatorEditHideDelegate _shopAnimatorDelegate;
		
		void Awake()
		{
			// The RequireComponent attribute guarantees this delegate exists on the same
			// GameObject.
			_shopAnimatorDelegate = gameObject.GetRequiredComponent<ShopViewAnimatorEditHideDelegate>();
			OnReuse();
		}

		void OnDestroy()
		{
			OnStore();
		}

		// ----- IRecyclable methods -----
		public void OnReuse() {
			// Subscribing through the show/hide helper is what routes OnViewShowBegin to this
			// component.
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}
		

		/// <summary>
		/// Called on destroy and when the view is stored for reuse. It drops the controller so a
		/// recycled view must be configured again.
		/// </summary>
		public void OnStore() {
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
			_controller = null;
		}

		public void Configure(ShopViewController controller)
		{
			_controller = controller;
		}


		// ----- IViewEventSubscriber methods -----
		public void OnViewShowBegin(GameObject view) {
			// The category list is built before the item list.
			_controller.PresentCategoryCollectionViewController(_categoryCollectionView);
			_controller.PresentItemCollectionViewController(_itemCollectionView);
		}

		// ----- UnityAction handlers -----
		public void OnClosePressed() {
			_controller.CloseSlider();
		}


		public void DoViewEdit()
		{
			_shopAnimatorDelegate.BeginViewEdit();
		}
		
		public void DoViewIdle()
		{
			_shopAnimatorDelegate.BeginViewIdle();
		}

		public bool IsInEditState()
		{
			return _shopAnimatorDelegate.IsInEditState();
		}
	}
}
