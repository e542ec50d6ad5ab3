/*
 * Presents the level-locked dialog for a grocer through the view presentation queue and acts as
 * its data source, passing each property through to the grocer behaviour. While the dialog is up,
 * the HUD is pushed to its hidden state. Dismissal removes that state, drops ShowView from the
 * queue and unsubscribes from the dialog's events.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Feeds the level-locked dialog from a locked grocer: its guide and lock texts, the level and
    /// the expansions it still needs.
    /// </summary>
    public class GrocerLockedViewController : ILockedViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
    {
        private readonly GrocerShopBehaviour _behaviour;
        private Dialog _dialog;

        public GrocerLockedViewController(GrocerShopBehaviour behaviour)
        {
            _behaviour = behaviour;
        }

        public static void Present(GrocerLockedViewController controller, ViewPresentation type)
        {
            // ShowView is queued rather than run directly, so the dialog is created when the
            // presentation manager gets to it under the given presentation type.
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("LevelLockedDialog", (Dialog dialog) =>
            {
                // The hidden HUD state pushed here is removed in OnViewDismiss, so each shown
                // dialog must be dismissed once to keep the HUD stack balanced.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
                _dialog = dialog;
                dialog.GetComponent<LevelLockedView>().Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            // The same ShowView delegate that Present queued is removed here.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            _dialog.UnsubscribeToViewEvents(this);
        }

        public string LockedMessageHeader { get { return _behaviour.LockedMessageHeader; } }

        public string LockedMessage { get { return _behaviour.LockedMessage; } }

        public string GuideName { get { return _behaviour.GuideName; } }

        public string GuideThumbnail { get { return _behaviour.GuideThumbnail; } }

        public string GuideJobName { get { return _behaviour.GuideJobName; } }

        /// <summary>
        /// Any positive minimum counts as a requirement; zero or below means none.
        /// </summary>
        public bool HasExpansionRequirement { get { return _behaviour.MinExpansion > 0; } }

        public int MinExpansion { get { return _behaviour.MinExpansion; } }

        public int UserExpansionCount { get { return _behaviour.UserExpansionCount; } }

        public bool IsExpansionRequirementMet { get { return _behaviour.IsExpansionRequirementMet; } }

        public int MinLevel { get { return _behaviour.MinLevel; } }

        public bool IsLevelRequirementMet { get { return _behaviour.IsLevelRequirementMet; } }

        public void OnCloseDialog()
        {
            _dialog.Hide();
        }
    }
}
