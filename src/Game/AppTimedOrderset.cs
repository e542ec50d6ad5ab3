/*
 * Holds the timed order set message from the game context and builds a new AppTimedOrdersetEntity
 * from it on each data update, so OrdersetEntity stays null until the first update.
 */
using System.Collections.Generic;

using Belsavel.Core;
using Belsavel.Core.GameContext;


namespace Belsavel.Game
{
    public class AppTimedOrderset : GameContextModel<AppTimedOrdersetMessage, AppTimedOrderset>
    {

        public List<AppTimedOrderMessage> Orders
        {
            get {
                // Never returns null: a missing message or orders list gives a fresh empty list
                // that is not kept.
                return Data == null ? new List<AppTimedOrderMessage>() : (Data.orders == null ? new List<AppTimedOrderMessage>() : Data.orders);
            }
        }

        public AppTimedOrdersetMessage Orderset
        {
            get {
                return Data;
            }
        }

        public AppTimedOrdersetEntity OrdersetEntity { get; private set; }

        protected override void HandleDataUpdated(AppTimedOrdersetMessage message)
        {
            OrdersetEntity = new AppTimedOrdersetEntity(message);
        }
    }
}
