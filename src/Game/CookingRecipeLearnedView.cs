/*
 * Fills the recipe-learned dialog with the recipe's picture, name, cooking time, serving count,
 * coin reward and experience reward, all read from its controller, and passes the close button to
 * that controller. The controller must be supplied through Configure before Unity runs Start,
 * which fills the widgets once.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
    public class CookingRecipeLearnedView : MonoBehaviour, IConfigurable<CookingRecipeLearnedViewController>
    {
        private CookingRecipeLearnedViewController _controller;
        [SerializeField] private Image _recipeImage;
        [SerializeField] private FontController _recipeNameText;
        [SerializeField] private FontController _cookingTimeText;
        [SerializeField] private FontController _servingAmountText;
        [SerializeField] private FontController _coinRewardText;
        [SerializeField] private FontController _expRewardText;
        
        public void Configure(CookingRecipeLearnedViewController controller)
        {
            _controller = controller;
        }
        
        private void Start()
        {
            // Start is the only place the widgets are filled, so a view that was never configured
            // stops here with this exception instead of showing empty fields.
            if (_controller == null)
            {
                throw new UnassignedReferenceException();
            }
            
            _recipeImage.AsyncLoadSprite(_controller.RecipeImage);
            _recipeNameText.text = _controller.RecipeName;
            _cookingTimeText.text = TimeUtils.FormatShortTimeString(_controller.RecipeTime);
            // The serving count goes through the localized string table, with the quantity as the
            // format argument, while the reward fields below are shown as plain numbers.
            _servingAmountText.text = GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("COUNTER:ITEM_COUNT", _controller.RecipeQuantity);
            _coinRewardText.text = _controller.RecipeIncome.ToString();
            _expRewardText.text = _controller.RecipeExp.ToString();
        }

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }
    }
}
