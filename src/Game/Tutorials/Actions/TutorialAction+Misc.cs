/*
 * Small tutorial actions that change game state when they start and restore it, or leave it, when
 * they end. Fast simulation stays disabled for the length of the action. Counters holding food are
 * fertilized once. The HUD is hidden and then unhidden.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Tutorials;
using UnityEngine;

namespace Belsavel.Game.Tutorials.Actions
{
    public class TutorialActionDisableFastSimulation : TutorialAction
    {
        public override void OnActionStarted()
        {
            FastSimulationManager.disabled = true;
        }

        public override void OnActionEnded()
        {
            FastSimulationManager.disabled = false;
        }
    }

    public class TutorialActionFertilizeCounters : TutorialAction
    {
        public override void OnActionStarted()
        {
            var cookingProductManager = Singleton<CookingProductManager>.Instance;
            // Fertilizes the counters reported as holding food at the moment the action starts,
            // and nothing is undone when it ends.
            foreach (CounterCellBehaviour counter in cookingProductManager.CountersWithFood())
            {
                counter.Fertilize();
            }
        }

        public override void OnActionEnded()
        {

        }
    }

    public class TutorialActionHideHUD : TutorialAction
    {
        GameObject _hudView;
        public override void OnActionStarted()
        {
            HUDViewController.Hide();
        }

        public override void OnActionEnded()
        {
            HUDViewController.Unhide();
        }
    }
}
