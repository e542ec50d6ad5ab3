/*
 * Finishes a startup progress step at once: Start reports full progress, then completion, then
 * destroys its game object. The two PlayerPrefs helpers read and set a saved flag for the
 * first-run prompt.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.CellBoard;
using Belsavel.Items;
using Belsavel.UI;
using Belsavel.Core.Initialization;

namespace Belsavel.Game
{
	public class StartUpNotificationPrompt :  MonoBehaviour, IProgressNotifier
	{
		const string kTrackViewNameDefault = "PreAuthDefault";
		
		const string kTrackStatus = "view";

		public event Action<IProgressNotifier, float> ProgressUpdatedEvent = delegate {};
		
		public event Action<IProgressNotifier> ProgressCompleteEvent = delegate {};

		void Start()
		{
            CompleteNotificationPrompt();
		}

		void CompleteNotificationPrompt()
		{
			// Progress is reported as 1.0 before completion, so listeners see the step full when
			// it ends.
			this.ProgressUpdatedEvent(this, 1.0f);
			this.ProgressCompleteEvent (this);
			UnityEngine.Object.Destroy (this.gameObject);
		}

        bool HasShownFTUENotificationPrompt () {
            return PlayerPrefsX.GetBool("HasShownFTUENotificationPrompt");
        }

        void ShownFTUENotificationPrompt() {
            PlayerPrefsX.SetBool("HasShownFTUENotificationPrompt", true);
        }
	}
}
