/*
 * Describes an ingredient being collected, with an item id and a quantity exposed through
 * IItemMatchable and the fixed identifier "CollectedIngredient". GetSharedEvent hands out one
 * lazily created instance that every caller shares.
 */
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Events
{
    internal class CollectIngredientEvent: IItemMatchable, IEvent
    {
        private static CollectIngredientEvent _sharedEvent;
        private static object _lock = new object();

        public CollectIngredientEvent ()
        {
        }

        /// <summary>
        /// Quantity defaults to 1 when only an ingredient id is given.
        /// </summary>
        public CollectIngredientEvent(int ingredientId)
            : this(ingredientId, 1)
        {
        }

        public CollectIngredientEvent(int ingredientId, int quantity)
        {
            ItemId = ingredientId;
            Quantity = quantity;
        }
    
        #region IItemMatchable implementation
        public int ItemId 
        { 
            get;
            set;
        }

        public int Quantity 
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// The outer null test skips the lock once the instance exists. The inner test stops a
        /// thread that waited on the lock from creating a second instance.
        /// </summary>
        public static CollectIngredientEvent GetSharedEvent ()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new CollectIngredientEvent ();
                    }
                }
            }
            return _sharedEvent;
        }

        public string GetEventIdentifier ()
        {
            return "CollectedIngredient";
        }
    }
}
