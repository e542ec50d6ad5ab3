/*
 * Shows one child object per order board state: the entry whose array index equals the state's
 * integer value is activated, and every other entry is deactivated. Awake syncs with the manager's
 * current state and then follows the manager's static state-updated event until OnDestroy removes
 * the handler.
 */
using UnityEngine;
using Belsavel.Game.OrderBoard;

namespace Belsavel.Game.OrderBoard
{
    public class OrderBoardVisualStateSwitcher : MonoBehaviour
    {
        public OrderBoardState CurrentState { get; private set; }

        [HideInInspector]
        public GameObject[] gameObjectsForState = new GameObject[0];

        void Awake()
        {
            OrderBoardState state = OrderBoardManager.Instance.GetCurrentState();
            SetState(state);
            // The event is static, so it outlives this component; the matching unsubscribe in
            // OnDestroy is what stops callbacks into a destroyed object.
            OrderBoardManager.OrderBoardStateUpdated += HandleOrderBoardStateUpdated;
        }

        void OnDestroy()
        {
            OrderBoardManager.OrderBoardStateUpdated -= HandleOrderBoardStateUpdated;
        }

        void HandleOrderBoardStateUpdated(OrderBoardState state)
        {
            SetState(state);
        }

        public void SetState(OrderBoardState state)
        {
            CurrentState = state;

            for(var i = 0; i < gameObjectsForState.Length; ++i)
            {
                bool active = (i == (int)state);
                gameObjectsForState[i].SetActive(active);
            }
        }
    }
}
