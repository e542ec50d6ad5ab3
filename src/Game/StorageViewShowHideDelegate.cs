/*
 * Animator show/hide delegate for the storage dialog with an extra trigger, named by the
 * serialized StorageIncreaseParameter. StorageView fires it when upgrade is tapped.
 */
using UnityEngine;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageViewShowHideDelegate : AnimatorShowHideDelegate {
		public string StorageIncreaseParameter = "StorageIncrease";

        public void BeginStorageIncrease() {
            Adapter.SetTrigger(StorageIncreaseParameter);
        }
	}
}
