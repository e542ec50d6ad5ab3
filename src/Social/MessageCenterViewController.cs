/*
 * Backs the message center dialog. Presenting it pushes ShowView onto the view presentation
 * manager, and ShowView builds the dialog, loads the received gifts and hands this controller to
 * the view as the collection's data source and element subscriber. Each cell shows one gift and
 * reports its toggle through the selection methods, and dismissal removes the pushed entry again.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using SocialSignIn;
using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>
    /// The message center ("MessageCenterDialog"): a cell per gift the player has received, whose
    /// toggle selects the gift's request.
    /// </summary>
    public class MessageCenterViewController : ISocialSelectionDelegate,
                                               ICollectionViewDataProvider,
                                               ICollectionElementCallbackSubscriber,
                                               IViewEventSubscriber,
                                               IViewDismissSubscriber
    {
        /// <summary>
        /// Every cell gets this fixed size, as both preferred and minimum size, with zero flexible
        /// width and height so the layout never stretches it.
        /// </summary>
        public static Size cellSize = new Size(420f, 100f);

        /// <summary>
        /// Selected request ids outlive cell reuse: OnSetupElement sets each cell's starting toggle
        /// from this set.
        /// </summary>
        private readonly HashSet<string> _selectedIds = new HashSet<string>();
        private List<SocialRequest> _gifts = new List<SocialRequest>();
        private Dialog _dialog;

        public static void Present(MessageCenterViewController controller, ViewPresentation type)
        {
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("MessageCenterDialog", (dialog) =>
            {
                _dialog = dialog;
                // Gifts are loaded before Configure, whose ReloadData reads the count and the
                // cells from this list; the list is empty when the player is not signed in.
                _gifts = Singleton<FBGiftingModel>.Instance.ReceivedGifts();
                dialog.GetComponent<MessageCenterView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void CloseDialog()
        {
            // This works only after ShowView's creation callback has stored the dialog.
            _dialog.Hide();
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            // The removal matches because a delegate for the same method on the same instance
            // compares equal to the one pushed in Present.
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);
            view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        // implements ISocialSelectionDelegate
        public void AddSelectedSocialId(string socialId)
        {
            _selectedIds.Add(socialId);
        }

        public void RemoveSelectedSocialId(string socialId)
        {
            _selectedIds.Remove(socialId);
        }

        // implements ICollectionViewDataProvider
        public int GetElementsCount()
        {
            return _gifts.Count;
        }

        public string GetElementName(int index)
        {
            return "SocialCurrencyGiftCell";
        }

        public string GetStandinName(int index)
        {
            return "-------";
        }

        public Size GetElementSize(int index)
        {
            return cellSize;
        }

        public Size GetElementMinSize(int index)
        {
            return cellSize;
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        // implements ICollectionElementCallbackSubscriber
        public void OnSetupElement(ICollectionViewElement element)
        {
            SocialRequest gift = _gifts[element.Index];
            // An item id that the item list does not know gives no item, and the cell is then
            // configured with a null gift image path.
            AppItemMessage item = AppItemList.Instance.LoadById(gift.ItemId);
            ((SocialCurrencyGiftItemView)element).Configure(new SocialCurrencyGiftItemViewConfig() {
                selectionDelegate = this,
                requestId = gift.Id,
                imagePath = gift.Sender.PictureUrl,
                friendName = gift.Sender.Name,
                giftAmount = gift.Amount,
                giftImagePath = item == null ? null : item.CellBoardItem.thumbnail,
                defaultSelected = _selectedIds.Contains(gift.Id),
                senderLevel = gift.Sender.Level
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }
    }
}
