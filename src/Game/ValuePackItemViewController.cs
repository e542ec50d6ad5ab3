/*
 * Manages one value pack item cell for a pool. Present instantiates the item cell prefab under the
 * parent object, plus a separate "+" cell when withPlus is set. The item cell is configured from
 * the pack item in the prefab callback. Dismiss destroys whichever objects have been created.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class ValuePackItemViewController : IPoolableViewController
    {
        private GameObject _parentObject;
        private IValuePackItem _packItem;
        private ValuePackItemView _view;
        private GameObject _plusObject;
        private bool _withPlus;
        
        public ValuePackItemViewController(GameObject parentObject, IValuePackItem packItem, bool withPlus)
        {
            _parentObject = parentObject;
            _packItem = packItem;
            _withPlus = withPlus;
        }
        
        private void ShowView()
        {
            // The view exists only inside this callback, so configuring it has to happen here
            // instead of after the call.
            Belsavel.Core.PrefabLoader.InstantiateOnObject(_parentObject, "ValuePackItemCell", delegate(GameObject obj) {
                _view = obj.GetComponent<ValuePackItemView>();
                ReloadData();
            }, string.Empty);

            if (_withPlus)
                Belsavel.Core.PrefabLoader.InstantiateOnObject(_parentObject, "ValuePackItemPlusCell", delegate(GameObject obj) {
                    _plusObject = obj;
                }, string.Empty);
            else
                _plusObject = null;
        }
        
        public void Present()
        {
            ShowView();
        }
        
        /// <summary>
        /// Left empty; data is only applied once, when the cell prefab loads.
        /// </summary>
        public void Refresh()
        {
            
        }
        
        public void Dismiss()
        {
            // The null checks let Dismiss run before the prefab callbacks fire, or run twice,
            // without destroying anything twice.
            if (_view != null)
            {
                GameObject.Destroy(_view.gameObject);
                _view = null;
            }

            if(_plusObject != null)
            {
                GameObject.Destroy(_plusObject);
                _plusObject = null;
            }
        }
        
        private void ReloadData()
        {
            _view.Configure(_packItem);
        }
    }
}
