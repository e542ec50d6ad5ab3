/*
 * Opens the storage view for the default storage cell immediately, with its flag set to true. It
 * ignores the command components and always reports success.
 */
using Belsavel.CellBoard;
using Belsavel.UI;

namespace Belsavel.Game
{
  public class AppHighLightUpgradeStorageQuestAction : Belsavel.QuestActions.IQuestAction
  {

    public AppHighLightUpgradeStorageQuestAction()
    {
    }

    public bool Perform(string[] commandComponents)
    {
      StorageCellBehaviour storageCell = BoardStorageManager.Instance.GetDefaultStorageCell();
      var storageView = new StorageViewController(storageCell, true);
      StorageViewController.Present(storageView, Belsavel.UI.ViewPresentation.Immediate);

      return true;
    }

    public string GetCommand()
    {
      return "highLightUpgradeStorage";
    }

    public Belsavel.QuestActions.QuestActionPriority GetPriority()
    {
      return Belsavel.QuestActions.QuestActionPriority.GameSpecific;
    }
  }
}
