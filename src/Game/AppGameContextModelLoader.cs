/*
 * Registers the app's game context models with a GameContextController, then passes this loader
 * back to the controller to load user models. LoadModels first runs the core loader, then
 * initializes each model singleton with a key and a cache data type (System, User, SDV or None).
 * Several keys, such as "Items", "Board", "Crafts" and "Expansions", are bound to more than one
 * model type, so one message feeds several models. A few managers initialize from the controller
 * without a key. "LootDrop" is created through the core loader before it is initialized.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.CellBoard;
using Belsavel.Crafting;
using Belsavel.CurrencyShop;
using Belsavel.Items;
using Belsavel.Loot;
using Belsavel.Game.Mastery;
using Belsavel.Market;
using Belsavel.Quests;
using Belsavel.Social;
using Belsavel.Tutorials;
using Belsavel.Currency;
using Belsavel.Game.OrderBoard;
using Belsavel.OrderBoard;

namespace Belsavel.Game
{
	/// <summary>
	/// Implements IGameContextModelLoader; AppInit installs an instance through
	/// GameContextModelLoaderFactory.
	/// </summary>
	public class AppGameContextModelLoader : IGameContextModelLoader
	{
		public AppGameContextModelLoader ()
		{
		}

		public void LoadModels(GameContextController gameContextController)
		{
			// Core models are registered first; the app models below are added afterwards on the
			// same controller.
			var modelLoaderCore = new GameContextModelLoaderCore();
			modelLoaderCore.LoadModels(gameContextController);

			// AppStrings, FacebookFriendsPlayingGame and News pass an extra positional true to
			// InitGameContextModel.
			GameContextModel<AppStringsMessage, AppStrings>.Instance.InitGameContextModel(gameContextController, "AppStrings", CacheDataType.System, true);
			GameContextModel<AppConstantsMessage, AppConstants>.Instance.InitGameContextModel(gameContextController, "AppConstants", CacheDataType.System);
			GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.InitGameContextModel(gameContextController, "UserInfo", CacheDataType.User);
			// The "Items" key is registered three times, for AppItemList, CellBoardItemList and
			// ItemList, all from ItemDictionaryMessage.
			GameContextModel<ItemDictionaryMessage, AppItemList>.Instance.InitGameContextModel(gameContextController, "Items", CacheDataType.SDV);
			GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.InitGameContextModel(gameContextController, "Items", CacheDataType.SDV);
			GameContextModel<ItemDictionaryMessage, ItemList>.Instance.InitGameContextModel(gameContextController, "Items", CacheDataType.SDV);
			GameContextModel<FacebookFriendPlayingGameDictionaryMessage, FacebookFriendsPlayingGame>.Instance.InitGameContextModel(gameContextController, "FacebookFriendsPlayingGame", CacheDataType.User, true);
			GameContextModel<NewsMessage, News>.Instance.InitGameContextModel(gameContextController, "News", CacheDataType.System, true);
			GameContextModel<QuestDictionaryMessage, Quests.Quests>.Instance.InitGameContextModel(gameContextController, "Quests", CacheDataType.System);
			GameContextModel<SharedQuestProgressMapMessage, QuestProgressDictionary>.Instance.InitGameContextModel(gameContextController, "QuestProgress", CacheDataType.User);
			// "Board" is likewise bound to both SharedBoard and AppBoard, both cached as user
			// data.
			GameContextModel<BoardMessage, SharedBoard>.Instance.InitGameContextModel(gameContextController, "Board", CacheDataType.User);
			GameContextModel<BoardMessage, AppBoard>.Instance.InitGameContextModel(gameContextController, "Board", CacheDataType.User);
			// "Crafts" and "Expansions" each pair a shared list type with an app list type built
			// from the same message.
			GameContextModel<CraftDictionaryMessage, CraftList>.Instance.InitGameContextModel(gameContextController, "Crafts", CacheDataType.System);
			GameContextModel<CraftDictionaryMessage, AppCraftList>.Instance.InitGameContextModel(gameContextController, "Crafts", CacheDataType.System);
			GameContextModel<CTAInfoMessage, CTAInfo>.Instance.InitGameContextModel(gameContextController, "CtaInfo", CacheDataType.System);
			GameContextModel<ExpansionDictionaryMessage, SharedExpansionList>.Instance.InitGameContextModel(gameContextController, "Expansions", CacheDataType.System);
			GameContextModel<ExpansionDictionaryMessage, AppExpansionList>.Instance.InitGameContextModel(gameContextController, "Expansions", CacheDataType.System);
			// The generic IntToIntDictionaryMessage is reused, so only the CoinRedemptionSchedule
			// type parameter tells this model apart.
			GameContextModel<IntToIntDictionaryMessage, CoinRedemptionSchedule>.Instance.InitGameContextModel(gameContextController, "CoinRedemptionSchedule", CacheDataType.System);

			GameContextModel<CoinPackageDictionaryMessage, AppCoinPackageList>.Instance.InitGameContextModel(gameContextController, "CoinPackages", CacheDataType.System);
			GameContextModel<LevelScheduleMessage, LevelScheduleManager>.Instance.InitGameContextModel(gameContextController, "LevelSchedule", CacheDataType.System);
			GameContextModel<CategorySlotDictionaryMessage, AppCategorySlotList>.Instance.InitGameContextModel(gameContextController, "BakeryCategorySlotList", CacheDataType.System);

			// TutorialManager, LootManager, CurrencyManager and ItemMasteryManager receive only
			// the controller here, with no key or cache type.
			TutorialManager.Instance.InitGameContextModel(gameContextController);
			// ItemLoot, LootDrop, ValuePack and InstalledBinaryList are all registered with
			// cacheOnly: true.
			GameContextModel<ItemLootDictionaryMessage, ItemLootList>.Instance.InitGameContextModel(gameContextController, "ItemLoot", CacheDataType.System, cacheOnly: true);
			LootManager.Instance.InitGameContextModel(gameContextController);
			// LootDropList comes from the core loader's CreateAndSetupGameContextModel instead of
			// a GameContextModel singleton, and that returned instance is then initialized under
			// the same "LootDrop" key.
			var lootDropModel = modelLoaderCore.CreateAndSetupGameContextModel<LootDropList>("LootDrop");
			lootDropModel.InitGameContextModel(gameContextController, "LootDrop", CacheDataType.System, cacheOnly: true);
			GameContextModel<StringToIntDictionaryMessage, BoardStorageTypeMap>.Instance.InitGameContextModel(gameContextController, "BoardStorageTypeMap", CacheDataType.System);
			GameContextModel<GameContextMessage, GameContextCdn>.Instance.InitGameContextModel(gameContextController, "GameContext", CacheDataType.System);

			GameContextModel<FacebookUserInfoMessage, FacebookUserInfo>.Instance.InitGameContextModel(gameContextController, "FacebookUserInfo", CacheDataType.User);

			CurrencyManager.Instance.InitGameContextModel(gameContextController);

			// special prefab load only model
			GameContextModel<PrefabPreloadMapMessage, Belsavel.Core.Initialization.PrefabPreloadInfoMap>.Instance.InitGameContextModel(gameContextController, "PrefabPreloadInfoMap", CacheDataType.System);

			// User Grocer Items (needed for upgrades)
			GameContextModel<UserGrocerDictionaryMessage, UserGrocerItemDictionary>.Instance.InitGameContextModel(gameContextController, "UserGrocerItems", CacheDataType.User);
			GameContextModel<CookingStageDictionaryMessage, CookingStageList>.Instance.InitGameContextModel(
				gameContextController, "CookingStages", CacheDataType.System);

			GameContextModel<DiscoveryDictionaryMessage, DiscoveryGameContextModel>.Instance.InitGameContextModel(
				gameContextController, "Discovery", CacheDataType.System);

			GameContextModel<LootCustomerDictionaryMessage, LootCustomerList>.Instance.InitGameContextModel(
				gameContextController, "LootCustomers", CacheDataType.System);

			GameContextModel<UserLootCustomerDictionaryMessage, UserLootCustomerList>.Instance.InitGameContextModel(
				gameContextController, "UserLootCustomers", CacheDataType.User);

			// The order board uses user-cached slot and ticket lists alongside system-cached slot
			// and loot schedules.
			GameContextModel<OrderSlotListMessage, OrderSlotList>.Instance.InitGameContextModel(
				gameContextController, "OrderBoardSlotList", CacheDataType.User);

			GameContextModel<OrderTicketListMessage, OrderTicketList>.Instance.InitGameContextModel(
				gameContextController, "OrderBoardTicketList", CacheDataType.User);

			GameContextModel<OrderSlotScheduleDictionaryMessage, OrderSlotSchedule>.Instance.InitGameContextModel (
				gameContextController, "OrderBoardSlotSchedule", CacheDataType.System);

			// The loot schedule reuses the generic IntToStringDictionaryMessage.
			GameContextModel<IntToStringDictionaryMessage, OrderBoardLootSchedule>.Instance.InitGameContextModel (
				gameContextController, "OrderBoardLootSchedule", CacheDataType.System);

			ItemMasteryManager.Instance.InitGameContextModel(gameContextController);

			GameContextModel<AppPlatformAchievementsMessage, AppPlatformAchievements>.Instance.InitGameContextModel(
				gameContextController, "AppPlatformAchievements", CacheDataType.System);

			// ValuePack is the one model registered with CacheDataType.None.
			GameContextModel<ValuePackMessage, ValuePackManager>.Instance.InitGameContextModel(
				gameContextController, "ValuePack", CacheDataType.None, cacheOnly: true);

			GameContextModel<InstalledBinaryListMessage, InstalledBinaryList>.Instance.InitGameContextModel(
				gameContextController, "InstalledBinaryList", CacheDataType.System, cacheOnly: true);

			GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>.Instance.InitGameContextModel(gameContextController, "TimedOrderList", CacheDataType.User);
			// Runs last, after every registration above, handing this loader to the controller for
			// the user model load.
			gameContextController.LoadUserGameContextModels(this);
		}
	}
}
