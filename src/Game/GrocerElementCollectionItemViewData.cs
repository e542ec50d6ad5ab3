/*
 * Plain field bag holding one item's id, owned quantity, stock cap and display flags, together
 * with the controller it belongs to.
 */
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    public class GrocerElementCollectionItemViewData
    {
        public GrocerElementCollectionViewController controller;
        public int quantityOwned;
        public int maxStock;
        public bool showShelf;
        public bool alreadyUnlocked;
        public bool isUnlocked;
        public bool isEnabled;
        public bool shouldJiggle;
        public int itemId;
    }
}
