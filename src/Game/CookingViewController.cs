/*
 * Drives the cooking dialog for one appliance cell: it holds the craft list and the selected
 * index, and the CookingView, the recipe list and the ingredient labels all read from it. Present
 * queues ShowView with the presentation manager. ShowView builds the dialog, configures the view
 * and subscribes Refresh to RecipeLearned, and OnViewDismiss undoes both. Selecting, learning and
 * learned recipes all go through Refresh, which configures the view again, reloads the list and
 * rebuilds the ingredient labels. Buying parts writes them into shared storage and then takes the
 * normal cook path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Crafting;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The cooking dialog of an appliance ("CookingDialog"): the appliance's crafts in a list, the
    /// selected one's parts, mastery and buttons. Cook starts it with the parts from storage; the
    /// instant cook first buys the missing parts with gems; Learn pays an unknown craft's discovery.
    /// The end of a learning reloads the dialog.
    /// </summary>
    public class CookingViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kDialogPrefab = "CookingDialog";
        private const string kCoinIcon = "icon_coin_small.png";
        /// <summary>
        /// Item name, count in storage, count needed, for example "Flour 3/5".
        /// </summary>
        private const string kPartLabelFormat = "{0} {1}/{2}";
        /// <summary>
        /// Reward description, amount, reward name, for example "Level 2: 50 Coins".
        /// </summary>
        private const string kMasteryLevelFormat = "{0}: {1} {2}";

        private readonly List<AppCraftMessage> _crafts;
        private readonly ulong _cellId;
        private readonly AppItemMessage _appliance;
        private readonly bool _showCloseButton;
        /// <summary>
        /// Index into _crafts; -1 or any other out-of-range value means no craft is selected.
        /// </summary>
        private int _selectedIndex;
        private Dialog _dialog;
        private CookingView _view;
        private CookingCollectionViewController _collectionController;
        private RectTransform _ingredientContainer;

        /// <summary>
        /// startIndex is not checked here; an out-of-range value simply leaves no craft selected,
        /// through Craft.
        /// </summary>
        public CookingViewController(List<AppCraftMessage> crafts, ulong cellId, AppItemMessage applianceItem, int startIndex, bool showCloseButton)
        {
            _crafts = crafts;
            _cellId = cellId;
            _appliance = applianceItem;
            _selectedIndex = startIndex;
            _showCloseButton = showCloseButton;
        }

        public static void Present(CookingViewController controller, ViewPresentation presentation)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, presentation);
        }

        public bool IsViewShown { get; private set; }

        public bool IsViewDismissed { get; private set; }

        public bool IsCraftSelected
        {
            get { return Craft != null; }
        }

        public bool ShouldShowCloseButton
        {
            get { return _showCloseButton; }
        }

        internal List<AppCraftMessage> Crafts
        {
            get { return _crafts; }
        }

        internal int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        private AppCraftMessage Craft
        {
            // The bounds check turns an out-of-range index into null, which IsCraftSelected and
            // PresentIngredientViewControllers rely on.
            get { return _selectedIndex >= 0 && _selectedIndex < _crafts.Count ? _crafts[_selectedIndex] : null; }
        }

        private ICraftMasteryViewData Mastery
        {
            // Dereferences Craft, so Mastery and the members built on it are only usable while a
            // craft is selected; Discovery below is the same.
            get { return Craft.GetCraftMasteryDataSource(); }
        }

        private DiscoveryMessage Discovery
        {
            get { return Singleton<DiscoveryManager>.Instance.GetDiscovery(Craft); }
        }

        public bool IsMasteryRecipe()
        {
            return Craft.masteryLevels.Count > 0;
        }

        public bool IsKnownRecipe()
        {
            return Singleton<DiscoveryManager>.Instance.IsKnown(Craft);
        }

        public bool IsMaxMasteryLevel()
        {
            // With three mastery levels, a current level of 3 or more counts as the maximum.
            return Mastery.MasteryCurrentLevel >= Craft.masteryLevels.Count;
        }

        public bool CanPerformCraft()
        {
            return Craft.HasPartsInStorage();
        }

        /// <summary>
        /// Crafts are cooked from parts; the data gives none a currency price, so no cook button asks
        /// for currency.
        /// </summary>
        public bool CookingUsesCurrency()
        {
            return false;
        }

        /// <summary>
        /// No loot event is held by the data, so cooking drops no event loot.
        /// </summary>
        public bool HasEventLoot()
        {
            return false;
        }

        public string GetMasteryNextLevelIcon()
        {
            return Mastery.MasteryNextLevelIcon;
        }

        public string GetDiscoverCostIcon()
        {
            return kCoinIcon;
        }

        public string GetCookingCostIcon()
        {
            return kCoinIcon;
        }

        public string GetEventLootImage()
        {
            return string.Empty;
        }

        public string GetCookLabelForAppliance()
        {
            string key = _appliance.ApplianceItem.applianceCookLabelKey;
            return string.IsNullOrEmpty(key) ? AppSharedStrings.CookButtonDefaultString : GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey(key);
        }

        public int GetMasteryCurrentProgress()
        {
            return Mastery.MasteryCurrentProgress;
        }

        public int GetMasteryNextThresold()
        {
            return Mastery.MasteryNextThreshold;
        }

        public float GetMasteryProgress()
        {
            // The cast to float comes before the division, so 30 of 120 gives 0.25 instead of
            // integer division's 0.
            return (float)Mastery.MasteryCurrentProgress / Mastery.MasteryNextThreshold;
        }

        public int GetDiscoveryCost()
        {
            return Discovery.cost;
        }

        public int GetDiscoveryTime()
        {
            return Discovery.time;
        }

        public int GetCookingCost()
        {
            return 0;
        }

        /// <summary>
        /// The gems that buy the parts missing from storage: each part's gem price.
        /// </summary>
        public int GetCraftPerformCost()
        {
            // MissingParts maps item id to missing count; each count is multiplied by that item's
            // favorCost, so 2 missing at 5 plus 1 missing at 10 gives 20.
            return Craft.MissingParts().Sum(part => part.Value * AppItemList.Instance.LoadById(part.Key).CellBoardItem.favorCost);
        }

        public void PresentCollectionViewController(CookingCollectionView collectionView)
        {
            _collectionController = new CookingCollectionViewController(collectionView, this);
        }

        /// <summary>
        /// One label per part of the selected craft: its name, how many are stored and needed.
        /// </summary>
        public void PresentIngredientViewControllers(RectTransform container)
        {
            // The container is kept so Refresh can rebuild the labels later; old children are
            // destroyed first so labels from a previous selection do not pile up.
            _ingredientContainer = container;
            foreach (Transform child in container)
            {
                // Object.Destroy takes effect at the end of the frame, so the old labels stay in
                // the hierarchy until then.
                UnityEngine.Object.Destroy(child.gameObject);
            }
            if (Craft == null)
            {
                return;
            }
            foreach (CraftPartMessage part in Craft.BaseCraft.parts)
            {
                var label = new GameObject("Ingredient").AddComponent<Text>();
                // worldPositionStays is false, so the label keeps its local values under the
                // container instead of its world position.
                label.transform.SetParent(container, false);
                label.text = string.Format(kPartLabelFormat, AppItemList.Instance.LoadById(part.itemId).BaseItem.name,
                    BoardStorageManager.Instance.GetNumberInStorage(part.itemId), part.quantity);
            }
        }

        public void PerformCraft()
        {
            var appliance = CellRegistry.Instance.GetCellById(_cellId).GetComponent<CookingCellBehaviour>();
            // Cooking needs a known recipe and an appliance that accepts the craft; when
            // StartCraft returns false the dialog stays open.
            if (IsKnownRecipe() && appliance.StartCraft(Craft))
            {
                DismissDialog();
            }
        }

        /// <summary>
        /// Opens the grocer that sells the first missing part, in place of this dialog.
        /// </summary>
        public void GetMissingIngredient()
        {
            // First takes the first key in the dictionary's enumeration; it throws if nothing is
            // missing, so this needs at least one missing part.
            GrocerInventoryModel grocers = GrocerInventoryManager.Instance.ReorderSharedGrocerModel(Craft.MissingParts().Keys.First());
            DismissDialog();
            GrocerViewController.Present(new GrocerViewController(grocers, grocers, false), ViewPresentation.Immediate);
        }

        /// <summary>
        /// Buys the missing parts with gems, then cooks; short of gems, the gem packages are offered.
        /// </summary>
        public void PurchasePartsForCraft()
        {
            // Cost and missing parts are both read before storage changes; once the parts are
            // written below, they would no longer count as missing.
            int cost = GetCraftPerformCost();
            Dictionary<int, int> missing = Craft.MissingParts();
            if (!CurrencyManager.Instance.SpendCurrency(cost, CurrencyType.Gems))
            {
                // On this path no gems are spent, nothing is recorded and storage is untouched;
                // the player is shown how many gems they lack.
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(CurrencyManager.Instance.CurrencyMissing(cost, CurrencyType.Gems)), ViewPresentation.Immediate);
                return;
            }
            // The change event records the exact gem cost and the parts bought for this product.
            var purchase = new BuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.COOKING, Craft.BaseCraft.product.itemId) { gemCost = cost, parts = missing };
            ChangeEventController.Instance.AddChangeEvent(purchase);
            foreach (var part in missing)
            {
                // Each bought count is added to the current stored count, so 1 stored plus 2
                // bought becomes 3.
                SharedBoard.Instance.Data.storedItems[part.Key] = BoardStorageManager.Instance.GetNumberInStorage(part.Key) + part.Value;
            }
            // Runs the same path as the cook button, including the known-recipe check and the
            // appliance's acceptance.
            PerformCraft();
        }

        public void LearnTapped()
        {
            // Refresh runs only when the discovery actually starts, so the dialog then shows the
            // learning state.
            if (Singleton<DiscoveryManager>.Instance.StartDiscovery(Craft))
            {
                Refresh();
            }
        }

        /// <summary>
        /// A message listing the craft's mastery levels: the cooks each needs and what it gives.
        /// </summary>
        public void OpenMasteryInfoView()
        {
            ICraftMasteryViewData mastery = Mastery;
            // Reward names, descriptions and amounts are read as parallel lists by the same index
            // i, so they need the same length.
            var lines = mastery.MasteryRewardNames.Select((name, i) => string.Format(kMasteryLevelFormat, mastery.MasteryRewardDescriptions[i], mastery.MasteryRewardAmounts[i], name));
            MessageViewController.Present(new MessageViewController(mastery.ItemName, string.Join("\n", lines)), ViewPresentation.Immediate);
        }

        internal void SelectCraft(int index)
        {
            _selectedIndex = index;
            // Refresh uses the view, the collection controller and the ingredient container, so
            // ShowView and both Present methods must have run first.
            Refresh();
        }

        internal void DismissDialog()
        {
            // Cleanup happens in OnViewDismiss, not here.
            _dialog.Hide();
        }

        private void Refresh()
        {
            _view.Configure(this);
            _collectionController.Reload();
            PresentIngredientViewControllers(_ingredientContainer);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>(kDialogPrefab, dialog =>
            {
                _dialog = dialog;
                _view = dialog.GetComponent<CookingView>();
                _view.Configure(this);
                // This subscription is undone in OnViewDismiss; without that, learned recipes
                // would keep refreshing a dismissed dialog.
                Singleton<DiscoveryManager>.Instance.RecipeLearned += Refresh;
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
                // Set only after Show, at the end of the creation callback.
                IsViewShown = true;
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            IsViewDismissed = true;
            // Removes the queued ShowView so the presentation manager does not show this dialog
            // again.
            Singleton<ViewPresentationManager>.Instance.Remove(ShowView);
            Singleton<DiscoveryManager>.Instance.RecipeLearned -= Refresh;
            _dialog.UnsubscribeToViewEvents(this);
        }
    }
}
