/*
 * Quest action that finds any active expansion sign on the board, highlights it, centers the
 * camera on it and selects it. Perform returns false and does nothing when no sign is active, so
 * the quest system can see that the command did not run.
 */
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.Core;
using Belsavel.Actions;
using Belsavel.QuestActions;
using CoroutineStep = Belsavel.Sequence.CoroutineStep;
using Belsavel.Sequence;
using UnityEngine;

/// <summary>
/// Highlight an active expansion sign for a set amount of time, used primarily for quest tutorials
/// </summary>
namespace Belsavel.Game
{
	public class AppHighLightExpansionSignQuestAction : IQuestAction
	{
		/// <summary>
		/// commandComponents is never read, so any arguments given with this command have no
		/// effect.
		/// </summary>
		public bool Perform(string[] commandComponents)
		{
			GameObject expansionSign = BoardExpansionFeature.GetAnyActiveExpansionSign();
			if (expansionSign == null)
			{
				return false;
			}

			GameActionHighlightTransform highlight = new GameActionHighlightTransform(expansionSign.transform, true, 10f);
			highlight.Execute();
			
			GameActionCenterCameraOnTransform action = new GameActionCenterCameraOnTransform(expansionSign.transform);
			action.Execute();
			Singleton<SelectionManager>.Instance.SelectObject(expansionSign);
			
			return true;
		}

		public string GetCommand()
		{
			return "highLightExpansionSign";
		}

		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
	}
}
