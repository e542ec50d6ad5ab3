/*
 * Shows the details panel of the cooking screen for the recipe chosen in its controller. It shows
 * mastery progress and, when the ingredients are on hand, the learn, cook or currency-cook
 * buttons; when they are not, it shows the instant-cook cost. Configure draws the panel from the
 * controller's queries, and the tap handlers pass each tap to the controller. When the view begins
 * showing, it asks the controller to present the recipe list and the ingredient views into its
 * containers, so Configure must have run before then.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Actions;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CookingView : MonoBehaviour, IConfigurable<CookingViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField] private RectTransform _ingredientContainer;
        [SerializeField] private CookingCollectionView _collectionView;
        [SerializeField] private GameObject _noRecipeSelected;
        [SerializeField] private GameObject _recipeSelected;
        
        [SerializeField] private Button _cookingButton;
        [SerializeField] private Button _cookingCurrencyButton;
        [SerializeField] private Button _learnButton;
        [SerializeField] private FontController _cookingButtonText;
        [SerializeField] private FontController _cookingCurrencyButtonText;
        
        [SerializeField] private GameObject _learnTimeView;
        [SerializeField] private FontController _learnCostText;
        [SerializeField] private FontController _cookingCurrencyCostText;
        [SerializeField] private Image _learnCostImage;
        [SerializeField] private Image _cookingCurrencyCostImage;
        [SerializeField] private FontController _learnTimeText;
        
        [SerializeField] private GameObject _haveIngredientsContainer;
        [SerializeField] private GameObject _needIngredientsContainer;

        [SerializeField] private Button _instantCookButton;
        [SerializeField] private FontController _instantCookCostLabel;

        [SerializeField] private GameObject _cookEventLootContainer;
        [SerializeField] private Image _cookEventLootImage;

        [SerializeField] private Button _closeButton;

        [SerializeField] private GameObject _masteryContainer;
        [SerializeField] private GameObject _masteryProgressContainer;
        [SerializeField] private Slider _masteryProgressSlider;
        [SerializeField] private Image _masteryNextLevelIcon;
        [SerializeField] private FontController _masteryProgressLabel;
        [SerializeField] private FontController _masteryMasteredLabel;
        
        private CookingViewController _controller;

        /// <summary>
        /// Registers with the show/hide helper so OnViewShowBegin is called, and OnDestroy undoes
        /// this.
        /// </summary>
        private void Awake()
        {
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }
        
        public void Configure(CookingViewController controller)
        {
            _controller = controller;
            
            // With no recipe chosen, only the placeholder is switched on. Every other widget keeps
            // its previous state, including the close button.
            if (!_controller.IsCraftSelected)
            {
                ShowRecipeViews(false);
                return;
            }
            
            ShowRecipeViews(true);

            // The mastery block needs a mastery recipe that is also known, so an unknown mastery
            // recipe hides it.
            if (_controller.IsMasteryRecipe() && _controller.IsKnownRecipe())
            {
                _masteryContainer.SetActive(true);
                _masteryNextLevelIcon.AsyncLoadSprite(_controller.GetMasteryNextLevelIcon());

                // At max level the mastered label replaces the progress bar. Otherwise the label
                // reads current/next, for example 3/10, and the slider takes the controller's
                // progress value.
                if (_controller.IsMaxMasteryLevel())
                {
                    _masteryProgressContainer.SetActive(false);
                    _masteryMasteredLabel.gameObject.SetActive(true);
                }
                else
                {
                    _masteryProgressContainer.SetActive(true);
                    _masteryMasteredLabel.gameObject.SetActive(false);
                    _masteryProgressLabel.text = string.Format("{0}/{1}", _controller.GetMasteryCurrentProgress(), _controller.GetMasteryNextThresold());
                    _masteryProgressSlider.value = _controller.GetMasteryProgress();
                }
            }
            else
            {
                _masteryContainer.SetActive(false);
            }
            
            // Having the ingredients means choosing between learn and cook. Lacking them shows
            // only the missing-ingredients panel with the instant-cook price.
            if (_controller.CanPerformCraft())
            {
                _haveIngredientsContainer.gameObject.SetActive(true);
                _needIngredientsContainer.gameObject.SetActive(false);

                // An unknown recipe must be learned first, so the cook buttons and event loot are
                // hidden, and the discovery cost, icon and duration are shown.
                if (!_controller.IsKnownRecipe())
                {
                    _cookingButton.gameObject.SetActive(false);
                    _cookingCurrencyButton.gameObject.SetActive(false);
                    _cookEventLootContainer.SetActive(false);
                    _learnButton.gameObject.SetActive(true);
                    _learnTimeView.SetActive(true);

                    _learnCostImage.AsyncLoadSprite(_controller.GetDiscoverCostIcon());
                    _learnCostText.text = _controller.GetDiscoveryCost().ToString();
                    _learnTimeText.text = TimeUtils.FormatShortTimeString(_controller.GetDiscoveryTime());
                }
                else
                {
                    // Plain cooking and currency cooking use separate buttons, and exactly one of
                    // them is shown. Both carry the appliance's cook label.
                    if (!_controller.CookingUsesCurrency())
                    {
                        _cookingButton.gameObject.SetActive(true);
                        _cookingButtonText.text = _controller.GetCookLabelForAppliance();
                        _cookingCurrencyButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        _cookingCurrencyButton.gameObject.SetActive(true);
                        _cookingButton.gameObject.SetActive(false);

                        _cookingCurrencyCostImage.AsyncLoadSprite(_controller.GetCookingCostIcon());
                        _cookingCurrencyCostText.text = _controller.GetCookingCost().ToString();
                        _cookingCurrencyButtonText.text = _controller.GetCookLabelForAppliance();
                    }

                    // Event loot appears only for known recipes, next to the cook button.
                    if (_controller.HasEventLoot())
                    {
                        _cookEventLootContainer.SetActive(true);
                        _cookEventLootImage.AsyncLoadSprite(_controller.GetEventLootImage());
                    }
                    else
                    {
                        _cookEventLootContainer.SetActive(false);
                    }

                    _learnButton.gameObject.SetActive(false);
                    _learnTimeView.SetActive(false);
                }
            }
            else
            {
                _haveIngredientsContainer.gameObject.SetActive(false);
                _needIngredientsContainer.gameObject.SetActive(true);
                // In this branch the cook and learn widgets are left as they were; only the
                // containers swap and the price is set.
                _instantCookCostLabel.text = _controller.GetCraftPerformCost().ToString();
            }

            // This is applied only when a recipe is chosen, because the no-recipe path returns
            // early. ShowCloseButton and HideCloseButton can change it afterwards.
            _closeButton.gameObject.SetActive(_controller.ShouldShowCloseButton);
        }
        
        public void OnViewShowBegin(GameObject view)
        {
            // Requires Configure to have set the controller before the dialog begins showing.
            _controller.PresentCollectionViewController(_collectionView);
            _controller.PresentIngredientViewControllers(_ingredientContainer);
        }

        private void ShowRecipeViews(bool show)
        {
            // Returns when either placeholder object is unassigned, so a layout without these two
            // objects still configures.
            if (_noRecipeSelected == null || _recipeSelected == null)
            {
                return;
            }
            
            _noRecipeSelected.gameObject.SetActive(!show);
            _recipeSelected.gameObject.SetActive(show);
        }
        
        public void ShowCloseButton()
        {
            _closeButton.gameObject.SetActive(true);
        }
        
        public void HideCloseButton()
        {
            _closeButton.gameObject.SetActive(false);
        }
        
        public void OnCookButtonTapped()
        {
            _controller.PerformCraft();
        }
        
        public void OnGetIngredientButtonTapped()
        {
            _controller.GetMissingIngredient();
        }

        public void OnInstantCookButtonTapped()
        {
            // This passes the tap to PurchasePartsForCraft, the action behind the instant-cook
            // price shown when ingredients are missing.
            _controller.PurchasePartsForCraft();
        }

        public void OnLearnButtonTapped()
        {
            _controller.LearnTapped();
        }

        public void OnMasteryInfoButtonTapped()
        {
            _controller.OpenMasteryInfoView();
        }
    }
}
