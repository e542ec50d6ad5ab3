/*
 * Drives the neighbor slider, a horizontal row of Facebook friends who play the game, or a single
 * connect cell while Facebook is not connected. Present queues ShowView, which reuses or creates
 * the slider, pushes the neighbor HUD state, subscribes to login and logout, loads the list and
 * configures the view. OnViewDismiss undoes those steps. Each collection callback checks the
 * connection again, so the login state decides both the row count and which cell type appears at
 * index 0. ShowAddsFriend opens the coming-soon, add-friends or login dialog depending on Facebook
 * support and the connection.
 */
using System;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using S8UI = Belsavel.UI;
using UnityEngine;
using Belsavel.Social;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class NeighborViewController :    
        S8UI.ICollectionElementDataProvider<IFBUserProfile>, 
        S8UI.ICollectionElementCallbackSubscriber, 
        S8UI.ICollectionViewDataProvider,
        S8UI.IViewEventSubscriber,
        S8UI.IViewShowBeginSubscriber,
        S8UI.IViewHideBeginSubscriber,
        S8UI.IViewDismissSubscriber
    {
        /// <summary>
        /// Set in ShowView and cleared in CloseSlider, so a second close does nothing.
        /// </summary>
        private S8UI.ReusableView _popup = null;

        private NeighborView _neighborView;
        /// <summary>
        /// Null until ShowView runs. It then becomes a fresh empty list, replaced by the friends
        /// playing the game when connected.
        /// </summary>
        private List<IFBUserProfile> _neighborList = null;

        // constants
        public static S8UI.Size cellSize = new S8UI.Size(170f, 200f);

        public static void Present(NeighborViewController controller, S8UI.ViewPresentation type)
        {
            S8UI.ViewPresentationManagerExtensions.Push(Singleton<S8UI.ViewPresentationManager>.Instance, controller.ShowView, type);
        }

        private void ShowView()
        {
            S8UI.ViewManagerExtensions.ReuseOrCreate<S8UI.ReusableView>(S8UI.ViewManagerRegistry.MainViewManager, 
                                                 "NeighborSlider", 
                                                 (reusableView) =>
                {
                    // Paired with the Remove in OnViewDismiss.
                    Singleton<HUDStack>.Instance.Push(HUDStack.State.Neighbor);

                    this._popup = reusableView;

                    // Static events. OnViewDismiss unsubscribes; without that they would keep
                    // calling Refresh on this controller after the slider is gone.
                    FacebookManager.OnLoginSuccess += FBLoggedIn;
                    FacebookManager.OnLogoutSuccess += FBLoggedOut;

                    this.InitNeighborList();

                    this._neighborView = reusableView.GetComponent<NeighborView>();
                    this._neighborView.Configure(this);

                    _popup.SubscribeToViewEvents(this);
                    _popup.Show();
                });
        }

        private void FBLoggedIn()
        {
            this.Refresh();
        }

        private void FBLoggedOut()
        {
            this.Refresh();
        }

        private void InitNeighborList()
        {
            this._neighborList = new List<IFBUserProfile>();

            // When not connected the list stays empty and the collection shows only the connect
            // cell.
            if (FacebookManager.Instance.IsConnected())
            {
                this._neighborList = Singleton<FBGiftingModel>.Instance.AvailableFriendsPlayingGame();
            }
        }

        private void Refresh()
        {
            // Reloads the list before the view so the collection reads the new data. _neighborView
            // must already have been set by ShowView.
            this.InitNeighborList();
            this._neighborView.Refresh();
        }

        public void CloseSlider() 
        {
            // Hides once and forgets the popup. Teardown happens in OnViewDismiss.
            if (_popup != null)
            {
                this._popup.Hide();
                this._popup = null;
            }
        }

        public void ShowAddsFriend()
        {
            // Checked first, so without Facebook support the coming-soon dialog opens whatever the
            // connection state.
            if (!GameContextModel<AppConstantsMessage, AppConstants>.Instance.IsFacebookSupported)
            {
                S8UI.SocialComingSoonViewController.Present(new S8UI.SocialComingSoonViewController(), S8UI.ViewPresentation.Immediate);
            }
            else if (FacebookManager.Instance.IsConnected())
            {
                // The default constructor argument leaves game friends out, so only invitable
                // contacts are offered.
                NeighborAddFriendsViewController.Present(new NeighborAddFriendsViewController(), S8UI.ViewPresentation.Immediate);
            }
            else
            {
                // When not connected, the login dialog opens instead.
                FBLoginViewController.Present(new FBLoginViewController(), S8UI.ViewPresentation.Immediate);
            }
        }

        // implements IViewShowBeginSubscriber
        public void OnViewShowBegin(GameObject view)
        {
            // Reloads the collection from the list as it stands. The list itself is rebuilt only
            // by InitNeighborList.
            this._neighborView.Refresh();
        }

        // implements IViewHideBeginSubscriber
        public void OnViewHideBegin(GameObject view)
        {
        }

        // implements IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
        {
            // Undoes the subscriptions made in ShowView, then removes the HUD state and the queued
            // ShowView.
            FacebookManager.OnLoginSuccess -= FBLoggedIn;
            FacebookManager.OnLogoutSuccess -= FBLoggedOut;

            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Neighbor);

            // we've displayed it so we can remove the action responsible for displaying it
            S8UI.ViewPresentationManagerExtensions.Remove(Singleton<S8UI.ViewPresentationManager>.Instance, ShowView);

            view.GetComponent<S8UI.ReusableView>().UnsubscribeToViewEvents(this);
        }

        // implements ICollectionViewDataProvider
        public int GetElementsCount()
        {
            // Connection is checked on each call. Count, cell names and setup agree only while it
            // does not change between them.
            if (!FacebookManager.Instance.IsConnected())
            {
                // One connect cell, whatever the list contains.
                return 1;
            }

            if (this._neighborList == null)
            {
                return 0;
            }

            return this._neighborList.Count;
        }

        // implements ICollectionViewDataProvider
        public string GetElementName(int index)
        {
            // Example: when unconnected, index 0 gives the connect cell. When connected, every
            // index uses NeighborCell.
            if (!FacebookManager.Instance.IsConnected() && index == 0)
            {
                return "NeighborFBConnectCell";
            }

            return "NeighborCell";
        }

        // implements ICollectionViewDataProvider
        public string GetStandinName(int index)
        {
            return "-------";
        }

        // implements ICollectionViewDataProvider
        public S8UI.Size GetElementSize(int index)
        {
            return cellSize;
        }

        // implements ICollectionViewDataProvider
        public S8UI.Size GetElementMinSize(int index)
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

        // implements ICollectionViewDataProvider
        public S8UI.Size GetContentSize()
        {
            // Example: 5 neighbors give 850 by 200. Unconnected gives one cell, 170 by 200.
            return new S8UI.Size(GetElementsCount() * cellSize.width, cellSize.height);
        }

        // implements ICollectionElementCallbackSubscriber
        public void OnSetupElement(S8UI.ICollectionViewElement element)
        {
            if (!FacebookManager.Instance.IsConnected())
            {
                // Only index 0 exists when unconnected. Any other index is only logged and left
                // unconfigured.
                if (element.Index == 0)
                {
                    var fbConnectView = element as NeighborFBConnectView;
                    // The reward amount comes from the app constants, and whether it shows comes
                    // from FacebookManager.
                    fbConnectView.Configure(new NeighborFBConnectViewConfig() {
                        controller = this,
                        connectReward = GameContextModel<AppConstantsMessage, AppConstants>.Instance.FacebookInitialLoginBonusFavor,
                        showReward = FacebookManager.Instance.ShouldAwardLoginIncentive() });
                }
                else
                {
                    Debug.LogWarning("Attempting to show too many neighbor cells for unconnected user");
                }
            }
            else
            {
                var neighborView = element as NeighborItemView;

                var friend = GetElementData(element.Index);

                // For these cells the level is always shown and visited is always false.
                neighborView.Configure(new NeighborItemViewConfig() { 
                    controller = this,
                    showLevel = true,
                    level = friend.Level,
                    name = friend.Fullname,
                    imagePath = friend.GetPictureLink(),
                    visited = false
                });
            }
        }

        public void OnCleanupElement(S8UI.ICollectionViewElement element)
        {
            // The element's type decides which cleanup runs, not the connection state, so a
            // connect cell set up before a login is still cleaned up as one.
            if (element is NeighborFBConnectView)
            {
                var fbConnectView = element as NeighborFBConnectView;
                fbConnectView.CleanUp();
            }
            else
            {
                var neighborView = element as NeighborItemView;
                neighborView.CleanUp();
            }
        }

        //implements ICollectionElementDataProvider
        public IFBUserProfile GetElementData(int index)
        {
            // Null when the list is not loaded or the index is past its end.
            if (_neighborList == null || index >= _neighborList.Count)
            {
                return null;
            }

            return this._neighborList[index];
        }

        public void CellTapped(int index)
        {

        }

        public void FBConnectTapped()
        {
            // Starts a login when not connected. The FBLoggedIn handler subscribed in ShowView
            // refreshes the slider when OnLoginSuccess fires.
            if (!FacebookManager.Instance.IsConnected())
            {
                FacebookManager.Instance.Login();
            }
            else
            {
                // Already connected means the connect cell is out of date, so the slider reloads.
                this.Refresh();
            }
        }
    }
}
