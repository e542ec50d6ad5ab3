/*
 * On Awake, builds the order board repair model from its cell, stores it in a static property
 * shared by every reader and raises the static initialized event; a later Awake replaces the
 * model.
 */
using System;
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using UnityEngine.Events;

namespace Belsavel.Game
{
  public class AppTimedOrderSetShareableRepairModelBehaviour : MonoBehaviour
  {
    public static event Action OnSharedRepairModelInitialized = delegate { };
    public static AppTimedOrderSetRepairModel Model
    {
      get;
      private set;
    }

    private void Awake()
    {
      AppCell cell = gameObject.GetRequiredComponent<AppCell>();
      
      Model = new AppTimedOrderSetRepairModel( cell.CellId, cell.item.ItemId );

      OnSharedRepairModelInitialized();
    }
  }
}
