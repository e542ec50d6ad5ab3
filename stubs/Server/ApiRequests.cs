// Part of the game-server stand-in: the answers to the game's API requests, computed from the
// content and the player's data. A request whose content is not there yet is answered with an
// error that names the content it needs.
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.OrderBoard;

namespace Server
{
    public static class ApiRequests
    {
        /// <summary>
        /// Answers the request; null on success, else the error. The keys the answer changed are
        /// added to touchedKeys.
        /// </summary>
        public static string Answer(Dictionary<string, ProtobufMessage> player, Dictionary<string, ProtobufMessage> content, ProtobufMessage request, List<string> touchedKeys)
        {
            if (request is TimedOrderRequestOrderMessage)
            {
                return TimedOrderSetRules.DrawOrders(player, content, touchedKeys);
            }
            if (request is OrderBoardUpdateTicketsMessage)
            {
                return OrderBoardRules.FillTickets(player, content, touchedKeys);
            }
            return "no answer for " + request.GetType().Name;
        }
    }
}
