/*
 * Keeps one avatar object, loaded by prefab name and parented under this singleton. Awake
 * subscribes to two static events and OnDestroy removes both. When the board reports its initial
 * cells, or a game-context update touches the "Board" key, coroutines on the loader are stopped,
 * any current avatar is destroyed and a new load starts. The new object reaches _baker only when
 * the loader's callback runs, so GetBaker returns null until then.
 */
using Belsavel.CellBoard;
using Belsavel.Core.GameContext;
using Belsavel.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BakerManager : Singleton<BakerManager>
{
	#region Constants
	private const string AVATAR_PREFAB_NAME = "char_1301001";
	private const int WAYPOINT_ALTERNATIVES_LENGTH = 3;
	#endregion

	private GameObject _baker;
	private PrefabLoader _prefabLoader;

	#region Initialize

	// Use this for initialization
	void Awake()
	{
		_prefabLoader = gameObject.GetOrAddComponent<PrefabLoader>();
		BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
		GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
	}

	#endregion

	#region Destroy
	protected override void OnDestroy()
	{
		base.OnDestroy();

		BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;
		GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
	}
	#endregion

	private void InstantiateSam()
	{
		// The object arrives through a callback, so _baker is still null when this method returns.
		_prefabLoader.InstantiateObject(AVATAR_PREFAB_NAME, newObj =>
		{
			newObj.transform.parent = transform;
      _baker = newObj;
		});
	}

  public void InstantiateSamWithPosition()
  {
    _prefabLoader.InstantiateObject(AVATAR_PREFAB_NAME, newObj =>
    {
      newObj.transform.parent = transform;
      _baker = newObj;
    });
  }

	private bool ShouldSpawn()
	{
    // Levels above 1 give true; level 1 or lower gives false.
    if (GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level > 1)
    {
      return true;
    }
	  return false;
	}

	#region Board Events

	private void HandleOnInitialCellsAddedToBoard(IEnumerable<Cell> cells)
	{
		if (_prefabLoader == null)
		{
			_prefabLoader = gameObject.GetOrAddComponent<PrefabLoader>();
		}
		// Coroutines on the loader component are halted before the old avatar is destroyed and a
		// new load begins.
		_prefabLoader.StopAllCoroutines();
    
    if (_baker != null)
    {
      Destroy(_baker);
      _baker = null;
    }

		InstantiateSam();
	}

	#endregion
  
  private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
  {
    //Check if board key is modified
    if (!updatedKeys.ContainsKey("Board"))
      return;
    
    if (_prefabLoader == null)
    {
      _prefabLoader = gameObject.GetOrAddComponent<PrefabLoader>();
    }
    _prefabLoader.StopAllCoroutines();
    
    if (_baker != null)
    {
      Destroy(_baker);
      _baker = null;
    }

    InstantiateSam();
  }

  /// <summary>
  /// Returns null before the first load finishes and during each rebuild until the callback runs.
  /// </summary>
  public GameObject GetBaker()
  {
    return _baker;
  }
}
