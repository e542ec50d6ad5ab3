/*
 * Creates and configures one PartsNeededItemView for a ConstructablePart under a parent object.
 * Present loads the prefab asynchronously through PrefabLoader. The load callback stores the view,
 * calls Refresh and removes the PrefabLoader component from the parent. Refresh turns the part's
 * state into a config, and Dismiss destroys the view.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class PartsNeededItemViewController : IPoolableViewController
	{
		private GameObject _parentObject;
		/// <summary>
		/// Can be replaced through Part; the view changes only on the next Refresh.
		/// </summary>
		private ConstructablePart _part;
		private PartsNeededItemView _view;
		private string _prefabName;

		#region Constructor

		public PartsNeededItemViewController(GameObject inParent, ConstructablePart inPart, string prefabName)
		{
			_parentObject = inParent;
			_part = inPart;
			_prefabName = prefabName;
		}

		#endregion


		#region Properties

		public ConstructablePart Part
		{
			get
			{
				return _part;	
			}
			set
			{
				_part = value;
			}
		}

		#endregion


		#region IPoolableViewController implementation

		public void Present()
		{
			ShowView();
		}

		private void ShowView()
		{
			// Refresh and Dismiss depend on _view, which is set only inside this callback.
			PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, (GameObject obj) => {
				_view = obj.GetComponent<PartsNeededItemView>();
				Refresh();
				_parentObject.RemoveComponent<PrefabLoader>();
			});

		}

		/// <summary>
		/// Requires the prefab callback to have run first, because _view is null until then.
		/// </summary>
		public void Refresh()
		{
			_view.Configure(new PartsNeededItemViewConfig
			{
		    	isLocked = !_part.IsUnlocked,
		    	minLevel = _part.MinLevel,
				imageName = Thumbnail,
		    	amountNeeded = AmountNeeded,
		    	amountOwned = AmountOwned,
		    	needsParts = NeedsParts,
		    	showAmountOwned = ShowAmountOwned
			});
		}

		public void Dismiss()
		{
			if (_view != null) 
			{
				GameObject.Destroy(_view.gameObject);
				_view = null;
			}
		}

		#endregion

		#region Properties

		public bool NeedsParts 
		{
			get 
			{ 
				// Example: when HasEnoughQuantity is false, NeedsParts is true, and the view hides
				// its completed image.
				return !_part.HasEnoughQuantity;
			}
		}

		public string Thumbnail 
		{
			get 
			{ 
				// Looks the part up by PartId in the AppItemList model and returns the thumbnail
				// of its cell board item.
				return GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_part.PartId).CellBoardItem.thumbnail;
			}
		}

		public int AmountNeeded 
		{
			get 
			{ 
				return _part.QuantityNeeded;
			}
		}

		public int AmountOwned 
		{
			get 
			{ 
				return _part.QuantityTowardProgress;
			}
		}

		public bool ShowAmountOwned 
		{
			get 
			{ 
				// Currency parts show only the amount needed, not owned against needed.
				return !_part.IsCurrency;
			}
		}

		#endregion
	}
}
