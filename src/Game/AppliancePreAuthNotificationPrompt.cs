/*
 * Offers the pre-authorization prompt when a crafting start finds every appliance cell busy,
 * counting cells with a nonzero craftId against the total. After a successful prompt, a flag saved
 * in PlayerPrefs blocks any further prompt from this trigger. The component removes itself in
 * Start, and OnDestroy detaches the craft-started handler.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Crafting;

namespace Belsavel.Game 
{
    public class AppliancePreAuthNotificationPrompt : MonoBehaviour
    {
        const string kTrackViewNameAppliancesFull = "PreAuthAppliancesFull";
        const string kTrackStatus = "view";

        AppPreAuthNotificationPromptHelper _promptHelper = new AppPreAuthNotificationPromptHelper();

        void Start()
        {
            DestroySelf();
        }

        void OnDestroy()
        {
            CraftModel.OnCellCraftStarted -= OnApplianceStartCrafting;
        }

        void DestroySelf()
        {
            Destroy(this);
        }
        
        void OnApplianceStartCrafting(ulong cellId, int craftId)
        {
            if (ShouldShowPreAuthNotificationPrompt()) {
                // The view log, the flag and the self-removal happen only if the helper actually
                // presented the view.
                if (_promptHelper.PromptPreAuthWithSettings(() => {})) {
                    _promptHelper.LogTrackEvent(kTrackViewNameAppliancesFull, kTrackStatus);
                    SetShownPreAuthPromptWithApplianceTrigger();
                    DestroySelf();
                }
            }
        }

        bool ShouldShowPreAuthNotificationPrompt()
        {
            if (HasShownPreAuthPromptWithApplianceTrigger()) {
                return false;
            }
            
            int craftingCount = 0;

            AppCellMessage[] appliances = AppBoard.Instance.GetApplianceCells();
            for (int i = 0; i < appliances.Length; i++) {
                if (appliances[i].BaseCell.craftId != 0) {
                    craftingCount += 1;
                }
            }

            // With no appliance cells both counts are 0, so this check passes.
            return craftingCount == appliances.Length;
        }

        public bool HasShownPreAuthPromptWithApplianceTrigger () {
            return PlayerPrefsX.GetBool("HasShownPreAuthPromptWithApplianceTrigger");
        }

        void SetShownPreAuthPromptWithApplianceTrigger () {
            PlayerPrefsX.SetBool("HasShownPreAuthPromptWithApplianceTrigger", true);
        }
    }
}
