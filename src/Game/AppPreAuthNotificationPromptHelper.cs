/*
 * Shows the notification pre-authorization prompt when device notifications are not yet accepted
 * and enough time has passed since it last surfaced. Each Prompt method stores the caller's
 * dismiss action. It then either presents the view, stamps the surface time and returns true, or
 * runs the dismiss action at once and returns false. The plain accept and close callbacks run the
 * stored action and log the choice, while the settings variants open a second settings view whose
 * close runs it instead.
 */
using UnityEngine;
using System;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.JalneLio;

namespace Belsavel.Game
{
    public class AppPreAuthNotificationPromptHelper
    {
        const string kTrackGame = "Bakery2";
        const string kTrackViewNameDefault = "PreAuthDefault";
        const string kTrackStatusClickYes = "clickYes";
        const string kTrackStatusClickLater = "clickLater";

        /// <summary>
        /// Holds the action from the latest prompt call; a later call replaces it, so callbacks of
        /// an earlier prompt run the newer action.
        /// </summary>
        Action _onDismiss = delegate {};

        public AppPreAuthNotificationPromptHelper() {
        }

        /// <summary>
        /// onDismiss is invoked directly, so it must not be null; the shown callers pass an empty
        /// lambda.
        /// </summary>
        public bool PromptPreAuthWithSettings(Action onDismiss) {
            _onDismiss = onDismiss;
            
            if (ShouldShowPreAuthNotificationPrompt()) {
                PreAuthorizationViewController.Present(new PreAuthorizationViewController(), ViewPresentation.Background, OnAcceptPreAuthForSettings, OnClosePreAuth);
                // Recording the surface time here restarts the wait checked by
                // IsLastSurfaceNotificationPromptReady.
                PushNotificationManager.Instance.SetLastSurfaceNotificationPrompt();
                return true;
            }
            
            _onDismiss();
            
            return false;
        }

        public bool PromptPreAuthWithoutViewPresentation(Action onDismiss) {
            _onDismiss = onDismiss;
            
            if (ShouldShowPreAuthNotificationPrompt()) {
                PreAuthorizationViewController.PresentWithoutViewPresentation(new PreAuthorizationViewController(), OnAcceptPreAuth, OnClosePreAuth);
                PushNotificationManager.Instance.SetLastSurfaceNotificationPrompt();
                return true;
            }
            
            _onDismiss();
            
            return false;
        }

        public bool PromptPreAuthWithSettingsWithoutViewPresentation(Action onDismiss) {
            _onDismiss = onDismiss;
            
            if (ShouldShowPreAuthNotificationPrompt()) {
                PreAuthorizationViewController.PresentWithoutViewPresentation(new PreAuthorizationViewController(), OnAcceptPreAuthForSettings, OnClosePreAuth);
                PushNotificationManager.Instance.SetLastSurfaceNotificationPrompt();
                return true;
            }
            
            _onDismiss();
            
            return false;
        }

        public void LogTrackEvent(string viewName, string status)
        {
            LogPreAuthNotificationTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<LogPreAuthNotificationTrackData>(LogPreAuthNotificationTracker.CAT_PRE_AUTH_NOTIFICATION);
            // Returns without sending when the logger has no track data for this category.
            if (trackData == null) {
                return;
            }
            
            trackData.Game = kTrackGame;
            trackData.ViewName = viewName;
            trackData.ChannelContext = DeviceUtils.Instance.OSName;
            trackData.Status = status;
            trackData.Level = UserInfo.Instance.Level;
            trackData.Send();
        }

        #region Button Callbacks
        void OnAcceptPreAuth() {
            _onDismiss();
            LogTrackEvent(kTrackViewNameDefault, kTrackStatusClickYes);
        }

        void OnClosePreAuth() {
            _onDismiss();
            LogTrackEvent(kTrackViewNameDefault, kTrackStatusClickLater);
        }

        /// <summary>
        /// Accepting in the settings flow logs nothing here, and dismissal waits until the settings
        /// view closes.
        /// </summary>
        void OnAcceptPreAuthForSettings() {
            PreAuthorizationSettingViewController.Present(new PreAuthorizationSettingViewController(OnClosePreAuthSettings));
        }

        void OnClosePreAuthSettings() {
            _onDismiss();
        }

        #endregion

        #region Trigger Logic
        bool ShouldShowPreAuthNotificationPrompt() {
            if (PushNotificationManager.Instance.DidAcceptDeviceNotifications()) {
                return false;
            }
            
            if (!IsLastSurfaceNotificationPromptReady()) {
                return false;
            }
            
            return true;
        }

        bool IsLastSurfaceNotificationPromptReady() {
            long lastSurfaceNotificationPromptTime = PushNotificationManager.Instance.LastSurfaceNotificationPromptTime();
            // The comparison is strict: with a required gap of 100 and a last prompt at 500, a Now
            // of 600 returns false and 601 returns true.
            return (TimeUtils.Now - lastSurfaceNotificationPromptTime) > AppConstants.Instance.PreAuthNotificationSurfaceElapsed;
        }
        #endregion
    }
}
