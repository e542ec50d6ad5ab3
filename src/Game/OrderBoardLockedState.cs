/*
 * State used while the order board is locked: tapping the board builds an
 * OrderBoardLockedViewController from ItemMessage and presents it immediately.
 */
using UnityEngine;

using Belsavel.Game;
using Belsavel.Game.OrderBoard;
using Belsavel.UI;

namespace Belsavel.Game
{
    namespace OrderBoard
    {
        public class OrderBoardLockedState : OrderBoardStateMachineBehaviour
        {
            public override void HandleOrderBoardWasTapped()
            {
                OrderBoardLockedViewController vc = new OrderBoardLockedViewController(ItemMessage);
                OrderBoardLockedViewController.Present(vc, ViewPresentation.Immediate);
            }
        }
    }
}
