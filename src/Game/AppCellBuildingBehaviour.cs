using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;

namespace Belsavel.Game
{
    /// <summary>
    /// Runs the building animator of a cell: once its building time is over and it waits for the
    /// player's tap (needsTap), the animator is in ReadyToFinish, whose state shows a CTA; the tap
    /// or a selection of the cell finishes the building (TapToFinishBuilding).
    /// </summary>
    [RequireComponent(typeof(AppCell))]
    public class AppCellBuildingBehaviour : MonoBehaviour
    {
        private const string kAnimatorControllerName = "AppCellBuilding";
        private const string kIsReadyToFinish = "IsReadyToFinish";

        private AppCell _cell;
        private Animator _animator;

        private void Start()
        {
            _cell = gameObject.GetRequiredComponent<AppCell>();
            _animator = gameObject.GetOrAddComponent<Animator>();
            _animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(kAnimatorControllerName);
            foreach (CellBuildingStateMachineBehaviour state in _animator.GetBehaviours<CellBuildingStateMachineBehaviour>())
            {
                state.BuildingBehaviour = this;
            }
            UpdateAnimator();
        }

        private void Update()
        {
            UpdateAnimator();
        }

        public bool IsReadyToFinish
        {
            get { return _cell.NeedsTap && _cell.CellInfo.BaseCell.IsReady(); }
        }

        /// <summary>
        /// Queues the tap for the server and ends the wait; nothing happens unless the building is
        /// ready to finish.
        /// </summary>
        public void TapToFinishBuilding()
        {
            if (!IsReadyToFinish)
            {
                return;
            }
            ChangeEventController.Instance.AddChangeEvent(new TapOnConstructedCellChangeEventMessage(_cell.CellId, _cell.ItemId));
            ((AppCellMessage)_cell.CellInfo).needsTap = false;
            EventManager.BroadcastEvent(new UpdateHaveItemEvent(_cell.ItemId));
            UpdateAnimator();
        }

        private void UpdateAnimator()
        {
            _animator.SetBool(kIsReadyToFinish, IsReadyToFinish);
        }
    }
}
