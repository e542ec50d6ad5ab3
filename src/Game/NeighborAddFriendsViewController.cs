/*
 * Runs the dialog where the player picks Facebook friends to send requests to. Present queues
 * ShowView with the presentation manager. ShowView builds the dialog, wires the view and starts
 * InitFriendList, whose asynchronous ContactsSuccess or ContactsFailed callback either fills the
 * list or shows a failure panel. SetupFriendList preselects a window of at most
 * FacebookMaximumRequests friends, starting at an offset taken from a page number kept in
 * PlayerPrefs. ActionButtonTapped sends the selected ids and advances that page. The
 * _handleFacebookCallback flag is set on show and cleared on dismiss, so late callbacks don't
 * touch a dismissed view.
 */
using System;
using System.Collections.Generic;
using S8Proto.ProtobufApp;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Social;
using Belsavel.UI;
using S8UI = Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class NeighborAddFriendsViewController : 
            ICollectionElementDataProvider<IFBUserProfile>, 
            ICollectionElementCallbackSubscriber, 
            ICollectionViewDataProvider, 
            S8UI.IViewEventSubscriber,
            IViewShowBeginSubscriber,
            IViewHideBeginSubscriber,
            S8UI.IViewDismissSubscriber
    {
		/// <summary>
		/// PlayerPrefs key for the page number that chooses which window of friends is preselected.
		/// IncrementFriendPageNumber writes it, and LoadSavedFriendPageNumber reads or resets it.
		/// </summary>
		private const string kFriendListPagePlayerPrefKey = "FRIEND_LIST_PAGE_NUMBER";
		/// <summary>
		/// PlayerPrefs key for the time the current page window began, stored as an int from
		/// TimeUtils.Now. Once this start plus FacebookFriendListPageExpirationTime is no longer
		/// ahead of now, the page resets to 0.
		/// </summary>
		private const string kFriendListPageExperiationKey = "FRIEND_LIST_PAGE_NUMBER_EXPIRATION";

        /// <summary>
        /// Set only inside the ShowView creation callback, so RefreshView, ContactsFailed and
        /// CloseDialog need the dialog to have been created.
        /// </summary>
        private NeighborAddFriendsView _neighborAddFriendsView;
        /// <summary>
        /// Every candidate friend: game friends first when _showGameFriends is set, then the
        /// contacts that SetupFriendList appends. InitFriendList replaces it on each load.
        /// </summary>
        private List<IFBUserProfile> _friendList;
        /// <summary>
        /// Rows the collection view shows. It is null until the first SetupFriendList, which is why
        /// GetElementsCount and GetElementData check for null.
        /// </summary>
        private List<IFBUserProfile> _filteredFriendList;
        /// <summary>
        /// Ids of _filteredFriendList, kept in step with it so RefreshSelectAll can test the
        /// selection with IsSupersetOf.
        /// </summary>
        private HashSet<string> _filteredFriendIdList;
        /// <summary>
        /// Ids that ActionButtonTapped sends. AddSelectedFriend and AddToSelectedFriendIds refuse
        /// to grow it past FacebookMaximumRequests.
        /// </summary>
        private HashSet<string> _selectedFriendIds;

        private bool _showGameFriends;
        /// <summary>
        /// Multiplied by FacebookMaximumRequests to find where SetupFriendList starts preselecting.
        /// </summary>
        private int _friendListPage;

        /// <summary>
        /// Cleared in OnViewDismiss and set again in OnViewShowBegin. While it is false,
        /// ContactsSuccess and ContactsFailed return at once.
        /// </summary>
        private bool _handleFacebookCallback = true;

        public NeighborAddFriendsViewController(bool showGameFriends = false)
        {
            _showGameFriends = showGameFriends;
            // Reading the saved page here means that building a controller can also start a new
            // expiry window and reset the stored page to 0.
            LoadSavedFriendPageNumber();
        }

        // constants
        public static Size cellSize = new Size(420f, 100f);

        /// <summary>
        /// Doesn't create the dialog itself. It hands ShowView to the presentation manager, which
        /// runs it according to the presentation type.
        /// </summary>
        public static void Present(NeighborAddFriendsViewController controller, ViewPresentation type)
        {
            ViewPresentationManagerExtensions.Push(Singleton<ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        private void ShowView()
        {
            Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, 
                                                 "NeighborAddDialog", 
                                                 dialog =>
                {
                    // Paired with the Remove in OnViewDismiss, so the HUD stays hidden for as long
                    // as the dialog lives.
                    Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                    // Static event. The matching unsubscribe in OnViewDismiss stops a dismissed
                    // controller from reloading.
                    FBGiftingModel.SocialChanged += OnSocialChanged;

                    this._neighborAddFriendsView = dialog.GetComponent<NeighborAddFriendsView>();
                    // Configure runs before InitFriendList so the view exists if a load callback
                    // arrives right away.
                    this._neighborAddFriendsView.Configure(this);

                    this.InitFriendList();

                    dialog.GetOrAddComponent<Belsavel.UI.AndroidBackDefaultHideBehavior>();
                    dialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                    dialog.SubscribeToViewEvents(this);
                    dialog.Show();
                });
        }

        private void InitFriendList()
        {
            // A fresh list on every load, so a reload after OnSocialChanged doesn't append to the
            // previous contacts.
            this._friendList = new List<IFBUserProfile>();

            // The processing overlay is dismissed by whichever callback arrives, or by
            // OnViewDismiss if the dialog closes first.
            Belsavel.UI.ProcessingViewController.Present(new Belsavel.UI.ProcessingViewController("ProcessingViewDialog"), Belsavel.UI.ViewPresentation.Immediate);

            // Both branches request invitable friends. Only this branch seeds the list with
            // friends already playing, and those then come before the contacts.
            if (this._showGameFriends)
            {
                var gameFriends = Singleton<FBGiftingModel>.Instance.AvailableFriendsPlayingGame();
                this._friendList.AddRange(gameFriends);

                Singleton<FBGiftingModel>.Instance.RequestSendableInvitableFriends(ContactsSuccess, ContactsFailed);
            }
            else
            {
                Singleton<FBGiftingModel>.Instance.RequestSendableInvitableFriends(ContactsSuccess, ContactsFailed);
            }
        }

        public void ContactsSuccess(List<IFBUserProfile> contactsData)
        {

            // Drops responses that arrive after the dialog was dismissed.
            if (!this._handleFacebookCallback) return;

            Belsavel.UI.ProcessingViewController.Dismiss();
            // SetupFriendList rebuilds the filtered list and the selection before RefreshView
            // reads them.
            this.SetupFriendList(contactsData);
            this.RefreshView();
        }

        public void ContactsFailed(string message)
        {

            if (!this._handleFacebookCallback) return;

            Belsavel.UI.ProcessingViewController.Dismiss();
            // Leaves the friend lists as they were, so after a failed first load
            // _filteredFriendList stays null and the collection shows zero rows.
            this._neighborAddFriendsView.ShowFailedView();
        }

        private void RefreshData()
        {
            // Repeats the full load, including the processing overlay and a new contacts request.
            this.InitFriendList();
        }

        private void RefreshView()
        {
            // Updates the select-all state before reloading the collection, so both reflect the
            // same selection.
            this.RefreshSelectAll();

            this._neighborAddFriendsView.Refresh();
        }


        // adds the current friend id to the select friend id list
        //
        // returns false if we stop adding (the friend)
        private bool AddToSelectedFriendIds(IFBUserProfile friend)
        {
            // The cap counts selected ids, not filtered rows. SetupFriendList clears all three
            // collections first, so here they grow together. With a maximum of 50 and 50 already
            // taken, this returns false and the caller stops scanning.
            if (_selectedFriendIds.Count >= GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookMaximumRequests)
            {
                return false;
            }

            _selectedFriendIds.Add(friend.Fbuid);
            _filteredFriendIdList.Add(friend.Fbuid);
            _filteredFriendList.Add(friend);
            return true;
        }

        private void SetupFriendList(List<IFBUserProfile> contactsData)
        {
            // Appends to whatever InitFriendList seeded, so game friends keep the lowest indices.
            this._friendList.AddRange(contactsData);

            this._filteredFriendList = new List<IFBUserProfile>();
            this._filteredFriendIdList = new HashSet<string>();
            this._selectedFriendIds = new HashSet<string>();

            // Returning before the modulo below avoids dividing by a zero count. The selection and
            // filtered lists are left empty.
            if (this._friendList.Count == 0)
            {
                return;
            }

            // need to use modulo so as to cycle through the available facebook friends as necessary
            int startOffset = GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookMaximumRequests * this._friendListPage % this._friendList.Count;
            // Example: maximum 50, page 3 and 120 friends give 150 % 120 = 30. Indices 30 to 79
            // are taken, and then the cap stops the loop.
            for (var i=startOffset; i<this._friendList.Count; i++)
            {
                var friend = this._friendList[i];
                if (!this.AddToSelectedFriendIds(friend))
                {
                    break;
                }
            }

            // Wraps to the start when the tail runs out. Example: maximum 50, page 2 and 120
            // friends start at 100. The first loop takes 100 to 119, and this one takes 0 to 29,
            // for 50 in all.
            for (var i=0; i<startOffset; i++)
            {
                var friend = this._friendList[i];
                if (!this.AddToSelectedFriendIds(friend))
                {
                    break;
                }
            }
        }

        public void CloseDialog()
        {
            // Only hides the dialog. Unsubscribing and cleanup happen in OnViewDismiss.
            this._neighborAddFriendsView.GetComponent<Dialog>().Hide();
        }

        // implements IViewShowBeginSubscriber
        public void OnViewShowBegin(GameObject view)
        {
            this._handleFacebookCallback = true;
        }

        // implements IViewHideBeginSubscriber
        public void OnViewHideBegin(GameObject view)
        {
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            // Cleared first, so a contacts response still in flight is ignored instead of touching
            // the dismissed view.
            this._handleFacebookCallback = false;

            FBGiftingModel.SocialChanged -= OnSocialChanged;

            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);

            // we've displayed it so we can remove the action responsible for displaying it
            ViewPresentationManagerExtensions.Remove(Singleton<ViewPresentationManager>.Instance, ShowView);

            // Closes the processing overlay in case the load had not finished.
            Belsavel.UI.ProcessingViewController.Dismiss();
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        // implements ICollectionViewDataProvider
        public int GetElementsCount()
        {
            // Null until the first successful load, so the view shows no rows until then.
            if (_filteredFriendList == null)
            {
                return 0;
            }

            return this._filteredFriendList.Count;
        }

        // implements ICollectionViewDataProvider
        public string GetElementName(int index)
        {
            // Every row uses the same cell prefab, which OnSetupElement expects to carry a
            // NeighborAddFacebookFriendItemView.
            return "NeighborAddFacebookFriendCell";
        }

        // implements ICollectionViewDataProvider
        public string GetStandinName(int index)
        {
            return "-------";
        }

        // implements ICollectionViewDataProvider
        public Size GetElementSize(int index)
        {
            // Cells are a fixed 420 by 100. The minimum size equals the size, and both flexible
            // values are 0.
            return cellSize;
        }

        // implements ICollectionViewDataProvider
        public Size GetElementMinSize(int index)
        {
            return cellSize;
        }

        // implements ICollectionViewDataProvider
        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        // implements ICollectionViewDataProvider
        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        // implements ICollectionElementCallbackSubscriber
        public void OnSetupElement(ICollectionViewElement element)
        {
            var friendItemView = element as NeighborAddFacebookFriendItemView;

            // Reads the row from _filteredFriendList by the element's index.
            var friend = GetElementData(element.Index);

            // The level badge shows only above level 1, and the checkbox starts from the current
            // selection set.
            friendItemView.Configure(new NeighborAddFacebookFriendItemViewConfig() {
                controller = this,
                friendId = friend.Fbuid,
                friendName = friend.Fullname,
                friendLevel = friend.Level,
                showFriendLevel = friend.Level > 1,

                imagePath = friend.GetPictureLink(),

                defaultSelected = _selectedFriendIds.Contains(friend.Fbuid),
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
            var friendItemView = element as NeighborAddFacebookFriendItemView;
            friendItemView.CleanUp();
        }

        //implements ICollectionElementDataProvider
        public IFBUserProfile GetElementData(int index)
        {
            // Returns null when no list is loaded or the index is past the end.
            if (_filteredFriendList == null || index >= _filteredFriendList.Count)
            {
                return null;
            }

            return this._filteredFriendList[index];
        }

        public bool AddSelectedFriend(string friendId)
        {
            // At the cap the id is not added. The player sees a message with the limit, and the
            // caller gets false.
            if (this._selectedFriendIds.Count >= GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookMaximumRequests)
            {
                var msg = string.Format(AppSharedStrings.FailMessageBodyTooManyFBFriends, GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookMaximumRequests);
                var vc = new MessageViewController(AppSharedStrings.FailMessageTitle, msg);
                MessageViewController.Present(vc, ViewPresentation.Immediate);

                return false;
            }

            this._selectedFriendIds.Add(friendId);

            this.RefreshSelectAll();
            return true;
        }

        public void RemoveSelectedFriend(string friendId)
        {
            // Removing an id that isn't selected leaves the set unchanged.
            this._selectedFriendIds.Remove(friendId);

            this.RefreshSelectAll();
        }

        // implements FBGiftingModel.SocialChanged
        public void OnSocialChanged()
        {
            // Any social change reloads the whole list, which rebuilds the filter and the
            // selection and discards the current search.
            this.RefreshData();
        }

        private void IncrementFriendPageNumber()
        {
            // Only the page is saved and the window start stays as it was, so an expiry still
            // resets the page to 0.
            this._friendListPage++;
            PlayerPrefs.SetInt(kFriendListPagePlayerPrefKey, this._friendListPage);
        }

        private void LoadSavedFriendPageNumber()
        {
            this._friendListPage = 0;

            // A missing key reads as 0.
            var pageWindowStart = PlayerPrefs.GetInt(kFriendListPageExperiationKey, 0);
            // Example: with a window start of 1000 and an expiration of 600, the sum is 1600. At
            // now 1500 that is still ahead, so the saved page is kept. At now 1700 the window has
            // lapsed.
            if (pageWindowStart + GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookFriendListPageExpirationTime > TimeUtils.Now)
            {
                this._friendListPage = PlayerPrefs.GetInt(kFriendListPagePlayerPrefKey, 0);
            }
            else
            {
                // Starts a new window at the current time and stores page 0 to match
                // _friendListPage.
                var newPageWindowStart = Convert.ToInt32(TimeUtils.Now);
                PlayerPrefs.SetInt(kFriendListPagePlayerPrefKey, 0);
                PlayerPrefs.SetInt(kFriendListPageExperiationKey, newPageWindowStart);
            }
        }

        public bool ShouldShowGameFriends()
        {
            return this._showGameFriends;
        }

        public void FilterWithInput(string inputString)
        {
            // Both the query and each name are lowercased, so matching is a case-insensitive
            // substring search. An empty query matches every name.
            var queryString = inputString.ToLower();

            this._filteredFriendList.Clear();
            this._filteredFriendIdList.Clear();
            // The selection is reset so that exactly the matches end up selected.
            this._selectedFriendIds.Clear();

            foreach (var friend in this._friendList)
            {
                var friendName = friend.Fullname.ToLower();

                // Stops once FacebookMaximumRequests matches are kept. The result is the first
                // matches in list order, not the page window that SetupFriendList used.
                if (this._filteredFriendIdList.Count < GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookMaximumRequests)
                {
                    if (friendName.Contains(queryString))
                    {
                        this._filteredFriendList.Add(friend);
                        this._filteredFriendIdList.Add(friend.Fbuid);
                        this._selectedFriendIds.Add(friend.Fbuid);
                    }
                }
                else
                {
                    break;
                }
            }

            this.RefreshView();
        }

        public void SelectAll(bool selectAll)
        {
            if (selectAll)
            {
                // Adds every filtered id without checking the cap. Both builders of the filtered
                // list stop at FacebookMaximumRequests entries.
                foreach (var friend in this._filteredFriendList)
                {
                    this._selectedFriendIds.Add(friend.Fbuid);
                }
            }
            else
            {
                // Deselecting replaces the set with a new empty one.
                this._selectedFriendIds = new HashSet<string>();
            }

            this.RefreshView();
        }

        private void RefreshSelectAll()
        {
            // True only when the selection is non-empty and either at the cap or covering every
            // filtered id. Example: with 10 filtered and all 10 selected it is true, and
            // deselecting one makes it false. An empty selection gives false even when nothing is
            // filtered.
            var isAllSelected = this._selectedFriendIds.Count > 0      &&
                                (this._selectedFriendIds.Count == GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookMaximumRequests     ||
                                 this._selectedFriendIds.IsSupersetOf(this._filteredFriendIdList));
            
            this._neighborAddFriendsView.SetAllSelected(isAllSelected);
        }

        public void ActionButtonTapped()
        {
            // The page advances before sending, so the next controller built inside the expiry
            // window preselects the next group of friends.
            this.IncrementFriendPageNumber();

            // Sends the whole selection with the per-request time limit and the social points item
            // id from the app constants. The selection itself is not cleared.
            Singleton<FBGiftingModel>.Instance.SendRequests(this._selectedFriendIds, 
                                          GameContextModel<AppConstantsMessage, AppConstants>.Instance.FbTimeLimitPerRequest,
                                          GameContextModel<AppConstantsMessage, AppConstants>.Instance.SocialPointsItemId);

            this.RefreshView();
        }
    }
}
