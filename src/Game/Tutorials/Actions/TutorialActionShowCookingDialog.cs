/*
 * Tutorial step that opens the cooking dialog for a cell with only the tutorial's craft
 * selectable. LoadFromMessage must run first, because it reads the craft id and builds the cell
 * and dialog info. OnActionStarted finds the cooking cell and craft, builds the list of unlocked
 * crafts, starts the dialog at the target craft and starts the auto-advance timer. If the cell,
 * its cooking behaviour or the craft is missing, it returns early and no dialog opens. Exit is
 * decided by the dialog info.
 */
using Belsavel.CellBoard;
using Belsavel.Crafting;
using Belsavel.Core;
using Belsavel.Tutorials;
using Belsavel.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game.Tutorials.Actions
{
    public class TutorialActionShowCookingDialog : TutorialAction, ITutorialActionDialogDataSource
    {
        protected int _craftId;

        private TutorialActionCellInfo _cellInfo;
        private TutorialActionDialogInfo _dialogInfo;

        protected CookingCellBehaviour _cookingBehaviour;
        protected CookingViewController _cookingViewController;

        public override void OnActionStarted()
        {
            Cell cell = _cellInfo.GetCell();
            if(cell == null)
                return;

            _cookingBehaviour = cell.GetComponent<CookingCellBehaviour>();
            if(_cookingBehaviour == null)
                return;


            AppCraftMessage craft = GameContextModel<CraftDictionaryMessage, AppCraftList>.Instance.LoadById(_craftId);

            if (craft == null)
                return;

            // Grab full list
            List<AppCraftMessage> crafts = MakeTutorialCraftList(_cookingBehaviour);

            // Gives -1 when the target craft is locked and therefore not in the list.
            int startIndex = crafts.FindIndex((AppCraftMessage craftMsg) => { return craftMsg.BaseCraft.craftId == _craftId; });

            _cookingViewController = new CookingViewController(crafts, _cellInfo.CellId, _cookingBehaviour.CookingApplianceItemMessage, startIndex, false);
            CookingViewController.Present(_cookingViewController, ViewPresentation.Immediate);

            // Starts only after the dialog is presented, and the early returns above skip it.
            _dialogInfo.StartAutoAdvanceTimer();
        }

        public override void OnActionEnded()
        {
        }

        public override bool IsExitConditionMet()
        {
            return _dialogInfo.IsExitConditionMet();
        }

        public override bool IsFinishedLoading()
        {
            // A null controller, left when the start returned early, counts as loaded, so the
            // tutorial does not wait on a dialog that never opened.
            return _cookingViewController == null || _cookingViewController.IsViewShown;
        }

        public override void LoadFromMessage(Belsavel.Tutorials.TutorialActionMessage message)
        {
            // A message without craftInfo gives craft id 0.
            _craftId = message.craftInfo != null ? message.craftInfo.craftId : 0;

            _cellInfo = new Belsavel.Tutorials.TutorialActionCellInfo(message);
            _dialogInfo = new TutorialActionDialogInfo(message, this);
            base.LoadFromMessage(message);
        }

        private bool OnStartCraftPressed(int craftId)
        {
            return (craftId == _craftId);    // We should only be able to start the craft that the tutorial is guiding us toward.
        }

        private void OnLearnCraftPressed(int craftId, Action successAction)
        {
            // Do nothing
            // Unlike the cooking new recipe dialog, during tutorials we don't want to discover new recipes.
            // If player quits the tut, they don't get the new recipe and they don't get the popup message.
        }

        private List<AppCraftMessage> MakeTutorialCraftList(CookingCellBehaviour cookingBehaviour)
        {
            List<AppCraftMessage> allCrafts = Singleton<ApplianceCraftList>.Instance.GetCraftListForApplianceType(cookingBehaviour.GetApplianceType());

            List<AppCraftMessage> craftsToReturn = new List<AppCraftMessage>();

            // Locked crafts are skipped, and selection is turned off on each clone except the
            // target's. For example, unlocked A, target B and locked C give [A not selectable, B].
            foreach (AppCraftMessage templateCraft in allCrafts)
            {
                if (!templateCraft.IsUnlocked())
                    continue;

                AppCraftMessage craftClone = templateCraft.Clone();
                if (templateCraft.BaseCraft.craftId != _craftId)
                {
                    craftClone.IsSelectionEnabled = false;
                }
                craftsToReturn.Add(craftClone);
            }

            return craftsToReturn;
        }

        public bool IsViewShown
        {
            get { return _cookingViewController.IsViewShown; }
        }
        public bool IsViewDismissed
        {
            // When no dialog was created, the view counts as dismissed.
            get { return _cookingViewController == null || _cookingViewController.IsViewDismissed; }
        }
    }
}
