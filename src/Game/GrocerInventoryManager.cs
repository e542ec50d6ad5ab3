/*
 * Owns the single GrocerInventoryModel shared by callers, created when the component wakes, and
 * points it at a chosen shop on request. It listens for game-context updates and refreshes the
 * shared model only when grocer user data or the board changed.
 */
namespace Belsavel.Game
{
    using System.Collections.Generic;
    using UnityEngine;
    using CellBoard;
    using Core;
    using Core.ChangeEvents;
    using Core.GameContext;
    using Core.Utils;

    public class GrocerInventoryManager : Singleton<GrocerInventoryManager>
    {
        private GrocerInventoryModel _sharedGrocerModel;

        public GrocerInventoryManager()
        {
            
        }

        /// <summary>
        /// Null until Awake has run.
        /// </summary>
        public GrocerInventoryModel SharedGrocerModel
        {
            get 
            {
                return this._sharedGrocerModel;
            }
        }

        /// <summary>
        /// The item id is first mapped to its shop's position in GrocerOrderRegistry.
        /// </summary>
        public GrocerElementInventoryModel GetGrocerElementModel(int grocerItemId)
        {
            var grocerItemIndex = GrocerOrderRegistry.IndexOfGrocerOrder(grocerItemId);
            return SharedGrocerModel.LoadGrocerModel(grocerItemIndex);
        }

        /// <summary>
        /// Both overloads move the shared model's selected shop and return that same instance.
        /// </summary>
        public GrocerInventoryModel ReorderSharedGrocerModel(int ingredientId)
        {
            SharedGrocerModel.ReorderByIngredient(ingredientId);
            return SharedGrocerModel;
        }

        public GrocerInventoryModel ReorderSharedGrocerModel(ulong cellId, int itemId)
        {
            SharedGrocerModel.ReorderByCellAndItemId(cellId, itemId);
            return SharedGrocerModel;
        }

        private void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;

            _sharedGrocerModel = new GrocerInventoryModel();
        }

        protected override void OnDestroy()
        {
            // The handler is on a static event, so it is removed here; otherwise the event would
            // keep calling this destroyed instance.
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
            base.OnDestroy();
        }

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (!updatedKeys.ContainsKey("UserGrocerItems") && !updatedKeys.ContainsKey("Board")) {
                return;
            }

            // RefreshModel rebuilds the order registry and reselects the shown shop; the cached
            // element models are kept.
            _sharedGrocerModel.RefreshModel();
        }
    }
}
