/*
 * Connects app implementations to shared systems at startup. Awake subscribes to
 * SharedInit.OnSharedInitFinished, requests permissions, installs AppGameContextModelLoader and
 * initializes the app change events. When shared init finishes, the callback registers hooks and
 * criteria and plugs app factories, converters and handlers into singletons. Start sets up the
 * S8Logger trackers for the build environment, starts the "BAKERY_STARTUP" performance key that
 * ApplicationController later ends, and prepares the quest UI. OnDestroy unsubscribes the
 * callback.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.SocialSignOn;
using Belsavel.Core.Initialization;
using Belsavel.JalneLio;
using Belsavel.Audio;
using Belsavel.Rewards;
using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.Social;
using Belsavel.Currency;
using Belsavel.PerformanceTracking;
using Belsavel.Loot;
using Belsavel.OrderBoard;
using Belsavel.Tutorials;
using Belsavel.CameraTools;

namespace Belsavel.Game
{
	public class AppInit : MonoBehaviour
	{
		private void Awake()
		{
			SharedInit.OnSharedInitFinished += SharedInitFinishedCallback; /* this must happen after Belsavel 1.0's shared init finish step */
			PermissionsRequester.Instance.AskForGeneralPermissions();

			/* this must happen after SharedInit(), which was in AppLoading.unity scene | oh, because of game context model loading.
			 * taken from the originial AppInit/AppLoading scene */
			Belsavel.Core.GameContext.GameContextModelLoaderFactory.SetGameContextModelLoader (new AppGameContextModelLoader());

			ChangeEvents.AppChangeEventFactoryInit.Init();
		}

		void Start()
		{
			SetupS8LogTrackers ();

			// With no tracker, startup time is not recorded; EndLoadTimeTracking in
			// ApplicationController makes the same null check.
			if (PerformanceTracker.PerfTracker != null) 
			{
				PerformanceTracker.PerfTracker.StartTrackingKey("BAKERY_STARTUP");
			}

			QuestUIManager.Instance.PreInitialzeSetup();
		}

		void OnDestroy()
		{
			// Unsubscribing stops the static event from holding this destroyed component and
			// calling into it.
			SharedInit.OnSharedInitFinished -= SharedInitFinishedCallback;
		}

		private void SharedInitFinishedCallback()
		{
			AppHooks.RegisterHooks();
			AppCriteria.RegisterCriteria();

			CellMessageFactory.SetCellMessageType(typeof(AppCellMessage));
			CurrencyConverterFactory.SetCurrencyConverter(new AppCurrencyConverter());
			InteractiveRewardManager.Instance.positionFinder = new AppInteractiveRewardPositionFinder();

			AssetRegistry.Instance.Initialize();

			SocialPlatformUtils.Instance.Initialize ();
			// If no layer is named "CTAs", NameToLayer returns -1, and that value is what gets
			// added to the exclude set.
			Cell.gameObjectLayerChangeExcludeSet.Add (LayerMask.NameToLayer("CTAs"));

			AppFacebookHandler.Instance.Initialize();
			SocialUserProfileFactory.SetSocialUserProfileFactory(new AppSocialUserProfileFactory());
			SocialSignOnManager.Instance.SetConflictingSocialUserViewController(new AppConflictingSocialUserViewController());
			SocialPlatformUtils.Instance.SetSocialPlatformAuthenticationHelper(new AppSocialPlatformAuthenticationHelper());

			SceneChangeResettableManager.Instance.Initialize();

			LootManager.Instance.lootDropHandlerFactory = new LootDropHandlerFactory();
			CurrencyManager.Instance.currencyPackageConverter = new AppCurrencyPackageConverter();
			PushNotificationManager.Instance.localNotificationCollector = new AppLocalNotificationCollector();
		}

		private void SetupS8LogTrackers()
		{
			// Only a prod build uses the prod log environment; every other environment, including
			// any new one, falls back to QA.
			if (AppConfig.Instance.Environment == BuildEnvironment.BuildEnvironmentProd) {
				S8Logger.Instance.SetupWithEnvironment(S8LogEnv.S8LogEnvProd);
			} else {
				S8Logger.Instance.SetupWithEnvironment(S8LogEnv.S8LogEnvQA);
			}

			// Each breadcrumb is left before its registration, so the last one names the tracker
			// that was being set up. One failure skips the remaining registrations and records a
			// single critical event instead of throwing.
			try {
				BugsnagExtensions.Instance.LeaveBreadcrumb("Initialize IAP Tracker");
				S8Logger.Instance.RegisterTracker(new S8LogIAPTracker(), "com.belsavel.prod.iapv2");
				BugsnagExtensions.Instance.LeaveBreadcrumb("Initialize PreAuthTracker");
				S8Logger.Instance.RegisterTracker(new LogPreAuthNotificationTracker(), "com.belsavel.prod.preauth");
				BugsnagExtensions.Instance.LeaveBreadcrumb("Initialize SocialSignon Tracker");
				S8Logger.Instance.RegisterTracker(new S8LogSocialSignOnTracker(), "com.belsavel.prod.realid");
				BugsnagExtensions.Instance.LeaveBreadcrumb("Initialize Timed Order Tracker");
				S8Logger.Instance.RegisterTracker(new TimedOrderTracker(), "com.belsavel.prod.timed_order");
			}
			catch (Exception) {
				BugsnagExtensions.Instance.LeaveCriticalEvent("Failed to Register Trackers");
			}
		}
	}
}
