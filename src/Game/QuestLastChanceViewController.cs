/*
 * Reads the quest's reward item once in the constructor. Present queues ShowView, which reuses or
 * creates the dialog, fills it from the quest data and this controller, and subscribes to its
 * events. BuyLastChance spends the gem cost before anything else happens; ConfirmClose changes
 * nothing until its confirm callback runs. In both cases the confirm dialog's close callback hides
 * this dialog through CloseDialog.
 */
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Offers an expired quest's last chance ("QuestLastChanceDialog"): its cost in gems buys the
    /// quest's reward item. Buying shows the purchase in the confirm dialog, whose close closes this
    /// one; closing asks there first, and a confirmed close drops the quest.
    /// </summary>
    public class QuestLastChanceViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private readonly IQuest _quest;
        private ReusableDialog _reusableDialog;
        private string _rewardName;
        private string _rewardImage;
        private string _rewardInfo;

        public QuestLastChanceViewController(IQuest quest)
        {
            _quest = quest;
            QuestMessage data = quest.GetData();
            // With no reward, or no item for its id, the three reward fields stay null and are
            // passed on as null.
            AppItemMessage item = data.reward == null ? null : AppItemList.Instance.LoadById(data.reward.ItemId);
            if (item != null)
            {
                _rewardName = item.BaseItem.name;
                _rewardImage = item.CellBoardItem.thumbnail;
                // A quantity of 3 gives "x3".
                _rewardInfo = "x" + data.reward.ItemQuantity;
            }
        }

        public static void Present(QuestLastChanceViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestLastChanceDialog", delegate(ReusableDialog view) {
                QuestMessage data = _quest.GetData();
                view.GetComponent<QuestLastChanceView>().Configure(new QuestLastChanceViewConfig() {
                    controller = this,
                    lastChanceGuideImage = data.expirationView.image,
                    lastChanceDescription = data.expirationView.text,
                    rewardItemName = _rewardName,
                    rewardItemImage = _rewardImage,
                    lastChanceCost = data.lastChanceCost
                });
                _reusableDialog = view;
                view.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                _reusableDialog.SubscribeToViewEvents(this);
                _reusableDialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            // The dialog can come back from a later ReuseOrCreate, so the back behavior added in
            // ShowView is removed here, and clearing the field makes CloseDialog do nothing
            // afterwards.
            _reusableDialog.RemoveComponent<AndroidBackDefaultHideBehavior>();
            _reusableDialog.UnsubscribeToViewEvents(this);
            _reusableDialog = null;
        }

        /// <summary>
        /// Short of gems, the gem offer opens and nothing is spent.
        /// </summary>
        public void BuyLastChance()
        {
            int cost = _quest.GetData().lastChanceCost;
            // missing is computed before SpendCurrency and is used only when the spend fails.
            int missing = CurrencyManager.Instance.CurrencyMissing(cost, CurrencyType.Gems);
            if (!CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Gems))
            {
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(missing), ViewPresentation.Immediate);
                return;
            }
            // true records the quest as bought; the gems have already been spent at this point.
            Singleton<QuestUIManager>.Instance.CompleteExpiredQuest(_quest.Id, true);
            var confirm = new QuestLastChanceConfirmViewController(_rewardName, _rewardImage, _rewardInfo, true);
            // Closing the confirm dialog then hides this one.
            confirm.SetOnConfirmClose(CloseDialog);
            QuestLastChanceConfirmViewController.Present(confirm, ViewPresentation.Immediate);
        }

        public void ConfirmClose()
        {
            var confirm = new QuestLastChanceConfirmViewController(_rewardName, _rewardImage, _rewardInfo, false);
            // The quest is completed as not bought only when this callback runs; until then it
            // stays as it is.
            confirm.SetOnConfirmClose(() => {
                Singleton<QuestUIManager>.Instance.CompleteExpiredQuest(_quest.Id, false);
                CloseDialog();
            });
            QuestLastChanceConfirmViewController.Present(confirm, ViewPresentation.Immediate);
        }

        private void CloseDialog()
        {
            // Null after OnViewDismiss, so a confirm callback arriving after dismissal does
            // nothing here.
            if (_reusableDialog != null)
            {
                _reusableDialog.Hide();
            }
        }
    }
}
