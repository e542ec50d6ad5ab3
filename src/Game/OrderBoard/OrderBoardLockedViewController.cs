/*
 * Supplies a level-locked dialog's header, message, guide details and requirement values from an
 * order board item, and drives that dialog's show and dismiss cycle. Present queues ShowView with
 * the presentation manager. When that runs, ShowView creates the dialog, hides the HUD, configures
 * the view with this controller as its data source and subscribes to the dialog's events.
 * OnViewDismiss undoes those steps. OnCloseDialog works only after ShowView has stored the view.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game.OrderBoard
{
    public class OrderBoardLockedViewController : ILockedViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
    {
        private LevelLockedView _view;
        private AppItemMessage _item;

        public OrderBoardLockedViewController(AppItemMessage item)
        {
            _item = item;
        }

        public string LockedMessageHeader {
            get {
                return _item.OrderBoardItem.LockedMessageHeader;
            }
        }

        public string LockedMessage {
            get {
                return _item.OrderBoardItem.LockedMessageDescription;
            }
        }

        public string GuideName {
            get {
                return _item.OrderBoardItem.GuideName;
            }
        }

        public string GuideThumbnail {
            get {
                return _item.OrderBoardItem.GetNpcFullFileName();
            }
        }

        public string GuideJobName {
            get {
                return _item.OrderBoardItem.GuideJob;
            }
        }

        /// <summary>
        /// The expansion values are fixed, so the dialog gates on level alone: no expansion
        /// requirement, both counts 1, and always met.
        /// </summary>
        public bool HasExpansionRequirement {
            get {
                return false;
            }
        }

        public int MinExpansion {
            get {
                return 1;
            }
        }

        public int UserExpansionCount {
            get {
                return 1;
            }
        }

        public bool IsExpansionRequirementMet {
            get {
                return true;
            }
        }

        public int MinLevel {
            get {
                return _item.MinLevel;
            }
        }

        public bool IsLevelRequirementMet {
            get {
                // Met once the user's level reaches the threshold, e.g. MinLevel 5 with level 5
                // counts as met.
                return _item.MinLevel <= UserInfo.Instance.Level;
            }
        }

        public static void Present(OrderBoardLockedViewController controller, ViewPresentation type)
        {
            // Only the ShowView callback is queued, so the dialog is built when the presentation
            // manager runs it, not here.
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView() {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("LevelLockedDialog", (Dialog dialog) => {
                // Pairs with the Remove in OnViewDismiss, which restores the HUD state when the
                // dialog closes.
                HUDStack.Instance.Push(HUDStack.State.Hidden);
                _view = dialog.GetComponent<LevelLockedView>();
                _view.Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view) {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            // Passing ShowView again clears the entry that Present queued for this controller.
            ViewPresentationManager.Instance.Remove(ShowView);
            (view.GetComponent<Dialog>()).UnsubscribeToViewEvents(this);
        }


        public void OnCloseDialog() {
            // _view stays null until ShowView's creation callback has run.
            _view.GetComponent<Dialog>().Hide();
        }
    }
}
