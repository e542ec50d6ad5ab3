/*
 * Exposes one value pack entry for display. Amount comes straight from the message. Name and Image
 * look the item id up in the item dictionary on every read and return an empty string when no item
 * is found.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Game.VirtualItems;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class ValuePackItem : IValuePackItem
	{
        private ValuePackItemMessage _message;

		public ValuePackItem (ValuePackItemMessage message)
		{
            _message = message;
		}

        public string Name 
        { 
            get
            {             
                AppItemMessage appItemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_message.itemId);
                return appItemMessage == null ? string.Empty : appItemMessage.BaseItem.name;
            }
        }

        public int Amount 
        { 
            get
            {
                return _message.quantity;
            }
        }

        public string Image 
        { 
            get
            {
                AppItemMessage appItemMessage = GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.LoadById(_message.itemId);
                return appItemMessage == null ? string.Empty : appItemMessage.CellBoardItem.thumbnail;
            }
        }
	}
}
