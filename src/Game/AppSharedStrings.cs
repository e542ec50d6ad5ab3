/*
 * Exposes texts shared across views as static read-only properties, each passing one fixed key to
 * StringForKey on every read. Nothing is stored here, so every read asks the strings model again.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
    /// <summary>
    /// The texts that several of the game's views share, from the "AppStrings" key (keys
    /// "SHARED:..."). Texts with {0}, {1} placeholders are filled in by the callers.
    /// </summary>
    public static class AppSharedStrings
    {
        /// <summary>
        /// Several keys drop words from their property names, so trace a text between data and code
        /// by its key string rather than by the property name.
        /// </summary>
        public static string CookButtonDefaultString
        {
            get { return StringForKey("SHARED:COOK_BUTTON_DEFAULT"); }
        }

        public static string CraftLockedByQuestString
        {
            get { return StringForKey("SHARED:CRAFT_LOCKED_BY_QUEST"); }
        }

        /// <summary>
        /// The key leaves out the Format suffix, and so do the keys of the other properties below
        /// whose names end in Format.
        /// </summary>
        public static string CustomerTipStringFormat
        {
            get { return StringForKey("SHARED:CUSTOMER_TIP"); }
        }

        public static string DiscoveryInProgressString
        {
            get { return StringForKey("SHARED:DISCOVERY_IN_PROGRESS"); }
        }

        /// <summary>
        /// Its key has no BODY part, unlike the property name.
        /// </summary>
        public static string FailMessageBodyTooManyFBFriends
        {
            get { return StringForKey("SHARED:FAIL_TOO_MANY_FB_FRIENDS"); }
        }

        public static string FailMessageTitle
        {
            get { return StringForKey("SHARED:FAIL_TITLE"); }
        }

        public static string GrocerUpgradeInfoString
        {
            get { return StringForKey("SHARED:GROCER_UPGRADE_INFO"); }
        }

        public static string ItemLimitMessageFormat
        {
            get { return StringForKey("SHARED:ITEM_LIMIT_MESSAGE"); }
        }

        public static string ItemLockedLevelString
        {
            get { return StringForKey("SHARED:ITEM_LOCKED_LEVEL"); }
        }

        public static string ItemLockedMaxLevelString
        {
            get { return StringForKey("SHARED:ITEM_LOCKED_MAX_LEVEL"); }
        }

        public static string ItemLockedMessageFormat
        {
            get { return StringForKey("SHARED:ITEM_LOCKED_MESSAGE"); }
        }

        public static string ItemMaxMessageFormat
        {
            get { return StringForKey("SHARED:ITEM_MAX_MESSAGE"); }
        }

        /// <summary>
        /// The key ends at SUCCESS, without the property name's Message word.
        /// </summary>
        public static string ItemStoredSuccessMessage
        {
            get { return StringForKey("SHARED:ITEM_STORED_SUCCESS"); }
        }

        /// <summary>
        /// Both mastery keys drop the DisplayText ending of their property names.
        /// </summary>
        public static string MasteryRewardCookTimeDisplayText
        {
            get { return StringForKey("SHARED:MASTERY_REWARD_COOK_TIME"); }
        }

        public static string MasteryRewardServingDisplayText
        {
            get { return StringForKey("SHARED:MASTERY_REWARD_SERVING"); }
        }

        public static string QuestLastChanceConfirmHeader
        {
            get { return StringForKey("SHARED:QUEST_LAST_CHANCE_CONFIRM_HEADER"); }
        }

        /// <summary>
        /// The key ends at INFO, without the Description word.
        /// </summary>
        public static string StorageItemInfoDescription
        {
            get { return StringForKey("SHARED:STORAGE_ITEM_INFO"); }
        }

        /// <summary>
        /// Both repair keys start with TIMED_ORDER_SET and follow the property names apart from the
        /// String ending.
        /// </summary>
        public static string TimedOrderSetRepairHeaderString
        {
            get { return StringForKey("SHARED:TIMED_ORDER_SET_REPAIR_HEADER"); }
        }

        public static string TimedOrderSetRepairUnlockInfoString
        {
            get { return StringForKey("SHARED:TIMED_ORDER_SET_REPAIR_UNLOCK_INFO"); }
        }

        /// <summary>
        /// The two tutorial headers differ only by the _1 and _2 endings of their keys.
        /// </summary>
        public static string TimedOrderSetTutorialHeader1
        {
            get { return StringForKey("SHARED:TIMED_ORDER_SET_TUTORIAL_HEADER_1"); }
        }

        public static string TimedOrderSetTutorialHeader2
        {
            get { return StringForKey("SHARED:TIMED_ORDER_SET_TUTORIAL_HEADER_2"); }
        }

        public static string TooltipGoToQuestString
        {
            get { return StringForKey("SHARED:TOOLTIP_GO_TO_QUEST"); }
        }

        public static string TooltipLockedByCurrentQuestString
        {
            get { return StringForKey("SHARED:TOOLTIP_LOCKED_BY_CURRENT_QUEST"); }
        }

        public static string TooltipLockedByFutureQuestString
        {
            get { return StringForKey("SHARED:TOOLTIP_LOCKED_BY_FUTURE_QUEST"); }
        }

        /// <summary>
        /// The coin and favor upsell texts use four separate keys, a title and a body for each
        /// currency.
        /// </summary>
        public static string UpsellCoinsBody
        {
            get { return StringForKey("SHARED:UPSELL_COINS_BODY"); }
        }

        public static string UpsellCoinsTitle
        {
            get { return StringForKey("SHARED:UPSELL_COINS_TITLE"); }
        }

        public static string UpsellFavorBody
        {
            get { return StringForKey("SHARED:UPSELL_FAVOR_BODY"); }
        }

        public static string UpsellFavorTitle
        {
            get { return StringForKey("SHARED:UPSELL_FAVOR_TITLE"); }
        }

        /// <summary>
        /// The key drops both Purchase and Label: SHARED:VALUE_PACK_SAVE_AMOUNT.
        /// </summary>
        public static string ValuePackPurchaseSaveAmountLabel
        {
            get { return StringForKey("SHARED:VALUE_PACK_SAVE_AMOUNT"); }
        }

        /// <summary>
        /// This key and the next leave out the Purchase word of their property names.
        /// </summary>
        public static string ValuePackPurchaseSuccessHeader
        {
            get { return StringForKey("SHARED:VALUE_PACK_SUCCESS_HEADER"); }
        }

        public static string ValuePackPurchaseSuccessMessage
        {
            get { return StringForKey("SHARED:VALUE_PACK_SUCCESS_MESSAGE"); }
        }

        /// <summary>
        /// Every property funnels through here: the lookup goes to the strings model's singleton
        /// through GameContextModel&lt;AppStringsMessage, AppStrings&gt;.Instance, and what comes
        /// back for a key missing from the data is settled there.
        /// </summary>
        private static string StringForKey(string key)
        {
            return GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey(key);
        }
    }
}
