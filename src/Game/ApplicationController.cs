/*
 * Starts the game UI once feature preloading is done. Start calls HandleApplicationDidStart at
 * once when there is no preloader or it has already finished; otherwise it waits for
 * OnFeaturesFinishedLoading. That handler presents the HUD, starts background music, applies the
 * user volume settings and initializes the quest UI, keeping its disposer. After the HUD loads,
 * the FTUE tutorial is tried, view presentation and fast simulation are initialized, and the
 * "BAKERY_STARTUP" key started by AppInit is ended.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.Core.Graphics;
using Belsavel.CameraTools;
using Belsavel.Social;
using Belsavel.Tutorials;
using Belsavel.PerformanceTracking;
using System;

namespace Belsavel.Game
{
	public class ApplicationController : MonoBehaviour
	{
		public FeaturePreloader featurePreloader;

		/// <summary>
		/// Returned by QuestUIManager.Initialize and disposed in OnDestroy; it stays null until the
		/// start handler runs.
		/// </summary>
		private IDisposable _questUIDisposer;

		#region Unity - Monobehaviour

		private void Start()
		{
			BugsnagExtensions.Instance.LeaveCriticalEvent("PreloadStart");

			// A missing preloader is treated the same as one that has finished.
			if (featurePreloader == null || featurePreloader.IsFinishedLoading) 
			{
				HandleApplicationDidStart ();
			} 
			else 
			{
				featurePreloader.OnFeaturesFinishedLoading.AddListener (HandleFeaturesFinishedLoading);
			}
		}

		void OnDestroy()
		{
			if (_questUIDisposer != null) 
			{
				_questUIDisposer.Dispose ();	
			}

			if (featurePreloader != null) {
				// Removing the listener again is harmless when HandleApplicationDidStart has
				// already removed it.
				featurePreloader.OnFeaturesFinishedLoading.RemoveListener (HandleFeaturesFinishedLoading);
			}
		}

		#endregion

		private void HandleFeaturesFinishedLoading()
		{
			HandleApplicationDidStart ();
		}

		private void HandleApplicationDidStart()
		{
			BugsnagExtensions.Instance.LeaveCriticalEvent("PreloadEnd");
			// Removing the listener here keeps a later firing of the event from starting the
			// application twice.
			if (featurePreloader != null) 
			{
				featurePreloader.OnFeaturesFinishedLoading.RemoveListener (HandleFeaturesFinishedLoading);
			}

			HUDViewController.Present(new HUDViewController(), HandleHUDFinishedLoading);

			AudioController.Instance.PlayBGMusic ("B2bg.ogg", true, true, false);
			AudioController.Instance.UpdateMusicVolumeWithUserSettings();
			AudioController.Instance.UpdateSFXVolumeWithUserSettings();
			_questUIDisposer = QuestUIManager.Instance.Initialize();
		}

		private void HandleHUDFinishedLoading()
		{
			// The result of PlayTutorial decides whether a TutorialAppEventBehaviour is attached
			// to track the same tutorial id; GetOrAddComponent avoids adding a second copy.
			var tutorialPlayed = TutorialManager.Instance.PlayTutorial(GameContextModel<AppConstantsMessage, AppConstants>.Instance.FTUETutorialId);
			
			if (tutorialPlayed)
			{
				var ftueTutorialTracker = this.GetOrAddComponent<TutorialAppEventBehaviour>();
				ftueTutorialTracker.TrackedTutorialId = GameContextModel<AppConstantsMessage, AppConstants>.Instance.FTUETutorialId;
			}

			ViewPresentationManager.Instance.Initialize();

			FastSimulationManager.Instance.Initialize();

			// Timing ends only after the HUD has loaded and the managers above are initialized.
			EndLoadTimeTracking();
		}

		private void EndLoadTimeTracking()
		{
			if (PerformanceTracker.PerfTracker != null) 
			{
				PerformanceTracker.PerfTracker.EndTrackingKey("BAKERY_STARTUP");
			}
		}
	}
}
